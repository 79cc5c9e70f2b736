/*
 * Shows a treasure's icon, upper-cased name and description, and passes clicks on the take button
 * on as treasureTakePressedAction. The click listener is added by Start or by the first
 * setTreasure, whichever runs first; m_listening keeps it to one, so a click never raises the
 * event twice.
 */
using System;
using GameDataEditor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Describes the treasure on the pedestal the player stands at, with a button to take it.
/// </summary>
public class TreasureDescriptionView : ViewComponent
{
	public Image m_icon = null;
	public TextMeshProUGUI m_nameLabel = null;
	public TextMeshProUGUI m_descriptionLabel = null;
	public Button m_takeButton = null;

	/// <summary>
	/// The empty default handler lets OnTakeButton raise the event with no subscribers and no null
	/// check.
	/// </summary>
	public event Action treasureTakePressedAction = () => {};

	private bool m_listening = false;

	private void Start()
	{
		addListener();
	}

	public void setTreasure(GDETreasureData p_treasureData)
	{
		addListener();

		m_icon.sprite = Utils.ToSprite(p_treasureData.icon);
		m_nameLabel.text = p_treasureData.name.ToUpper();
		m_descriptionLabel.text = p_treasureData.description;
	}

	private void addListener()
	{
		if (!m_listening) {
			m_takeButton.onClick.AddListener(OnTakeButton);
			m_listening = true;
		}
	}

	private void OnTakeButton()
	{
		treasureTakePressedAction();
	}
}
