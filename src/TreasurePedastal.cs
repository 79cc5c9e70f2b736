using UnityEngine;
using DG.Tweening;
using GameDataEditor;

/// <summary>
/// A pedestal in a treasure room holding one treasure. Walking up to it makes it the current
/// pedestal (the treasure choice state); walking away from it is needed before it can be examined
/// again after a refusal. Taking a treasure leaves through treasureDoor.
/// </summary>
public class TreasurePedastal : Entity
{
	public Treasure m_treasure;
	public Door m_treasureDoor;

	private bool m_disabled;
	private bool m_hasTreasure;

	public Treasure treasure { get { return m_treasure; } }
	public Door treasureDoor { get { return m_treasureDoor; } }

	public override void initialize()
	{
		base.initialize();
		m_disabled = false;
		m_hasTreasure = false;
		m_treasure.initialize();
		m_treasureDoor.initialize();
		m_animator.Play("idle");
	}

	/// <summary>
	/// Called by the treasure room with one of the run's queued treasure keys.
	/// </summary>
	public void setTreasure(string p_treasureId)
	{
		m_treasure.setTreasure(new GDETreasureData(p_treasureId));
		m_hasTreasure = true;
	}

	private void OnTriggerEnter2D(Collider2D p_other)
	{
		if (p_other.GetComponent<HitBox>() && p_other.GetComponentInParent<Player>())
		{
			examine();
		}
	}

	private void OnTriggerExit2D(Collider2D p_other)
	{
		if (p_other.GetComponent<HitBox>() && p_other.GetComponentInParent<Player>())
		{
			m_disabled = false;
		}
	}

	public void examine()
	{
		if (!m_active || m_disabled || !m_hasTreasure || m_gameController.currentPedastal == this)
		{
			return;
		}
		m_gameController.setCurrentPedastal(this);
	}

	/// <summary>
	/// The player walked away from it; it stays inert until the player leaves its trigger.
	/// </summary>
	public void disable()
	{
		m_disabled = true;
	}

	/// <summary>
	/// Another pedestal's treasure was taken: this one and its treasure fade away for good.
	/// </summary>
	public void vanish()
	{
		m_hasTreasure = false;
		deactivate();
		m_animator.Play("vanish");
		m_renderer.DOFade(0, FADE_DURATION);
		m_treasure.fadeOutAndDestroy();
	}

	public void removeTreasure()
	{
		m_hasTreasure = false;
		m_treasure.spriteRenderer.enabled = false;
	}
}
