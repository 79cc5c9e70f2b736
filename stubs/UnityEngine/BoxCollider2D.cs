// Stand-in for Unity's UnityEngine.BoxCollider2D: holds its box size. Its box in the world (the transform's
// position plus the scaled offset, the size scaled by the world scale) is what touches and walls test.
namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		[SerializeField] private Vector2 m_size = new Vector2(1f, 1f);

		public Vector2 size { get { return m_size; } set { m_size = value; } }

		/// <summary>Stand-in only: the world box's lower-left (p_min) and upper-right (p_max) corners.</summary>
		internal void worldBox(out Vector2 p_min, out Vector2 p_max)
		{
			Vector3 scale = transform.lossyScale;
			Vector2 s = new Vector2(System.Math.Abs(scale.x), System.Math.Abs(scale.y));
			Vector2 center = (Vector2)transform.position + Vector2.Scale(offset, new Vector2(scale.x, scale.y));
			Vector2 half = Vector2.Scale(m_size, s) * 0.5f;
			p_min = center - half;
			p_max = center + half;
		}
	}
}
