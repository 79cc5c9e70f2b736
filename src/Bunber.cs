/// <summary>
/// The tutorial's guide, standing in the first room while the gameplay tutorial runs; it only plays
/// the animations it is given.
/// </summary>
public class Bunber : Entity
{
}
