/*
 * Shows a timed launch-sale offer for an in-app purchase, with the original price of the ads-free
 * pack shown next to it. initialize binds the sale item and its purchase callbacks. open scales
 * the panel in and then starts an endless punch animation. While enabled, Update counts down to
 * the sale's end time and closes the view once it passes. A successful purchase marks the sale as
 * bought and walks the player through three reward screens in turn, then closes both views.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections;
using TMPro;
using DG.Tweening;
using EasyMobile;

public class SalePromotion : ZennoMexView
{
    public TextMeshProUGUI m_timeRemaining = null;
    public IAPItem m_launchSaleItem = null;
    public TextMeshProUGUI m_adsRemovalOriginalPrice = null;
    public Button m_closeButton = null;

    public CanvasGroup m_loadingOverlay = null;
    public TextMeshProUGUI m_loadingLabel = null;

    [Header("Animation")]
    public CanvasGroup m_background = null;
    public RectTransform m_container = null;
    public RectTransform m_noAdsRect = null;
    public RectTransform m_gooberRect = null;
    public RectTransform m_gorgersLampRect = null;
    public RectTransform m_buyNowRect = null;

    public event System.Action closeAction = delegate { };

    /// <summary>
    /// Turned on in initialize and off in close or at expiry. It gates every Update call.
    /// </summary>
    bool m_updateTime = false;
    Sequence m_sequence = null;
    LootBoxRewardScreen m_rewardScreen = null;

    /// <summary>
    /// Set only by OnLootBoxOpened. showAllRewards clears it before each reward and polls it to
    /// know when that reward's screen was closed.
    /// </summary>
    bool m_closeLootBoxClicked = false;

    public override void initialize(ApplicationController p_controller)
    {
        base.initialize(p_controller);

        m_launchSaleItem.setItemId("Launch Sale - Ads Free Pack");

        Product product = InAppPurchasing.GetProduct("Ads Free Pack");
        m_adsRemovalOriginalPrice.text = product.metadata.localizedPriceString;

        m_launchSaleItem.purchaseStartedHandler += OnPurchaseStart;
        m_launchSaleItem.purchaseCompleteHandler += OnPurchaseSuccessful;
        m_launchSaleItem.purchaseFailureHandler += OnPurchaseFailure;

        m_updateTime = true;

        m_closeButton.onClick.AddListener(OnClosePromotion);
    }

    public override void open()
    {
        m_background.alpha = 0;
        m_background.DOFade(1, 0.5f);

        m_container.localScale = Vector3.zero;
        m_container.DOScale(Vector3.one, 1).SetEase(Ease.OutBack).OnComplete(animate);
    }

    public override void close()
    {
        // Stopping the countdown first keeps Update from asking the view controller to close the
        // view a second time during the exit tween. closeAction is raised right away, before the 1
        // s scale-out ends and base.close runs.
        m_updateTime = false;

        m_background.DOFade(0, 0.5f);
        m_container.DOScale(Vector3.zero, 1).SetEase(Ease.InCubic).OnComplete(base.close);

        closeAction();
    }

    public void Update()
    {
        if (!m_updateTime)
        {
            return;
        }

        LaunchSaleData launchSaleData = m_dataController.playerData.launchSaleData;
        // timeLeft is compared in ticks against local DateTime.Now. The remaining span is
        // formatted with total hours, so it does not wrap at a day. For example, 1 day, 2 h, 5 min
        // and 9 s shows as 26:05:09, with each part padded to two digits.
        long span = launchSaleData.timeLeft - System.DateTime.Now.Ticks;
        if (span > 0)
        {
            System.TimeSpan offerExpirationSpan = new System.TimeSpan(span);
            m_timeRemaining.text = string.Format("{0}:{1}:{2}",
                ((int)offerExpirationSpan.TotalHours).ToString("D2"),
                offerExpirationSpan.Minutes.ToString("D2"),
                offerExpirationSpan.Seconds.ToString("D2"));
        }
        else
        {
            m_updateTime = false;

            // At zero or below the offer has run out and the view closes itself.
            m_viewController.close(ViewDefinition.SALE_PROMOTION);
        }
    }

    void animate()
    {
        float punchAmount = 0.1f;
        float animDuration = 1;
        // The punches start 0.5 s apart, at 0, 0.5, 1.0 and 1.5 s. Each lasts 1 s, so one pass
        // takes 2.5 s before the sequence restarts.
        float buttonAnimDelay = animDuration * 0.5f;
        m_sequence = DOTween.Sequence();
        m_sequence.Append(m_noAdsRect.DOPunchScale(Vector3.one * punchAmount, animDuration, 2, 1));
        m_sequence.Insert(buttonAnimDelay, m_gooberRect.DOPunchScale(Vector3.one * punchAmount, animDuration, 2, 1));
        m_sequence.Insert(buttonAnimDelay * 2, m_gorgersLampRect.DOPunchScale(Vector3.one * punchAmount, animDuration, 2, 1));
        m_sequence.Insert(buttonAnimDelay * 3, m_buyNowRect.DOPunchScale(Vector3.one * punchAmount, animDuration, 2, 1));
        m_sequence.SetLoops(-1, LoopType.Restart);
    }

    void showLoadingOverlay(string p_message)
    {
        // blocksRaycasts makes the overlay catch input at once, even while it is still fading in.
        m_loadingOverlay.blocksRaycasts = true;
        m_loadingOverlay.DOFade(1, 0.5f);
        m_loadingLabel.text = p_message;
    }

    void hideLoadingOverlay()
    {
        m_loadingOverlay.blocksRaycasts = false;
        m_loadingOverlay.DOFade(0, 0.5f);
    }

    void OnPurchaseStart(string p_id)
    {
        // The button stays disabled until failure turns it back on, so only one purchase attempt
        // runs at a time.
        m_launchSaleItem.m_purchaseButton.interactable = false;

        showLoadingOverlay("CONNECTING TO STORE...");
    }

    void OnPurchaseSuccessful(IAPProduct p_product)
    {
        LaunchSaleData launchSaleData = m_dataController.playerData.launchSaleData;
        // The sale is marked as bought before the rewards are shown.
        launchSaleData.purchased = true;

        hideLoadingOverlay();
        StartCoroutine(showAllRewards());
    }

    void OnPurchaseFailure(IAPProduct p_product)
    {
        m_launchSaleItem.m_purchaseButton.interactable = true;

        hideLoadingOverlay();

        GenericPopupChoice popup = m_viewController.open<GenericPopupChoice>(ViewDefinition.GENERIC_POPUP_CHOICE);
        popup.setPopupInfo("UH-OH", "SOMETHING WENT WRONG WITH YOUR PURCHASE, PLEASE TRY AGAIN.", false);
    }

    void OnClosePromotion()
    {
        // The listener removes itself and the purchase button is disabled, so a repeated tap
        // during the exit tween starts nothing.
        m_launchSaleItem.m_purchaseButton.interactable = false;
        m_closeButton.onClick.RemoveListener(OnClosePromotion);
        m_viewController.close(ViewDefinition.SALE_PROMOTION);
    }

    IEnumerator showAllRewards()
    {
        // Taking the close button off stops the promotion from being dismissed while the rewards
        // are being shown.
        m_closeButton.onClick.RemoveListener(OnClosePromotion);

        m_rewardScreen = m_viewController.open<LootBoxRewardScreen>(ViewDefinition.LOOT_BOX_REWARDS_SCREEN);
        m_rewardScreen.setupIapReward("Remove Ads");
        // A handler is added before each step and takes itself off when it fires, so each close
        // ends one wait.
        m_rewardScreen.closeComplete += OnLootBoxOpened;
        m_closeLootBoxClicked = false;
        // Polls once per frame until the reward screen reports that it has closed. The next reward
        // is then loaded into the same screen.
        while (!m_closeLootBoxClicked) {
            yield return null;
        }

        m_rewardScreen.setupCharmReward(m_dataController.playerData.charmData.getCharmState(GameDataEditor.GDEItemKeys.Charm_pupCharm));
        m_rewardScreen.closeComplete += OnLootBoxOpened;
        m_closeLootBoxClicked = false;
        while (!m_closeLootBoxClicked) {
            yield return null;
        }

        m_rewardScreen.setupFlashlightReward(m_dataController.playerData.getFlashlightState(GameDataEditor.GDEItemKeys.Flashlight_GorgersLamp));
        m_rewardScreen.closeComplete += OnLootBoxOpened;
        m_closeLootBoxClicked = false;
        while (!m_closeLootBoxClicked)
        {
            yield return null;
        }

        // After the third reward, the reward screen and then the promotion are closed.
        m_viewController.close(ViewDefinition.LOOT_BOX_REWARDS_SCREEN);

        m_viewController.close(ViewDefinition.SALE_PROMOTION);
    }

    void OnLootBoxOpened()
    {
        m_rewardScreen.closeComplete -= OnLootBoxOpened;
        m_closeLootBoxClicked = true;
    }
}
