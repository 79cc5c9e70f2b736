using UnityEngine;

/// <summary>
/// One orb of the firefly lantern; the lantern moves it around its orbit. Its upgrade level sets
/// the damage it deals (one more per level).
/// </summary>
public class Firefly : Entity
{
	public const int BASE_DAMAGE = 1;

	public float rendererScaleX
	{
		set
		{
			Vector3 scale = m_renderer.transform.localScale;
			m_renderer.transform.localScale = new Vector3(value, scale.y, scale.z);
		}
	}

	public override void initialize()
	{
		base.initialize();
		m_animator.Play("idle");
	}

	public void setUpgradeLevel(int p_level)
	{
		if (m_damager.damageInfo == null)
		{
			m_damager.damageInfo = new DamageInfo();
		}
		m_damager.damageInfo.amount = BASE_DAMAGE + p_level;
	}

	public void setActive(bool p_active)
	{
		m_renderer.enabled = p_active;
		if (m_shadowRenderer)
		{
			m_shadowRenderer.enabled = p_active;
		}
		m_damager.active = p_active && m_active;
	}

	public void setSortingLayer(string p_name)
	{
		sortingLayer = p_name;
	}

	public void setSortingOrder(int p_order)
	{
		sortingOrder = p_order;
	}
}
