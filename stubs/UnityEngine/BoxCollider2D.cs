// Stand-in for Unity's UnityEngine.BoxCollider2D: holds its box size; collisions are not simulated.
namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		private Vector2 m_size = new Vector2(1f, 1f);

		public Vector2 size { get { return m_size; } set { m_size = value; } }
	}
}
