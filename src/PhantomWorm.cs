/// <summary>
/// Boss of the gooey room. Fights and falls as any boss does.
/// </summary>
public class PhantomWorm : BossEntity
{
}
