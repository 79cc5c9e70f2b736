/*
 * Shows a charm point gain and adds the same amount to the player's charm data, so each call
 * grants it once more.
 */
using TMPro;

public class CpRewardPopup : ViewComponent
{ 
    public TextMeshProUGUI m_cpTitleLabel; 
 
    public CpRewardPopup() 
    { 
    } 

    public void setCpIncrease(int p_increase)
    {
        m_cpTitleLabel.text = string.Format("+{0} CHARM POINTS", p_increase);

        m_dataController.playerData.charmData.cp += p_increase;
    }
}
