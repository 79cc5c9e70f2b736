using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu hud's experience bar: the player's level and progress toward the next one.
/// </summary>
public class ExperienceBarMain : ViewComponent
{
    public Slider m_xpSlider;
    public TextMeshProUGUI m_levelLabel;
    public TextMeshProUGUI m_xpLabel;

    public override void initialize()
    {
        base.initialize();

        LevelData levelData = m_dataController.playerData.levelData;
        int needed = levelData.getXpNeededForLevel(levelData.level);

        m_xpSlider.maxValue = needed;
        m_xpSlider.value = levelData.xp;
        m_levelLabel.text = string.Format("LV {0}", levelData.level);
        m_xpLabel.text = string.Format("{0}/{1}", levelData.xp.ToString("N0"), needed.ToString("N0"));
    }
}
