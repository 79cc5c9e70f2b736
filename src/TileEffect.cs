using UnityEngine;

/// <summary>
/// An effect stuck to a floor, ceiling or wall tile (webs, embers ...), facing away from the
/// surface; it lasts m_duration seconds.
/// </summary>
public class TileEffect : Entity
{
	public float m_duration = 3f;

	private float m_timer;

	/// <summary>
	/// p_direction points into the surface: up for a ceiling, down for a floor, sideways for a wall.
	/// </summary>
	public void place(Vector2 p_direction)
	{
		if (p_direction.y > 0f)
		{
			rotation = 180f;
		}
		else if (p_direction.y < 0f)
		{
			rotation = 0f;
		}
		else
		{
			rotation = p_direction.x > 0f ? 90f : 270f;
		}
		m_timer = m_duration;
		m_animator.PlayWithCallBack("place", () => {
			m_animator.Play("idle");
		});
	}

	public override void update(float p_deltaTime)
	{
		base.update(p_deltaTime);
		if (!m_active)
		{
			return;
		}
		m_timer -= p_deltaTime;
		if (m_timer <= 0f)
		{
			fadeOutAndDestroy();
		}
	}
}
