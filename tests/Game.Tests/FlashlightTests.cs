/*
 * Drives the menu's flashlight screen through its buttons and checks prices, locks, saving and
 * reward cards. Most tests boot to the menu, change the live PlayerData directly, and then press
 * buttons or call refresh so the screen redraws from that data. They advance the engine wherever a
 * state change or a popup has to finish first. Rebooting with TestGame.boot reads the save back,
 * so asserting on the rebooted data shows which changes were written and which stayed only in
 * memory. Two tests work on FlashlightState alone after a fresh save, with no screen.
 */
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Job 3: flashlight pages, buying, upgrading (price by rarity and level), unlocking by player
/// level, the currency conversion popup and the reward cards.
/// </summary>
public class FlashlightTests
{
	/// <summary>
	/// Shared with the heart tests; it needs a MainMenuScreen in the scene, otherwise the member
	/// access throws.
	/// </summary>
	public static FlashlightScreen screen()
	{
		return Object.FindObjectOfType<MainMenuScreen>().flashlightScreen;
	}

	[Fact]
	public void nextPageIsLockedUntilThePlayerLevelThenBoughtWithSoulsOrSendsToTheStore()
	{
		ApplicationController app = TestGame.bootToMenu();
		FlashlightScreen screen = FlashlightTests.screen();
		PlayerData player = app.player();
		player.souls = 2500;

		// Moving to the next page also makes that light the player's current one, as the next two
		// asserts check.
		MenuScene.part<Button>(screen, "m_nextButton").onClick.Invoke();
		Engine.step();
		Assert.Equal(GDEItemKeys.Flashlight_GorgersLamp, screen.currentFlashlight.getFlashlightKey());
		Assert.Equal(GDEItemKeys.Flashlight_GorgersLamp, player.currentFlashlight);
		Assert.True(screen.m_lockedContainer.activeSelf);
		Assert.Equal("REACH <color=white>LEVEL 3</color> TO UNLOCK", screen.m_lockedFlashlightConditionLabel.text);
		Assert.False(screen.m_flashlightPurchaseButton.gameObject.activeSelf);

		// Reaching level 3 unlocks the light only once refresh redraws the screen from the changed
		// data.
		player.levelData.level = 3;
		screen.refresh();
		Assert.False(screen.m_lockedContainer.activeSelf);
		Assert.True(screen.m_flashlightPurchaseButton.gameObject.activeSelf);
		Assert.Equal("2,000", screen.m_flashlightCost.text);

		// The price of 2,000 is paid from 2,500 souls, which leaves the 500 that the next assert
		// expects.
		screen.m_flashlightPurchaseButton.onClick.Invoke();
		Assert.Equal(500, player.souls);
		Assert.False(screen.m_flashlightPurchaseButton.gameObject.activeSelf);
		Assert.True(screen.m_playButton.gameObject.activeSelf);

		// The next light costs 4,000: with 500 souls nothing is bought and the store opens.
		player.levelData.level = 5;
		MenuScene.part<Button>(screen, "m_nextButton").onClick.Invoke();
		Engine.step();
		screen.m_flashlightPurchaseButton.onClick.Invoke();
		// The store opens through a state change that needs time to run, so the engine is advanced
		// before the state is read.
		Engine.run(1.5f);
		Assert.Equal(StateDefinition.STORE, app.state());
		Assert.Equal(500, player.souls);
		Assert.False(player.getFlashlightState(GDEItemKeys.Flashlight_FireflyLantern).purchased);

		// A fresh boot reads the saved data, which shows that the purchase and the lower soul
		// count were written.
		PlayerData saved = TestGame.boot().player();
		Assert.True(saved.getFlashlightState(GDEItemKeys.Flashlight_GorgersLamp).purchased);
		Assert.Equal(500, saved.souls);
	}

	[Fact]
	public void upgradePaysEctoplasmAndTooLittleOpensTheConversionFromSouls()
	{
		ApplicationController app = TestGame.bootToMenu();
		FlashlightScreen screen = FlashlightTests.screen();
		PlayerData player = app.player();
		player.ectoplasm = 300;
		player.souls = 5000;

		// Opening the upgrade panel shows the price for the next level; at level 1 that is 500
		// ectoplasm.
		screen.m_flashlightUpgradeActivateButton.onClick.Invoke();
		Assert.Equal("LEVEL 2 UPGRADE", screen.m_flashlightUpgradeHeader.text);
		Assert.Equal("500", screen.m_upgradePrice.text);

		// 200 ectoplasm short: the popup offers them for 5 souls each.
		screen.m_flashlightUpgradeConfirmButton.onClick.Invoke();
		ViewController views = app.get<ViewController>();
		CurrencyConversionPopup popup = views.getView<CurrencyConversionPopup>(ViewDefinition.CURRENCY_CONVERSION_POPUP);
		Assert.NotNull(popup);
		Assert.Equal("+200", popup.m_ectoplasmLabel.text);
		Assert.Equal("1,000", popup.m_soulCostLabel.text);
		// Nothing is upgraded while the popup is open: the level stays 1 until the ectoplasm is
		// there.
		Assert.Equal(1, player.getFlashlightState(GDEItemKeys.Flashlight_MollisFlashlight).level);

		// Converting 200 ectoplasm costs 1,000 souls, so 5,000 becomes 4,000 and 300 ectoplasm
		// becomes 500, exactly the upgrade price.
		popup.m_convertButton.onClick.Invoke();
		Assert.Equal(4000, player.souls);
		Assert.Equal(500, player.ectoplasm);
		Assert.Null(views.getView<CurrencyConversionPopup>(ViewDefinition.CURRENCY_CONVERSION_POPUP));

		// The second confirm pays all 500 ectoplasm, leaving 0.
		screen.m_flashlightUpgradeConfirmButton.onClick.Invoke();
		Assert.Equal(0, player.ectoplasm);
		Assert.Equal(2, player.getFlashlightState(GDEItemKeys.Flashlight_MollisFlashlight).level);

		screen.m_flashlightUpgradeActivateButton.onClick.Invoke();
		// At level 2 the price is 2 × 500.
		Assert.Equal("1,000", screen.m_upgradePrice.text);

		// Level 4 is the last one of the data: no upgrade is offered any more.
		player.getFlashlightState(GDEItemKeys.Flashlight_MollisFlashlight).level = 4;
		screen.refresh();
		Assert.False(screen.m_flashlightUpgradeActivateButton.gameObject.activeSelf);
		Assert.True(screen.m_maxedOutContainer.activeSelf);

		// The level was set to 4 in memory only, so the saved level is still the 2 bought above.
		Assert.Equal(2, TestGame.boot().player().getFlashlightState(GDEItemKeys.Flashlight_MollisFlashlight).level);
	}

	[Fact]
	public void upgradePriceIsTheRarityRateTimesTheLevel()
	{
		TestGame.freshSave();
		PlayerData player = TestGame.boot().player();
		FlashlightState common = player.getFlashlightState(GDEItemKeys.Flashlight_MollisFlashlight);
		FlashlightState rare = player.getFlashlightState(GDEItemKeys.Flashlight_FireflyLantern);
		FlashlightState epic = player.getFlashlightState("AtomicFenixMX");

		// The rates come from the asserts: common 500, rare 750 and epic 1000 per level, so at
		// level 3 the prices are 1500, 2250 and 3000.
		Assert.Equal(500, common.getUpgradePrice());
		common.level = 3;
		rare.level = 3;
		epic.level = 3;
		Assert.Equal(1500, common.getUpgradePrice());
		Assert.Equal(2250, rare.getUpgradePrice());
		Assert.Equal(3000, epic.getUpgradePrice());
	}

	[Fact]
	public void lightUnlocksAtTheLevelWhoseRowRewardsItAndOnlyThen()
	{
		TestGame.freshSave();
		PlayerData player = TestGame.boot().player();
		FlashlightState firefly = player.getFlashlightState(GDEItemKeys.Flashlight_FireflyLantern);
		FlashlightState orbit = player.getFlashlightState("OrbitLamp");

		// initialize recomputes the lock from the player's level, so it is called again after each
		// level change.
		player.levelData.level = 4;
		firefly.initialize();
		Assert.True(firefly.locked);

		player.levelData.level = 5;
		firefly.initialize();
		Assert.False(firefly.locked);

		// No level row rewards the Orbit Lamp, and an unlocked light does not lock again.
		player.levelData.level = 25;
		orbit.initialize();
		Assert.True(orbit.locked);
		// Dropping back to level 1 leaves the Firefly Lantern unlocked.
		player.levelData.level = 1;
		firefly.initialize();
		Assert.False(firefly.locked);
	}

	[Fact]
	public void launchSalePackRewardCardsShowAndGiveTheCharmAndTheLight()
	{
		// Setting the last claim to today keeps the login bonus popup from opening over the sale
		// pack flow.
		ApplicationController app = MenuScene.boot(p => p.loginBonusData.lastRewardClaimTime = System.DateTime.Today.Ticks);
		PlayerData player = app.player();
		LootBoxRewardScreen rewards = MenuScene.buySalePackToItsCharmCard(app);

		Assert.True(rewards.m_charmRewardPopup.gameObject.activeSelf);
		Assert.Equal("NEW CHARM OBTAINED!", rewards.m_charmRewardPopup.m_title.text);
		Assert.Equal(GDEItemKeys.Charm_pupCharm, rewards.m_charmRewardPopup.m_charmView.charmData.Key);
		Assert.True(player.charmData.getCharmState(GDEItemKeys.Charm_pupCharm).purchased);

		// Closing the charm card leads, once the engine has run, to the flashlight card.
		rewards.m_closeButton.onClick.Invoke();
		Engine.run(1f);
		FlashlightRewardPopup card = rewards.m_flashlightRewardPopup;
		Assert.True(card.gameObject.activeSelf);
		Assert.False(rewards.m_charmRewardPopup.gameObject.activeSelf);
		Assert.Equal("NEW FLASHLIGHT RECIEVED!", card.m_title.text);
		Assert.Equal("GORGER'S LAMP", card.m_flashlightName.text);
		Assert.Equal("Level 1 Gorger's Lamp: 1 charm slot.", card.m_flashlightDescription.text);
		// The light's purchase and unlock are read from a rebooted save, so both were written.
		FlashlightState lamp = TestGame.boot().player().getFlashlightState(GDEItemKeys.Flashlight_GorgersLamp);
		Assert.True(lamp.purchased);
		Assert.False(lamp.locked);
	}
}
