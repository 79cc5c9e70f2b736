// Stand-in for Unity's UnityEngine.Physics2D: there is no physics world, so raycasts hit nothing.
namespace UnityEngine
{
	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~(1 << 2))
		{
			return new RaycastHit2D();
		}
	}
}
