using GameDataEditor;
using TMPro;
using UnityEngine;

/// <summary>
/// Describes a flashlight at one level: its name, level, charm slots and what the level does.
/// Shown beside the TV preview, for the current level or for the next upgrade.
/// </summary>
public class FlashlightInfoWindow : ViewComponent
{
    public TextMeshProUGUI m_header;
    public TextMeshProUGUI m_levelLabel;
    public TextMeshProUGUI m_description;
    public TextMeshProUGUI m_charmSlotsLabel;

    public override void initialize()
    {
        base.initialize();
        hide();
    }

    public void setInfo(string p_flashlightId, int p_level)
    {
        GDEFlashlightData flashlightData = new GDEFlashlightData(p_flashlightId);
        show(flashlightData.name.ToUpper(), p_flashlightId, p_level);
    }

    public void setUpgradeInfo(string p_flashlightId, int p_level)
    {
        show(string.Format("LEVEL {0} UPGRADE", p_level), p_flashlightId, p_level);
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A level without upgrade data leaves the description and slot count empty.
    /// </summary>
    private void show(string p_header, string p_flashlightId, int p_level)
    {
        gameObject.SetActive(true);

        GDEFlashlightUpgradesData upgrade = FlashlightUtils.getFlashlightUpgrade(p_flashlightId, p_level);

        m_header.text = p_header;
        m_levelLabel.text = string.Format("LV {0}", p_level);
        m_description.text = upgrade != null ? upgrade.description : string.Empty;
        m_charmSlotsLabel.text = upgrade != null ? string.Format("{0} CHARM {1}", upgrade.charmSlots, upgrade.charmSlots == 1 ? "SLOT" : "SLOTS") : string.Empty;
    }
}
