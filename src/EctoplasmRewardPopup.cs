/*
 * Shows an ectoplasm gain as "+N ECTOPLASM" and adds that amount directly to the player data;
 * every call grants it again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EctoplasmRewardPopup : ViewComponent
{
	public TextMeshProUGUI ectplasmTitleLabel;
	
	public EctoplasmRewardPopup()
	{
	}
	
	public void setEctoplasmIncrease(int p_increase)
    {
        ectplasmTitleLabel.text = string.Format("+{0} ECTOPLASM", p_increase);

        PlayerData data = m_dataController.playerData;
        data.ectoplasm += p_increase;
    }
}
