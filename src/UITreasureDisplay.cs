/*
 * Shows the icon of the treasure with the given game data key and reports button presses with
 * itself as argument, so a listener can read Key. init may run again on the same display;
 * m_listening keeps the click listener to one.
 */
using System;
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Icon of one equipped treasure on the pause screen; pressing it raises selectAction.
/// </summary>
public class UITreasureDisplay : ViewComponent
{
	public Image m_icon = null;
	public Button m_button = null;

	/// <summary>
	/// The empty default handler lets OnButton raise the event with no subscribers.
	/// </summary>
	public event Action<UITreasureDisplay> selectAction = (a) => {};

	private string m_key = string.Empty;
	private bool m_listening = false;

	public string Key {
		get { return m_key; }
	}

	public void init(string p_key)
	{
		m_key = p_key;

		GDETreasureData treasureData = new GDETreasureData(p_key);
		m_icon.sprite = Utils.ToSprite(treasureData.icon);
		m_icon.enabled = true;

		if (!m_listening) {
			m_button.onClick.AddListener(OnButton);
			m_listening = true;
		}
	}

	private void OnButton()
	{
		selectAction(this);
	}
}
