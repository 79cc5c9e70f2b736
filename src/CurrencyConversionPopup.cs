using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers the ectoplasm missing for a purchase in exchange for souls, at
/// GameSettings.ECTOPLASM_CONVERSION_RATE souls per ectoplasm. Convert is only possible when the
/// souls suffice; either way the popup closes afterwards.
/// </summary>
public class CurrencyConversionPopup : ZennoMexView
{
	/// <summary>
	/// Raised when the popup closes, however it was closed.
	/// </summary>
	public event System.Action closeAction = () => {};

	/* Inspector Variables */
	public TextMeshProUGUI m_ectoplasmLabel = null;
	public TextMeshProUGUI m_soulCostLabel = null;
	public Button m_convertButton = null;
	public Button m_closeButton = null;

	/* Class Variables */
	private int m_ectoplasmNeeded = 0;

	public override void open()
	{
		setEctoplasmNeeded(0);

		m_convertButton.onClick.AddListener(OnConvertButton);
		m_closeButton.onClick.AddListener(OnCloseButton);
	}

	public override void close()
	{
		m_convertButton.onClick.RemoveListener(OnConvertButton);
		m_closeButton.onClick.RemoveListener(OnCloseButton);

		closeAction();
		base.close();
	}

	public override void update(float p_delta)
	{
		if (backPressedLastFrame()) {
			OnCloseButton();
		}
	}

	/// <summary>
	/// Sets the ectoplasm to convert; e.g. 30 ectoplasm cost 150 souls at a rate of 5.
	/// </summary>
	public void setEctoplasmNeeded(int p_amount)
	{
		m_ectoplasmNeeded = Mathf.Max(0, p_amount);

		int cost = soulCost;
		bool affordable = m_dataController.playerData.souls >= cost;

		m_ectoplasmLabel.text = string.Format("+{0}", m_ectoplasmNeeded.ToString("N0"));
		m_soulCostLabel.text = affordable
			? cost.ToString("N0")
			: string.Format("<color={0}>{1}</color>", GameSettings.NOT_ENOUGH_CURRENCY_COLOR, cost.ToString("N0"));
		m_convertButton.interactable = affordable && m_ectoplasmNeeded > 0;
	}

	private int soulCost {
		get { return m_ectoplasmNeeded * GameSettings.ECTOPLASM_CONVERSION_RATE; }
	}

	/* UI events */
	private void OnConvertButton()
	{
		int cost = soulCost;
		if (m_ectoplasmNeeded <= 0 || m_dataController.playerData.souls < cost) {
			return;
		}

		m_economyController.purchaseUsingSouls(cost, GameSettings.ECTOPLASM_ITEM_TYPE, GameSettings.ECTOPLASM_ITEM_TYPE);
		m_economyController.giveEctoplasmCurrency(m_ectoplasmNeeded, GameSettings.IAP_ITEM_TYPE);
		m_ectoplasmNeeded = 0;

		AudioController.Play("UI-ClaimReward");

		MainMenuHud mainMenuHud = m_viewController.getView<MainMenuHud>(ViewDefinition.MAIN_MENU_HUD);
		if (mainMenuHud) {
			mainMenuHud.refresh();
		}

		m_viewController.close(ViewDefinition.CURRENCY_CONVERSION_POPUP);
	}

	private void OnCloseButton()
	{
		m_viewController.close(ViewDefinition.CURRENCY_CONVERSION_POPUP);
	}
}
