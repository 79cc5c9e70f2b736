/*
 * Tests tap the flashlight screen's and IAPScreen's buttons, use InAppPurchasing.markPaid to
 * decide which purchases succeed, and check PlayerData, labels and button states. menu and
 * openStore set up the common start: a later boot with no login popup, then the store screen.
 * Payments marked before a start are restored during boot, so that test builds the
 * ApplicationController itself after Engine.reset.
 */
using System.Reflection;
using EasyMobile;
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Job 11: the store lists the IAP items; unpaid purchases fail and grant nothing, paid ones grant
/// their reward; purchases are restored at start; the launch sale promotion and its loot box.
/// </summary>
public class StoreTests
{
	/// <summary>
	/// Reads a Button field, public or private, from the view's own type; an unknown field name
	/// leaves GetField returning null, so GetValue throws NullReferenceException, and a field of
	/// another type fails the cast.
	/// </summary>
	private static Button button(object p_view, string p_field)
	{
		return (Button)p_view.GetType().GetField(p_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(p_view);
	}

	/// <summary>
	/// The menu on a later start, with today's login bonus already taken so no popup covers it.
	/// </summary>
	private static ApplicationController menu()
	{
		ApplicationController app = TestGame.bootToMenu(1f);
		app.player().loginBonusData.lastRewardClaimTime = System.DateTime.Today.Ticks;
		app.get<DataController>().save();
		// Only the saved claim time carries into this boot, whose 3 s of frames let the menu
		// settle.
		return TestGame.boot(3f);
	}

	private static IAPScreen openStore(ApplicationController p_app)
	{
		// Asserting STORE before returning makes a failed open show up here, not as a null store
		// in the caller.
		button(Object.FindObjectOfType<FlashlightScreen>(), "m_storeButton").onClick.Invoke();
		Engine.run(1.5f);
		Assert.Equal(StateDefinition.STORE, p_app.state());
		return p_app.get<ViewController>().getView<IAPScreen>(ViewDefinition.IAP_SCREEN);
	}

	[Fact]
	public void aStoreLeftInItsFirstSecondLeavesOneWayBackToTheTitle()
	{
		ApplicationController app = menu();
		ViewController views = app.get<ViewController>();
		views.close(ViewDefinition.GENERIC_POPUP_CHOICE);
		button(Object.FindObjectOfType<FlashlightScreen>(), "m_storeButton").onClick.Invoke();
		// The store is left only 0.5 s after it was opened, yet 3 s later the flashlight screen
		// must be back.
		Engine.run(0.5f);
		views.getView<IAPScreen>(ViewDefinition.IAP_SCREEN).m_exitButton.onClick.Invoke();
		Engine.run(3f);
		Assert.Equal(StateDefinition.FLASHLIGHT_SELECT, app.state());

		// Back scrolls to the title once, so when Start leaves it again its blinking prompt stays out.
		Input.press(KeyCode.Escape);
		Engine.run(3f);
		MainMenuScreen title = Object.FindObjectOfType<MainMenuScreen>();
		button(title, "m_startButton").onClick.Invoke();
		Engine.run(1f);
		Image prompt = MenuScene.part<Image>(title, "m_tapToStart");
		// For 60 frames in a row, the tap prompt's alpha must stay at exactly 0 after each single
		// step.
		for (int i = 0; i < 60; i++)
		{
			Engine.step();
			Assert.Equal(0f, prompt.color.a);
		}
	}

	[Fact]
	public void storeListsItemsUnpaidPurchaseFailsAndPaidOnesGrantTheirReward()
	{
		ApplicationController app = menu();
		PlayerData player = app.player();
		IAPScreen store = openStore(app);

		Assert.Equal("$2.99", store.m_removeAdsItem.m_price.text);
		Assert.Equal("REMOVE ADS", store.m_removeAdsItem.m_descriptionLabel.text);
		Assert.Equal("$7.99", store.m_largeSoulBagItem.m_price.text);
		// N0 formats with the current culture's group separator, so the label check follows the
		// culture the tests run in.
		Assert.Equal(25000.ToString("N0"), store.m_largeSoulBagItem.m_descriptionLabel.text);
		Assert.True(store.m_soulsDoublerItem.m_purchaseButton.interactable);

		// Not paid: the butler reports the failure, the overlay lifts and nothing is granted.
		int souls = player.souls;
		store.m_tinySoulBagItem.m_purchaseButton.onClick.Invoke();
		// The overlay blocks input at once, before any frame runs, and only lifts once the failed
		// purchase has been reported.
		Assert.True(store.m_purchaseOverlay.blocksRaycasts);
		Engine.run(4f);
		Assert.Contains("PLEASE TRY YOUR PURCHASE AGAIN", store.m_butlerDialogue.m_label.text);
		Assert.False(store.m_purchaseOverlay.blocksRaycasts);
		Assert.Equal(souls, player.souls);

		InAppPurchasing.markPaid("Teeny Soul Bag");
		store.m_tinySoulBagItem.m_purchaseButton.onClick.Invoke();
		// A paid purchase grants 3000 souls inside the click itself, with no frames run.
		Assert.Equal(souls + 3000, player.souls);

		InAppPurchasing.markPaid("Soul Doubler");
		store.m_soulsDoublerItem.m_purchaseButton.onClick.Invoke();
		Assert.True(player.soulDoublerObtained);
		// The doubler sets its own flag only; ads stay on.
		Assert.False(player.adsRemoved);

		InAppPurchasing.markPaid("Remove Ads");
		store.m_removeAdsItem.m_purchaseButton.onClick.Invoke();
		// 4 s of frames are needed for the butler's line to appear.
		Engine.run(4f);
		Assert.True(player.adsRemoved);
		Assert.Contains("ADS HAVE BEEN REMOVED", store.m_butlerDialogue.m_label.text);

		// Owned items are sold out, and stay so when the store opens again.
		Assert.False(store.m_removeAdsItem.m_purchaseButton.interactable);
		Assert.True(store.m_removeAdsItem.m_soldOutView.activeSelf);
		store.m_exitButton.onClick.Invoke();
		Engine.run(2f);
		Assert.Equal(StateDefinition.FLASHLIGHT_SELECT, app.state());
		store = openStore(app);
		// After reopening, the doubler stays sold out while the consumable soul bag can be bought
		// again.
		Assert.False(store.m_soulsDoublerItem.m_purchaseButton.interactable);
		Assert.True(store.m_tinySoulBagItem.m_purchaseButton.interactable);
		// A fresh boot reads the same total, which proves the grant was saved.
		Assert.Equal(souls + 3000, TestGame.boot().player().souls);
	}

	[Fact]
	public void purchasesMarkedPaidBeforeStartAreRestoredWithTheirRewards()
	{
		// Only the save matters here: a menu-ready save with the tutorials finished.
		TestGame.bootToMenu(0f);
		// A start of its own: TestGame.boot would forget the payments marked.
		Engine.reset();
		InAppPurchasing.markPaid("Soul Doubler");
		InAppPurchasing.markPaid("Launch Sale - Ads Free Pack");
		InAppPurchasing.markPaid("Teeny Soul Bag");
		// Same steps as TestGame.boot, one step and then 4 s of frames, but with the payments
		// already marked.
		ApplicationController app = new GameObject("ApplicationController").AddComponent<ApplicationController>();
		Engine.step();
		Engine.run(4f);

		Assert.Equal(StateDefinition.FLASHLIGHT_SELECT, app.state());
		PlayerData player = app.player();
		Assert.True(player.soulDoublerObtained);
		Assert.True(player.adsRemoved);
		// Restoring the launch pack grants more than ad removal: the pup charm is bought and
		// unhidden, and Gorger's Lamp is bought and unlocked.
		CharmState pup = player.charmData.getCharmState(GDEItemKeys.Charm_pupCharm);
		Assert.True(pup.purchased && !pup.hidden);
		FlashlightState lamp = player.getFlashlightState(GDEItemKeys.Flashlight_GorgersLamp);
		Assert.True(lamp.purchased && !lamp.locked);
		// A consumable is not restored.
		Assert.Equal(0, player.souls);
	}

	[Fact]
	public void launchSaleUnpaidShowsTheFailurePopupAndPaidGivesThePackThroughTheLootBox()
	{
		ApplicationController app = menu();
		PlayerData player = app.player();
		ViewController views = app.get<ViewController>();
		FlashlightScreen screen = Object.FindObjectOfType<FlashlightScreen>();

		screen.m_promoButton.onClick.Invoke();
		Engine.run(1f);
		SalePromotion sale = views.getView<SalePromotion>(ViewDefinition.SALE_PROMOTION);
		// The promotion shows the ad removal's full price next to the sale price.
		Assert.Equal("$5.99", sale.m_adsRemovalOriginalPrice.text);
		Assert.Equal("$2.99", sale.m_launchSaleItem.m_price.text);

		sale.m_launchSaleItem.m_purchaseButton.onClick.Invoke();
		// Unpaid: an UH-OH popup appears, the button stays usable, and neither ads nor the sale
		// are marked.
		Engine.run(1f);
		GenericPopupChoice popup = views.getView<GenericPopupChoice>(ViewDefinition.GENERIC_POPUP_CHOICE);
		Assert.Equal("UH-OH", popup.m_title.text);
		Assert.True(sale.m_launchSaleItem.m_purchaseButton.interactable);
		Assert.False(player.adsRemoved || player.launchSaleData.purchased);
		popup.m_closeButton.onClick.Invoke();
		Engine.run(1.5f);

		InAppPurchasing.markPaid("Launch Sale - Ads Free Pack");
		sale.m_launchSaleItem.m_purchaseButton.onClick.Invoke();
		Engine.run(1f);
		Assert.True(player.adsRemoved && player.launchSaleData.purchased);
		// Paid: both flags are set at once and the loot box screen opens with the IAP reward popup
		// showing Remove Ads first.
		LootBoxRewardScreen rewards = views.getView<LootBoxRewardScreen>(ViewDefinition.LOOT_BOX_REWARDS_SCREEN);
		Assert.True(rewards.m_iapRewardPopup.gameObject.activeSelf);
		Assert.Equal("Remove Ads", rewards.m_iapRewardPopup.m_nameLabel.text);
		// The promotion can't be closed while its rewards show.
		sale.m_closeButton.onClick.Invoke();
		Assert.NotNull(views.getView<SalePromotion>(ViewDefinition.SALE_PROMOTION));

		// Three presses of the rewards screen's close button, a second apart, take it through the
		// pack's rewards until both screens are gone.
		for (int i = 0; i < 3; i++)
		{
			rewards.m_closeButton.onClick.Invoke();
			Engine.run(1f);
		}
		Assert.True(player.charmData.getCharmState(GDEItemKeys.Charm_pupCharm).purchased);
		Assert.True(player.getFlashlightState(GDEItemKeys.Flashlight_GorgersLamp).purchased);
		Assert.Null(views.getView<LootBoxRewardScreen>(ViewDefinition.LOOT_BOX_REWARDS_SCREEN));
		Assert.Null(views.getView<SalePromotion>(ViewDefinition.SALE_PROMOTION));
		// Bought: the sticker stays away.
		Assert.False(screen.m_promoButton.interactable);
	}
}
