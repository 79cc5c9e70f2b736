// Stand-in for Unity's UnityEngine.Collider2D: a shape marker; collisions are not simulated.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
	}
}
