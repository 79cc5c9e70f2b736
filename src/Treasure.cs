using UnityEngine;
using GameDataEditor;

/// <summary>
/// The treasure shown on a pedestal: its data and icon.
/// </summary>
public class Treasure : Entity
{
	private GDETreasureData m_treasure;

	public GDETreasureData treasure { get { return m_treasure; } }

	public void setTreasure(GDETreasureData p_treasure)
	{
		m_treasure = p_treasure;
		m_renderer.sprite = Utils.ToSprite(p_treasure.icon);
		m_renderer.enabled = true;
	}
}
