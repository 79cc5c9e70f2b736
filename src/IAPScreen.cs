/*
 * Runs the in-game purchase store screen. open() names six IAPItem products, subscribes to their
 * purchase events and to the exit and page-arrow buttons, shows the saved store page and plays
 * DOTween entrance animations. close() removes those same subscriptions and starts a coroutine
 * that animates everything out before calling the base close. The saved page index in
 * m_dataController.playerData.iapStoreScreenData.currentCart is shared by applyCart and the arrow
 * callbacks. update types a welcome line, then an idle line, through the butler dialogue. Purchase
 * callbacks show a blocking overlay while a purchase runs and replace the dialogue with a success
 * or failure line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using EasyMobile;

public class IAPScreen : ZennoMexView
{
    #region Fields
    /// <summary>
    /// Faded in by transitionIn and faded back out by transitionOut.
    /// </summary>
    [Header("Transition"), Space]
    public UIBackground m_background;
    public RectTransform m_ghostCircle;
    public RectTransform m_butler;
    public RectTransform m_butlerShadow;
    public RectTransform m_dialogueObject;
    public RectTransform m_dialogueBox;
    /// <summary>
    /// Faded to zero half a second into transitionOut.
    /// </summary>
    public CanvasGroup m_fadeCanvas;
    /// <summary>
    /// Reset to hidden and non-blocking in open. showOverlay and hideOverlay toggle its alpha,
    /// raycast blocking and interactable state together.
    /// </summary>
    public CanvasGroup m_purchaseOverlay;
    public TextMeshProUGUI m_connectingLabel;
    public RectTransform m_header;

    [Header("Dialogue"), Space]
    public TextAnimation m_butlerDialogue;

    // Welcome & idle delays
    public float m_welcomeMessageDelay = 2f;
    /// <summary>
    /// This countdown only starts once the welcome message has been typed, because update ticks it
    /// only after m_welcomeMessageFinished is set. With the defaults, the idle line appears about
    /// 22 seconds after open.
    /// </summary>
    public float m_idleMessageDelay = 20f;

    // Idle tracking
    private bool m_welcomeMessageFinished;
    /// <summary>
    /// Counts down in seconds, by the p_delta passed to update.
    /// </summary>
    private float m_welcomeMessageTimer;
    private bool m_idleMessageFinished;
    private float m_idleMessageTimer;

    // Tweeners
    private Tweener m_butlerIdle;
    /// <summary>
    /// Hold the endless bobbing loops started in transitionIn. transitionOut stops those loops with
    /// DOTween.Kill on m_butler and m_butlerShadow, not through these fields.
    /// </summary>
    private Tweener m_butlerShadowIdle;

    [Header("Store Pages")]
    public Button m_rightNavigationButton;
    public Button m_leftNavigationButton;
    /// <summary>
    /// Indexed by the saved currentCart value, so list order is page order. The left arrow hides at
    /// index 0 and the right arrow at Count - 1.
    /// </summary>
    public List<RectTransform> m_storePages;
    /// <summary>
    /// The page currently shown. It stays null until the first applyCart call in open.
    /// </summary>
    private RectTransform m_currentCart;

    [Header("IAP Buttons")]
    public IAPItem m_removeAdsItem;
    public IAPItem m_soulsDoublerItem;
    public IAPItem m_tinySoulBagItem;
    public IAPItem m_smallSoulBagItem;
    public IAPItem m_mediumSoulBagItem;
    public IAPItem m_largeSoulBagItem;

    // Transition actions
    public Button m_exitButton;
    /// <summary>
    /// Starts as an empty delegate, so OnExitButton can invoke it even when nothing has subscribed.
    /// </summary>
    public event System.Action exitButtonAction = () => { };

    // Messages
    public readonly List<string> welcomeMessages = new List<string>(new string[]
    {
        "Welcome to the \n" +
        "<anim=jitterY>SOUL SHOP,</anim>\n" +
        "<color=#943D8CFF><anim=side-to-side>Miss Molli.</anim></color>"
    });
    public readonly List<string> idleMessages = new List<string>(new string[]
    {
        "Use <color=#8DCBE7FF><anim=jitterY>SOULS</anim></color> to purchase better <color=#943D8CFF><anim=side-to-side>FLASHLIGHTS.</anim></color>"
    });
    public readonly List<string> goodbyeMessages = new List<string>(new string[]
    {
        "Have a <color=#943D8CFF>delectable</color> evening."
    });
    /// <summary>
    /// The order must match the switch in OnPurchaseComplete: 0 is Remove Ads, 1 is Soul Doubler,
    /// and 2 to 5 are the bags from Teeny to Large. Reordering the list gives the wrong line for a
    /// product.
    /// </summary>
    public readonly List<string> purchaseSuccessMessages = new List<string>(new string[]
    {
        "Well done Miss Molli, <color=#943D8CFF><anim=side-to-side>ADS HAVE BEEN REMOVED</anim></color>",
        "Excellent, souls will now be doubled at the end of each run.",
        "Very well, as per your request,\n<color=#943D8CFF><anim=side-to-side>" + 3000 + " SOULS</anim></color>",
        "Very well, as per your request,\n<color=#943D8CFF><anim=side-to-side>" + 5000 + " SOULS</anim></color>",
        "Very well, as per your request,\n<color=#943D8CFF><anim=side-to-side>" + 10000 + " SOULS</anim></color>",
        "Very well, as per your request,\n<color=#943D8CFF><anim=side-to-side>" + 25000 + " SOULS</anim></color>",
    });
    /// <summary>
    /// One entry is picked at random on each failure.
    /// </summary>
    public readonly List<string> purchaseFailureMessages = new List<string>(new string[]
    {
        "Something went terribly wrong, <color=#943D8CFF><anim=side-to-side>PLEASE TRY YOUR PURCHASE AGAIN.</anim></color>"
    });

    #endregion

    public override void open()
    {
        // On that device flag, the header is moved down to 20 units below its anchor.
        if (m_iPhoneX)
        {
            m_header.anchoredPosition = new Vector2(0, -20);
        }

        // Store-page idle tracking
        m_welcomeMessageFinished = false;
        // Both flags and timers are reset on every open, so each visit replays the welcome line
        // after m_welcomeMessageDelay seconds.
        m_welcomeMessageTimer = m_welcomeMessageDelay;
        m_idleMessageFinished = false;
        m_idleMessageTimer = m_idleMessageDelay;

        // Reset dialogue view
        m_butlerDialogue.SetText(string.Empty, true);

        //Reset purchase view
        m_purchaseOverlay.alpha = 0f;
        m_purchaseOverlay.blocksRaycasts = false;
        m_purchaseOverlay.interactable = false;

        // These strings are also the case labels in OnPurchaseComplete. Renaming one side only
        // leaves that purchase without a success line.
        m_removeAdsItem.setItemId("Remove Ads");
        m_soulsDoublerItem.setItemId("Soul Doubler");
        m_tinySoulBagItem.setItemId("Teeny Soul Bag");
        m_smallSoulBagItem.setItemId("Small Soul Bag");
        m_mediumSoulBagItem.setItemId("Medium Soul Bag");
        m_largeSoulBagItem.setItemId("Large Soul Bag");

        // Each += here is undone by a matching -= in close. Calling open twice without close would
        // run each handler twice per purchase.
        m_removeAdsItem.purchaseStartedHandler += OnPurchaseStarted;
        m_removeAdsItem.purchaseCompleteHandler += OnPurchaseComplete;
        m_removeAdsItem.purchaseFailureHandler += OnPurchaweFailure;

        m_soulsDoublerItem.purchaseStartedHandler += OnPurchaseStarted;
        m_soulsDoublerItem.purchaseCompleteHandler += OnPurchaseComplete;
        m_soulsDoublerItem.purchaseFailureHandler += OnPurchaweFailure;

        m_tinySoulBagItem.purchaseStartedHandler += OnPurchaseStarted;
        m_tinySoulBagItem.purchaseCompleteHandler += OnPurchaseComplete;
        m_tinySoulBagItem.purchaseFailureHandler += OnPurchaweFailure;

        m_smallSoulBagItem.purchaseStartedHandler += OnPurchaseStarted;
        m_smallSoulBagItem.purchaseCompleteHandler += OnPurchaseComplete;
        m_smallSoulBagItem.purchaseFailureHandler += OnPurchaweFailure;

        m_mediumSoulBagItem.purchaseStartedHandler += OnPurchaseStarted;
        m_mediumSoulBagItem.purchaseCompleteHandler += OnPurchaseComplete;
        m_mediumSoulBagItem.purchaseFailureHandler += OnPurchaweFailure;

        m_largeSoulBagItem.purchaseStartedHandler += OnPurchaseStarted;
        m_largeSoulBagItem.purchaseCompleteHandler += OnPurchaseComplete;
        m_largeSoulBagItem.purchaseFailureHandler += OnPurchaweFailure;

        // Exit button
        m_exitButton.onClick.AddListener(OnExitButton);

        // Store navigation buttons
        m_rightNavigationButton.onClick.AddListener(OnRightNav);
        m_leftNavigationButton.onClick.AddListener(OnLeftNav);

        //Disable all Current carts
        for (int i = 0; i < m_storePages.Count; i++)
        {
            // Every page is hidden first, so only the saved page is active after applyCart.
            Utils.setActive(m_storePages[i], false);
        }

        // Must run before transitionIn, which reads m_currentCart to position the entering page.
        applyCart(false);

        // Show the view
        transitionIn();
    }

    public override void close()
    {
        // Removes exactly the handlers that open added, so a closed screen stops reacting to
        // purchases.
        m_removeAdsItem.purchaseStartedHandler -= OnPurchaseStarted;
        m_removeAdsItem.purchaseCompleteHandler -= OnPurchaseComplete;
        m_removeAdsItem.purchaseFailureHandler -= OnPurchaweFailure;

        m_soulsDoublerItem.purchaseStartedHandler -= OnPurchaseStarted;
        m_soulsDoublerItem.purchaseCompleteHandler -= OnPurchaseComplete;
        m_soulsDoublerItem.purchaseFailureHandler -= OnPurchaweFailure;

        m_tinySoulBagItem.purchaseStartedHandler -= OnPurchaseStarted;
        m_tinySoulBagItem.purchaseCompleteHandler -= OnPurchaseComplete;
        m_tinySoulBagItem.purchaseFailureHandler -= OnPurchaweFailure;

        m_smallSoulBagItem.purchaseStartedHandler -= OnPurchaseStarted;
        m_smallSoulBagItem.purchaseCompleteHandler -= OnPurchaseComplete;
        m_smallSoulBagItem.purchaseFailureHandler -= OnPurchaweFailure;

        m_mediumSoulBagItem.purchaseStartedHandler -= OnPurchaseStarted;
        m_mediumSoulBagItem.purchaseCompleteHandler -= OnPurchaseComplete;
        m_mediumSoulBagItem.purchaseFailureHandler -= OnPurchaweFailure;

        m_largeSoulBagItem.purchaseStartedHandler -= OnPurchaseStarted;
        m_largeSoulBagItem.purchaseCompleteHandler -= OnPurchaseComplete;
        m_largeSoulBagItem.purchaseFailureHandler -= OnPurchaweFailure;

        m_exitButton.onClick.RemoveListener(OnExitButton);
        m_rightNavigationButton.onClick.RemoveListener(OnRightNav);
        m_leftNavigationButton.onClick.RemoveListener(OnLeftNav);
        // The base close runs about one second later, at the end of the coroutine.
        StartCoroutine(transitionOut());
    }

    /// <summary>
    /// Switches the visible page to the saved currentCart index and updates which arrows are shown.
    /// With p_animate false the swap is instant; with true the old page slides out and the new one
    /// slides in.
    /// </summary>
    public void applyCart(bool p_animate)
    {
        if (!p_animate)
        {
            //Disable Current cart
            if (m_currentCart != null)
            {
                Utils.setActive(m_currentCart, false);
            }
            //Set current cart
            m_currentCart = m_storePages[m_dataController.playerData.iapStoreScreenData.currentCart];
            //Enable Current Cart
            Utils.setActive(m_currentCart, true);
        }
        else
        {
            // m is the slide direction: -1 when the new index is 1, otherwise 1. Going from 0 to
            // 1, the old page leaves with a negative X and the new page enters from the positive
            // side. Going from 1 to 0, the reverse happens.
            float m = m_dataController.playerData.iapStoreScreenData.currentCart == 1 ? -1 : 1;
            float previousX = m_currentCart.anchoredPosition.x;
            // Example: with targetScreenSize.y = 1920 and a page 800 wide, tpX = (960 + 400) * m =
            // ±1360.
            float tpX = ((m_viewController.targetScreenSize.y * 0.5f) + (m_currentCart.sizeDelta.x * 0.5f)) * m;
            // A local copy is captured so the OnComplete callback deactivates the old page even
            // though m_currentCart is reassigned below.
            var previousCart = m_currentCart;
            previousCart.DOAnchorPosX(tpX, 0.5f).SetEase(Ease.InBack).OnComplete(() => { Utils.setActive(previousCart, false); });
            tpX = -tpX;
            m_currentCart = m_storePages[m_dataController.playerData.iapStoreScreenData.currentCart];
            m_currentCart.anchoredPosition = new Vector2(tpX, m_currentCart.anchoredPosition.y);
            Utils.setActive(m_currentCart, true);
            // The new page settles at the old page's x position. The 0.5-second delay makes it
            // start only after the outgoing tween ends.
            m_currentCart.DOAnchorPosX(previousX, 0.5f).SetDelay(0.5f).SetEase(Ease.OutBack);
        }

        // Hides the left arrow at the first page, so OnLeftNav cannot push the index below 0.
        if (m_dataController.playerData.iapStoreScreenData.currentCart <= 0)
        {
            m_leftNavigationButton.gameObject.SetActive(false);
        }
        else
        {
            m_leftNavigationButton.gameObject.SetActive(true);
        }

        // Hides the right arrow at the last page, so OnRightNav cannot index past the list.
        if (m_dataController.playerData.iapStoreScreenData.currentCart >= m_storePages.Count - 1)
        {
            m_rightNavigationButton.gameObject.SetActive(false);
        }
        else
        {
            m_rightNavigationButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Does 'transition in' effects.
    /// </summary>
    private void transitionIn()
    {
        // Each element's laid-out value is taken as its tween target, the element is moved to a
        // start value, and it is tweened back. The scene layout therefore defines the final
        // positions.
        var screenSize = m_viewController.targetScreenSize;
        m_background.fade(0, 1.0f, 1.0f);

        //ghost circle
        Vector2 ghostCircleTargetSize = m_ghostCircle.sizeDelta;
        m_ghostCircle.sizeDelta = Vector2.zero;
        m_ghostCircle.DOSizeDelta(ghostCircleTargetSize, 1f).SetDelay(0.2f).SetEase(Ease.OutBack);

        Vector2 butlerTargetPosition = m_butler.anchoredPosition;
        // The butler starts a full screen height plus its own height below its resting y.
        m_butler.anchoredPosition = new Vector2(butlerTargetPosition.x, -screenSize.y - m_butler.sizeDelta.y);
        m_butler.DOAnchorPos(butlerTargetPosition, 1f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            //Do the loop
            m_butlerIdle = m_butler.DOAnchorPosY(m_butler.anchoredPosition.y + 5, 2).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        });

        Vector2 butlerShadowTargetPosition = m_butlerShadow.anchoredPosition;
        m_butlerShadow.anchoredPosition = new Vector2(butlerShadowTargetPosition.x, -screenSize.y - m_butlerShadow.sizeDelta.y);
        m_butlerShadow.DOAnchorPos(butlerShadowTargetPosition, 1f).SetEase(Ease.OutBack).SetDelay(0.1f).OnComplete(() =>
        {
            //Do the loop
            m_butlerShadowIdle = m_butlerShadow.DOAnchorPosY(m_butlerShadow.anchoredPosition.y + 5, 2).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        });

        Vector2 currentCartTargetPosition = m_currentCart.anchoredPosition;
        // The page enters from the right, starting one screen width plus its own width beyond its
        // resting x.
        m_currentCart.anchoredPosition = new Vector2(screenSize.x + m_currentCart.sizeDelta.x, currentCartTargetPosition.y);
        m_currentCart.DOAnchorPos(currentCartTargetPosition, 1f).SetDelay(0.15f).SetEase(Ease.OutBack);

        //Speechbox
        var speechBoxTargetSize = m_dialogueBox.sizeDelta;
        // The box grows from 28x27 to its laid-out size, starting 1.25 seconds in.
        m_dialogueBox.sizeDelta = new Vector2(28f, 27f);
        m_dialogueBox.DOSizeDelta(speechBoxTargetSize, 0.5f).SetDelay(1.25f).SetEase(Ease.OutBack);

        Vector2 speechBoxPosition = m_dialogueObject.anchoredPosition;
        m_dialogueObject.anchoredPosition = new Vector2(speechBoxPosition.x, speechBoxPosition.y - 6);
        m_dialogueObject.DOAnchorPos(speechBoxPosition, 0.25f).OnStart(() => { m_dialogueObject.gameObject.SetActive(true); }).SetDelay(1f).SetEase(Ease.OutBack);
        // The object is hidden at once. The OnStart callback shows it again when its tween
        // actually begins, after the 1-second delay.
        m_dialogueObject.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does 'transition out' effects.
    /// </summary>
    /// <returns>IEnumerator</returns>
    public IEnumerator transitionOut()
    {
        // Killing tweens on these targets stops unfinished entrance tweens and the idle loops, so
        // they do not fight the exit tweens.
        DOTween.Kill(m_butler);
        DOTween.Kill(m_butlerShadow);
        DOTween.Kill(m_ghostCircle);
        DOTween.Kill(m_background);
        DOTween.Kill(m_currentCart);
        DOTween.Kill(m_dialogueBox);
        DOTween.Kill(m_dialogueObject);

        Vector2 screenSize = m_viewController.targetScreenSize;

        // Marking both messages finished stops update from typing a timed line during the exit.
        m_welcomeMessageFinished = true;
        m_idleMessageFinished = true;
        m_butlerDialogue.SetText(string.Empty, true);

        Vector2 dialogueBoxTargetSize = new Vector2(28f, 27f);
        m_dialogueBox.DOSizeDelta(dialogueBoxTargetSize, 0.5f).SetDelay(0.4f).SetEase(Ease.InBack);
        //Reset dialogue object position in case the player flash through the store
        Vector2 dialogueObjectTargetPosition = new Vector2(m_dialogueObject.anchoredPosition.x, m_dialogueObject.anchoredPosition.y - 6);
        m_dialogueObject.DOAnchorPos(dialogueObjectTargetPosition, 0.5f).OnComplete(() => { m_dialogueObject.gameObject.SetActive(false); }).SetDelay(0.5f).SetEase(Ease.InOutBack);

        Vector2 ghostCircleTargetSize = Vector2.zero;
        m_ghostCircle.DOSizeDelta(ghostCircleTargetSize, 1f).SetDelay(0.2f).SetEase(Ease.InBack);

        Vector2 butlerTargetPosition = new Vector2(m_butler.anchoredPosition.x, -screenSize.y - m_butler.sizeDelta.y);
        m_butler.DOAnchorPos(butlerTargetPosition, 1f).SetEase(Ease.InBack);

        Vector2 butlerShadowTargetPosition = new Vector2(m_butlerShadow.anchoredPosition.x, -screenSize.y - m_butlerShadow.sizeDelta.y);
        m_butlerShadow.DOAnchorPos(butlerShadowTargetPosition, 1f).SetDelay(0.1f).SetEase(Ease.InBack);

        // The page leaves to the left, mirroring its entrance from the right.
        Vector2 cartTargetPosition = new Vector2(-screenSize.x - m_currentCart.sizeDelta.x, m_currentCart.anchoredPosition.y);
        m_currentCart.DOAnchorPos(cartTargetPosition, 1f).SetDelay(0.15f).SetEase(Ease.InBack);

        // The fades start 0.5 seconds in, and the base close runs at about 1 second.
        yield return new WaitForSeconds(0.5f);
        m_fadeCanvas.DOFade(0, 0.5f);
        m_background.fade(1f, 0, 0.5f);

        yield return new WaitForSeconds(0.5f);
        base.close();
    }

    /// <summary>
    /// Only one of the two timers advances per frame: the welcome timer first, then the idle timer.
    /// Each message is typed at most once per open.
    /// </summary>
    public override void update(float p_delta)
    {
        //Welcome message rotation tracking
        if (!m_welcomeMessageFinished)
        {
            m_welcomeMessageTimer -= p_delta;
            if (m_welcomeMessageTimer <= 0)
            {
                m_welcomeMessageFinished = true;
                // The integer Random.Range excludes its upper bound, so the pick is always a valid
                // index.
                m_butlerDialogue.TypeText(welcomeMessages[Random.Range(0, welcomeMessages.Count)], -1f);
            }
        }
        //Idle messahe rotation tracking
        else if (!m_idleMessageFinished)
        {
            m_idleMessageTimer -= p_delta;
            if (m_idleMessageTimer <= 0)
            {
                m_idleMessageFinished = true;
                m_butlerDialogue.TypeText(idleMessages[Random.Range(0, idleMessages.Count)], -1f);
            }
        }

        //Go back
        if (backButtonPressed)
        {
            OnExitButton();
        }
    }

    /// <summary>
    /// Sets the text in the dialogue box.
    /// </summary>
    /// <param name="p_text">The text.</param>
    public void setButlerSpeech(string p_text)
    {
        // Setting both flags stops the timed welcome and idle lines from overwriting this text
        // later.
        m_welcomeMessageFinished = true;
        m_idleMessageFinished = true;
        m_butlerDialogue.TypeText(p_text, -1f);
    }

    public void showOverlay()
    {
        // Blocking is turned on before the fade, so taps are caught immediately.
        m_purchaseOverlay.blocksRaycasts = true;
        m_purchaseOverlay.interactable = true;
        m_purchaseOverlay.DOFade(1f, 0.5f);
    }

    public void hideOverlay()
    {
        // Blocking is lifted only after the fade completes, so input stays blocked while the
        // overlay fades.
        m_purchaseOverlay.DOFade(0f, 0.5f).OnComplete(() =>
        {
            m_purchaseOverlay.blocksRaycasts = false;
            m_purchaseOverlay.interactable = false;
        });
    }

    #region Callbacks
    private void OnExitButton()
    {
        exitButtonAction();
    }

    private void OnRightNav()
    {
        // No bounds check is made here; the limit depends on applyCart hiding the right arrow at
        // the last page.
        m_dataController.playerData.iapStoreScreenData.currentCart++;
        applyCart(true);
    }

    private void OnLeftNav()
    {
        m_dataController.playerData.iapStoreScreenData.currentCart--;
        applyCart(true);
    }

    private void OnPurchaseStarted(string p_productId)
    {
        showOverlay();
    }

    /// <summary>
    /// When the product name matches no case, no line is typed and the dialogue keeps its text, but
    /// the overlay is still hidden.
    /// </summary>
    private void OnPurchaseComplete(IAPProduct p_product)
    {
        //Determine message to show based on product name
        switch (p_product.Name)
        {
            case "Remove Ads":
                setButlerSpeech(purchaseSuccessMessages[0]);
                break;
            case "Soul Doubler":
                setButlerSpeech(purchaseSuccessMessages[1]);
                break;
            case "Teeny Soul Bag":
                setButlerSpeech(purchaseSuccessMessages[2]);
                break;
            case "Small Soul Bag":
                setButlerSpeech(purchaseSuccessMessages[3]);
                break;
            case "Medium Soul Bag":
                setButlerSpeech(purchaseSuccessMessages[4]);
                break;
            case "Large Soul Bag":
                setButlerSpeech(purchaseSuccessMessages[5]);
                break;
        }

        hideOverlay();
    }

    private void OnPurchaweFailure(IAPProduct p_product)
    {
        // Clears the overlay, so the player can try the purchase again.
        setButlerSpeech(purchaseFailureMessages[Random.Range(0, purchaseFailureMessages.Count)]);
        hideOverlay();
    }
    #endregion
}
