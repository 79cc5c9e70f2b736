using UnityEngine;

/// <summary>
/// A side wall of a room; left and right are the x of its collider's faces.
/// </summary>
public class WallEntity : Entity
{
	public BoxCollider2D m_collider;

	public BoxCollider2D collider2D { get { return m_collider; } }

	public float left { get { return position.x - m_collider.size.x * 0.5f; } }
	public float right { get { return position.x + m_collider.size.x * 0.5f; } }

	protected override void createShadow()
	{
	}
}
