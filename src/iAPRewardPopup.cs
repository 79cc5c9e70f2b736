/*
 * Shows an in-app item the player received. The Image's own sprite is hidden, and a copy of the
 * icon prefab from IAPItem.getItemIcon is parented inside it and centred. The name and description
 * come from EasyMobile's product lookup by name.
 */
using EasyMobile;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class iAPRewardPopup : ViewComponent
{
    public TextMeshProUGUI m_title; 
    public Image m_icon;         
    public TextMeshProUGUI m_nameLabel;
    public TextMeshProUGUI m_descriptionLabel; 

    public iAPRewardPopup() 
    {
    }

    public void setItem(string p_iapItem)
    {
        m_title.text = "NEW ITEM RECIEVED!";
        m_icon.enabled = false;

        // Expects an id that getItemIcon recognises, since the result is used without a null
        // check.
        RectTransform icon = IAPItem.getItemIcon(p_iapItem);
        GameObject iconObject = Instantiate(icon.gameObject);
        // Passing false keeps the prefab's local layout values rather than its world position, and
        // the next line centres it in the slot.
        iconObject.transform.SetParent(m_icon.rectTransform, false);
        ((RectTransform) iconObject.transform).anchoredPosition = Vector2.zero;
        
        m_nameLabel.text = InAppPurchasing.GetIAPProductByName(p_iapItem).Name;
        m_descriptionLabel.text = InAppPurchasing.GetIAPProductByName(p_iapItem).Description;
    }
}
