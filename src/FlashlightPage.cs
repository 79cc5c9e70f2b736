using GameDataEditor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One page of the flashlight screen's tab view. The page shows its own flashlight; while it is the
/// selected page it also drives the widgets the screen shares between all pages (price, purchase,
/// upgrade, play buttons and charm slots), which the screen hands to every page.
/// </summary>
public class FlashlightPage : ViewComponent
{
    public Image m_flashlightIcon;
    public TextMeshProUGUI m_flashlightName;
    public TextMeshProUGUI m_flashlightLevel;

    [Header("Shared Screen Components")]
    public FlashlightScreen m_flashlightScreen;
    public TextMeshProUGUI m_flashlightCost;
    public Button m_upgradeContainer;
    public Button m_upgradeConfirmContainer;
    public Button m_purchaseContainer;
    public GameObject m_lockedContainer;
    public GameObject m_maxedOutContainer;
    public GameObject m_flashlightTvContainer;
    public GameObject m_upgradeFlashlightTvBackground;
    public FlashlightTv m_flashlightTv;
    public FlashlightSign m_flashlightSign;
    public EquipCharmSlotContainer m_charmContainer;
    public GameObject m_lockedFlashlightConditionContainer;
    public TextMeshProUGUI m_lockedFlashlightConditionLabel;
    public GameObject m_purchasePendingContainer;
    public Button m_playButton;
    public Button m_bossRushButton;
    public Button m_singleRoomButton;
    public Button m_singleBossButton;
    public Button m_cycleGameModeLeft;
    public Button m_cycleGameModeRight;
    public Button m_buyButton;

    private GDEFlashlightData m_flashlightData;
    private FlashlightState m_flashlightState;

    public GDEFlashlightData flashlightData
    {
        get { return m_flashlightData; }
    }

    public FlashlightState flashlightState
    {
        get { return m_flashlightState; }
    }

    public void setFlashlight(GDEFlashlightData p_flashlightData)
    {
        m_flashlightData = p_flashlightData;
        m_flashlightState = m_dataController.playerData.getFlashlightState(m_flashlightData.Key);

        m_flashlightIcon.sprite = Utils.ToSprite(string.Format("{0}-icon", m_flashlightData.spritePath));
        m_flashlightName.text = m_flashlightData.name.ToUpper();

        refreshPage();
    }

    public string getFlashlightKey()
    {
        return m_flashlightData.Key;
    }

    /// <summary>
    /// Called when this page becomes the selected one; it takes over the shared widgets.
    /// </summary>
    public void OnTabSelected()
    {
        refresh();
    }

    /// <summary>
    /// Redraws the page and the shared widgets from the saved state. A locked light shows its
    /// unlock level, an unbought one its price, and a bought one its play, upgrade and charm
    /// widgets; the play and upgrade widgets give way while the charm menu is open.
    /// </summary>
    public void refresh()
    {
        m_flashlightState = m_dataController.playerData.getFlashlightState(m_flashlightData.Key);
        // Unlocks the light when the player reached its level since the state was loaded.
        m_flashlightState.initialize();

        refreshPage();

        bool locked = m_flashlightState.locked;
        bool purchased = !locked && m_flashlightState.purchased;
        bool charmMenuOpen = purchased && m_charmContainer.charmMenuOpen;
        bool canUpgrade = m_flashlightState.level <= m_flashlightState.upgrades;

        m_flashlightCost.text = m_flashlightData.cost.ToString("N0");

        m_lockedContainer.SetActive(locked);
        m_lockedFlashlightConditionContainer.SetActive(locked);
        if (locked)
        {
            m_lockedFlashlightConditionLabel.text = string.Format("REACH <color=white>LEVEL {0}</color> TO UNLOCK", PlayerUtils.getFlashlightUnlockLevel(m_flashlightData.Key));
        }

        m_purchaseContainer.gameObject.SetActive(!locked && !purchased);
        m_buyButton.gameObject.SetActive(!locked && !purchased);
        m_purchasePendingContainer.SetActive(false);

        m_upgradeContainer.gameObject.SetActive(purchased && canUpgrade && !charmMenuOpen);
        m_upgradeConfirmContainer.gameObject.SetActive(false);
        m_maxedOutContainer.SetActive(purchased && !canUpgrade && !charmMenuOpen);

        m_charmContainer.gameObject.SetActive(purchased);
        if (purchased)
        {
            m_charmContainer.setFlashlight(m_flashlightData);
        }

        refreshGameModeButtons(purchased && !charmMenuOpen);
    }

    private void refreshPage()
    {
        m_flashlightIcon.color = m_flashlightState.locked ? Color.black : Color.white;
        m_flashlightLevel.text = string.Format("LV {0}", m_flashlightState.level);
    }

    /// <summary>
    /// Shows the play button of the saved game mode (0 play, 1 boss rush, 2 single room, 3 single
    /// boss). Without multiple modes only the play button and no arrows are shown.
    /// </summary>
    private void refreshGameModeButtons(bool p_visible)
    {
        bool multipleModes = m_flashlightScreen.m_allowMultipleModes;
        int gameMode = multipleModes ? m_dataController.playerData.flashlightScreenData.currentGameMode : 0;

        m_playButton.gameObject.SetActive(p_visible && gameMode == 0);
        m_bossRushButton.gameObject.SetActive(p_visible && gameMode == 1);
        m_singleRoomButton.gameObject.SetActive(p_visible && gameMode == 2);
        m_singleBossButton.gameObject.SetActive(p_visible && gameMode == 3);

        m_cycleGameModeLeft.gameObject.SetActive(p_visible && multipleModes && gameMode > 0);
        m_cycleGameModeRight.gameObject.SetActive(p_visible && multipleModes && gameMode < 3);
    }
}
