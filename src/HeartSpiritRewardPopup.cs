/*
 * Queues heart spirits as pending instead of adding them to heartSpirits, leaving
 * HeartPieceContainerEffects to play them in later. The description counts current plus pending
 * spirits against a maximum of three: with 1 spirit and an increase of 1 it reads "2 of 3" and "1
 * more". At three or more it announces a permanent heart increase and shows the raw total, for
 * example 4.
 */
using GameDataEditor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HeartSpiritRewardPopup : ViewComponent
{
    public TextMeshProUGUI m_heartSpiritTitle;
    public TextMeshProUGUI m_heartSpiritDescription;

    public void setHeartSpiritIncrease(int p_increase)
    {
        PlayerData data = m_dataController.playerData;
        data.heartData.heartSpiritsToBeAdded += p_increase;
        
        m_heartSpiritTitle.text = string.Format("+{0} HEART SPIRITS", p_increase);

        int maxHeartSpirits = 3;
        int totalHeartSpirits = data.heartData.heartSpirits + data.heartData.heartSpiritsToBeAdded;
        
        if (totalHeartSpirits >= maxHeartSpirits)
        {
            m_heartSpiritDescription.text = string.Format(
                "You've collected <color=white>{0} Heart Spirits</color>! Your heart total will be <color=white>permenently increased!</color>",
                totalHeartSpirits);
        }
        else
        {
            m_heartSpiritDescription.text = string.Format(
                "You've collected <color=white>{0} of {1} Heart Spirits</color>! Collect <color=white>{2} more</color> to gain an extra heart.",
                totalHeartSpirits, maxHeartSpirits, maxHeartSpirits - totalHeartSpirits);
        }
    }
}
