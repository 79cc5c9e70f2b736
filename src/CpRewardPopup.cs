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

        PlayerData data = m_dataController.playerData;
        data.charmData.cp += p_increase;
    }
}
