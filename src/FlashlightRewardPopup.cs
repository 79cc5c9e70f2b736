/*
 * Shows a newly received flashlight. setFlashlight unlocks it in the player's saved state and
 * saves, fills the icon, name and level 1 upgrade description, and keeps m_flashlightData for the
 * info toggle. Turning the toggle on shows the flashlight TV preview for that same flashlight at
 * level 1.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FlashlightRewardPopup : ViewComponent
{
    public TextMeshProUGUI m_title; 
    public Image m_flashlightIcon; 
    public TextMeshProUGUI m_flashlightName; 
    public TextMeshProUGUI m_flashlightDescription; 
    public Toggle m_infoToggle;
    public FlashlightTv m_flashlightTv;

    private GameDataEditor.GDEFlashlightData m_flashlightData; 
    
    public override void initialize()
    {
        base.initialize();
        m_infoToggle.onValueChanged.AddListener(OnInfoToggle);
        m_flashlightTv.initialize();
    }
    
    public void setFlashlight(string p_flashlightKey, bool p_purchase = false)
    {
        m_flashlightData = new GameDataEditor.GDEFlashlightData(p_flashlightKey); 
        
        FlashlightState flashlight = m_dataController.playerData.getFlashlightState(m_flashlightData.Key); 
        flashlight.locked = false; 
        // Purchased can only be switched on here, never cleared: an earlier purchase stays true
        // even when p_purchase is false.
        flashlight.purchased = flashlight.purchased || p_purchase;
        
        m_flashlightIcon.sprite = Utils.ToSprite(string.Format("{0}-icon", m_flashlightData.spritePath));
        m_flashlightName.text = m_flashlightData.name.ToUpper();
        m_flashlightDescription.text = FlashlightUtils.getFlashlightUpgrade(m_flashlightData.Key, 1).description;
        m_dataController.save();

        // Unity's object bool check lets this popup be used without a title label.
        if (m_title)
        {
            m_title.text = "NEW FLASHLIGHT RECIEVED!";
        }
    }

    /// <summary>
    /// Uses the data stored by setFlashlight, so the toggle only works after a flashlight has been
    /// set.
    /// </summary>
    private void OnInfoToggle(bool p_value)
    {
        m_flashlightTv.gameObject.SetActive(p_value);
        if (p_value)
        {
            m_flashlightTv.setFlashlight(m_flashlightData, 1);
        }
    }
}
