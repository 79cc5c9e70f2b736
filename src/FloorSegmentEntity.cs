using UnityEngine;
using DG.Tweening;
using BlendModes;

/// <summary>
/// One floor tile (also used for ceilings and extra colliders). top and bottom are the y of its
/// collider's faces. It can blink in a colour to mark it, e.g. as a spell's target.
/// </summary>
public class FloorSegmentEntity : Entity
{
	public const float BLINK_INTERVAL = 0.15f;

	public BoxCollider2D m_collider;
	public BlendModeEffect m_blendModeEffect;

	private Tweener m_blinkTween;
	private float m_blinkValue;

	public float top { get { return position.y + m_collider.size.y * 0.5f; } }
	public float bottom { get { return position.y - m_collider.size.y * 0.5f; } }

	/// <summary>
	/// Alternates the tile between p_color (drawn with p_blendMode) and its own colour until
	/// stopBlink.
	/// </summary>
	public void blink(Color p_color, BlendMode p_blendMode)
	{
		stopBlink();
		m_blendModeEffect.BlendMode = p_blendMode;
		m_blinkValue = 0f;
		m_blinkTween = DOTween.To(() => m_blinkValue, x => {
			m_blinkValue = x;
			m_renderer.color = x > 0.5f ? p_color : Color.white;
		}, 1f, BLINK_INTERVAL).SetLoops(-1, LoopType.Yoyo);
	}

	public void stopBlink()
	{
		if (m_blinkTween != null && m_blinkTween.IsActive())
		{
			m_blinkTween.Kill();
		}
		m_blinkTween = null;
		m_renderer.color = Color.white;
		m_blendModeEffect.BlendMode = BlendMode.Normal;
	}

	protected override void createShadow()
	{
	}
}
