/*
 * Binds one store entry to a product id through EasyMobile's InAppPurchasing. setItemId looks up
 * the product, decides whether it can be bought, and then either shows the sold-out state or fills
 * the price and label and wires the button. purchaseProduct subscribes to the global completion
 * and failure events before starting the purchase; either handler removes both subscriptions and
 * forwards the result to this item's events. On completion the reward is granted by product name
 * and setItemId runs again, so one-time items switch to sold out.
 */
using System;
using UnityEngine;
using EasyMobile;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class IAPItem : ViewComponent
{
    public Button m_purchaseButton;
    public TextMeshProUGUI m_descriptionLabel;
    public TextMeshProUGUI m_price;
    public GameObject m_soldOutView;
    
    private string m_id;
    private Product m_product;

    /// <summary>
    /// Each event starts with an empty delegate so Invoke works with no outside subscribers.
    /// </summary>
    public event System.Action<string> purchaseStartedHandler = delegate {};
    public event System.Action<IAPProduct> purchaseCompleteHandler = delegate {};
    public event System.Action<IAPProduct> purchaseFailureHandler = delegate {};

    public string id
    {
        get { return m_id; }
    }

    public void setItemId(string p_id)
    {
        // initialize runs on every call, including the refresh after a completed purchase.
        initialize();
        
        m_id = p_id;
        m_product = InAppPurchasing.GetProduct(m_id);

        // The early return leaves the price, label and click listener as set by any earlier call.
        if (!canBePurchased())
        {
            if (m_soldOutView != null)
            {
                m_soldOutView.SetActive(true);
            }

            if (m_purchaseButton)
            {
                m_purchaseButton.interactable = false;
            }
            
            return;
        }

        if(m_product != null && m_product.metadata != null)
        {
            if (m_soldOutView)
            {
                m_soldOutView.SetActive(false);
            }

            if (m_purchaseButton)
            {
                m_purchaseButton.interactable = true;
            }
            
            if (m_price != null)
            {
                m_price.text = m_product.metadata.localizedPriceString;
            }

            if (m_descriptionLabel != null)
            {
                m_descriptionLabel.text = getLabelForItem(m_id);
            }
            
            // Removing before adding keeps exactly one listener across repeated setItemId calls.
            m_purchaseButton.onClick.RemoveListener(purchaseProduct);
            m_purchaseButton.onClick.AddListener(purchaseProduct);
        }
    }

    public bool canBePurchased()
    {
        // Returns false with no id, no product or price string, or no network. Only the two
        // one-time items also check player flags; every other id stays purchasable.
        if (string.IsNullOrEmpty(m_id))
            return false;
        
        if (m_product == null || m_product.metadata == null || string.IsNullOrEmpty(m_product.metadata.localizedPriceString))
            return false;
        
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return false;

        bool itemCanBePurchased = true;
        
        switch (m_id)
        {
            case "Remove Ads":
                itemCanBePurchased = !m_dataController.playerData.adsRemoved;
                break;
            case "Soul Doubler":
                itemCanBePurchased = !m_dataController.playerData.soulDoublerObtained;
                break;
        }
        
        return itemCanBePurchased;
    }

    public void purchaseProduct()
    {
        if (!canBePurchased())
        {
            // Reports failure with a null product when the item cannot be bought at this moment.
            purchaseFailureHandler.Invoke(null);
            return;
        }
        
        purchaseStartedHandler.Invoke(m_id);
        // The handlers are attached before Purchase is called so they are already in place when
        // the result arrives.
        InAppPurchasing.PurchaseCompleted += OnPurchaseComplete;
        InAppPurchasing.PurchaseFailed += OnPurchaseFailed;
        InAppPurchasing.Purchase(m_id);
    }

    private void OnPurchaseComplete(IAPProduct p_product)
    {
        DataController dataController = m_controller.getController<DataController>();
        PlayerData playerData = dataController.playerData;

        // The reward is chosen by the completed product's name, not by m_id; soul bag amounts
        // match getLabelForItem.
        switch (p_product.Name)
        {
            case "Remove Ads":
                playerData.adsRemoved = true;
                break;
            case "Soul Doubler":
                playerData.soulDoublerObtained = true;
                break;
            case "Teeny Soul Bag":
                m_economyController.realMoneyPurchaseSouls(3000);
                break;
            case "Small Soul Bag":
                m_economyController.realMoneyPurchaseSouls(5000);
                break;
            case "Medium Soul Bag":
                m_economyController.realMoneyPurchaseSouls(10000);
                break;
            case "Large Soul Bag":
                m_economyController.realMoneyPurchaseSouls(25000);
                break;
            case "Ads Free Pack":
                playerData.adsRemoved = true;
                break;
            case "Launch Sale - Ads Free Pack":
                playerData.adsRemoved = true;
                break;
        }

        // Re-running setItemId with the updated flags makes Remove Ads or Soul Doubler show as
        // sold out.
        setItemId(m_id);
        
        InAppPurchasing.PurchaseCompleted -= OnPurchaseComplete;
        InAppPurchasing.PurchaseFailed -= OnPurchaseFailed;
        purchaseCompleteHandler.Invoke(p_product);
    }

    private void OnPurchaseFailed(IAPProduct p_product)
    {
        InAppPurchasing.PurchaseCompleted -= OnPurchaseComplete;
        InAppPurchasing.PurchaseFailed -= OnPurchaseFailed;
        purchaseFailureHandler.Invoke(p_product);
    }

    public static string getLabelForItem(string p_id)
    {
        // Unknown ids return an empty string; the N0 format adds group separators, so 25000
        // becomes "25,000" in cultures that use commas.
        string value = string.Empty;
        
        switch (p_id)
        {
            case "Teeny Soul Bag":
                value = 3000.ToString("N0");
                break;
            case "Small Soul Bag":
                value = 5000.ToString("N0");
                break;
            case "Medium Soul Bag":
                value = 10000.ToString("N0");
                break;
            case "Large Soul Bag":
                value = 25000.ToString("N0");
                break;
            case "Remove Ads":
                value = "REMOVE ADS";
                break;
            case "Soul Doubler":
                value = "MULTIPLIER";
                break;
        }

        return value;
    }

    public static RectTransform getItemIcon(string p_id)
    {
        // Every listed id loads the same prefab, and unknown ids return null. The prefab asset's
        // transform is returned, so callers must instantiate it.
        RectTransform value = null;
        
        switch (p_id)
        {
            case "Teeny Soul Bag":
                value = Resources.Load<GameObject>("Prefabs/iAP/RemoveAdsIcon").transform as RectTransform; ;
                break;
            case "Small Soul Bag":
                value = Resources.Load<GameObject>("Prefabs/iAP/RemoveAdsIcon").transform as RectTransform; ;
                break;
            case "Medium Soul Bag":
                value = Resources.Load<GameObject>("Prefabs/iAP/RemoveAdsIcon").transform as RectTransform; ;
                break;
            case "Large Soul Bag":
                value = Resources.Load<GameObject>("Prefabs/iAP/RemoveAdsIcon").transform as RectTransform; ;
                break;
            case "Remove Ads":
                value = Resources.Load<GameObject>("Prefabs/iAP/RemoveAdsIcon").transform as RectTransform; ;
                break;
            case "Soul Doubler":
                value = Resources.Load<GameObject>("Prefabs/iAP/RemoveAdsIcon").transform as RectTransform; ;
                break;
        }

        return value;
    }
}
