// Stand-in for Unity's UnityEngine.RaycastHit2D: the result of a 2D raycast (here always a miss: collider null).
namespace UnityEngine
{
	public struct RaycastHit2D
	{
		private Collider2D m_collider;
		private Vector2 m_point;
		private Vector2 m_normal;
		private float m_distance;

		public Collider2D collider { get { return m_collider; } }
		public Transform transform { get { return m_collider != null ? m_collider.transform : null; } }
		public Vector2 point { get { return m_point; } }
		public Vector2 normal { get { return m_normal; } }
		public float distance { get { return m_distance; } }
	}
}
