/*
 * Each test starts the game through TestGame, advances it with Engine frame runs, then checks the
 * StateController's current state, which View objects exist and PlayerData fields. Changes made
 * between starts reach the next boot by being written with DataController.save first, since every
 * boot resets the engine and reads the saved data.
 */
using System.Linq;
using GameDataEditor;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 1: the splash shows while the data and the save load; a first start plays the intro and
/// begins the tutorial run in the haunted room; later starts open the menu on the flashlight screen.
/// </summary>
public class StartTests
{
	/// <summary>
	/// A view counts as open when a View component's game object has that name, which is why the
	/// ViewDefinition constants are compared against object names.
	/// </summary>
	private static string[] openViews()
	{
		return Object.FindObjectsOfType<View>().Select(v => v.gameObject.name).ToArray();
	}

	[Fact]
	public void firstStartPlaysTheIntroThenTheTutorialRunInTheHauntedRoom()
	{
		TestGame.freshSave();
		ApplicationController app = TestGame.boot();

		// Right after boot, before any frames run, the app is still in LOADING with the splash up,
		// yet the data is already loaded.
		Assert.Equal(StateDefinition.LOADING, app.state());
		Assert.Contains(ViewDefinition.SPLASH, openViews());
		Assert.True(app.get<DataController>().m_dataLoaded);

		// Running 0.1 s past SPLASH_TIME is enough to leave loading for the intro and drop the
		// splash.
		Engine.run(SplashScreen.SPLASH_TIME + 0.1f);
		Assert.Equal(StateDefinition.INTRO_CUTSCENE, app.state());
		Assert.DoesNotContain(ViewDefinition.SPLASH, openViews());

		IntroCutscene intro = app.get<ViewController>().getView<IntroCutscene>(ViewDefinition.INTRO_CUTSCENE);
		intro.m_skipButton.onClick.Invoke();
		Engine.run(0.1f);

		// The run goes on to its first room, whose layout is scene data that this start does not have.
		Assert.Equal(StateDefinition.GAME_ENTER_ROOM, app.state());
		GameController game = app.get<GameController>();
		Assert.Equal(GDEItemKeys.Room_HauntedRoom, game.gameState.currentRoom);
		Assert.Equal(GameState.GameMode.NORMAL, game.gameState.gameMode);
		// A first run uses the haunted room in NORMAL mode with the MollisFlashlight key recorded
		// as the last flashlight.
		Assert.Equal(GDEItemKeys.Flashlight_MollisFlashlight, app.player().lastFlashlight);
	}

	[Fact]
	public void laterStartOpensTheMenuWithTheLoginBonusOncePerDay()
	{
		ApplicationController app = TestGame.bootToMenu();

		Assert.Equal(StateDefinition.FLASHLIGHT_SELECT, app.state());
		Assert.Contains(ViewDefinition.MAIN_MENU, openViews());
		Assert.Contains(ViewDefinition.MAIN_MENU_HUD, openViews());
		Assert.Contains(ViewDefinition.LOGIN_BONUS_POPUP, openViews());

		// Today's midnight ticks mark the bonus as claimed today; once saved, the second boot must
		// not show the popup.
		app.player().loginBonusData.lastRewardClaimTime = System.DateTime.Today.Ticks;
		app.get<DataController>().save();
		app = TestGame.boot(5f);

		Assert.Equal(StateDefinition.FLASHLIGHT_SELECT, app.state());
		Assert.DoesNotContain(ViewDefinition.LOGIN_BONUS_POPUP, openViews());
	}

	[Fact]
	public void launchSaleShowsOnEveryFourthMenuOpenOnceFourRunsAreDone()
	{
		ApplicationController app = TestGame.bootToMenu(1f);
		PlayerData data = app.player();
		data.loginBonusData.lastRewardClaimTime = System.DateTime.Today.Ticks;
		data.totalRunsCompleted = 4;
		data.launchSaleData.timeLeft = System.DateTime.Now.AddDays(1).Ticks;
		data.launchSaleData.disableCount = 1;
		app.get<DataController>().save();

		// Worked case: disableCount 1 hides the promotion and drops to 0; the next boot at 0 shows
		// it and resets the count to 3, so it skips three opens and shows on the fourth.
		app = TestGame.boot(3f);
		Assert.DoesNotContain(ViewDefinition.SALE_PROMOTION, openViews());
		Assert.Equal(0, app.player().launchSaleData.disableCount);

		// The count of 0 must be saved, or the next boot would read the old value of 1.
		app.get<DataController>().save();
		app = TestGame.boot(3f);
		Assert.Contains(ViewDefinition.SALE_PROMOTION, openViews());
		Assert.Equal(3, app.player().launchSaleData.disableCount);
	}

	[Fact]
	public void menuPopupsOpenAgainAfterTheyWereClosed()
	{
		ApplicationController app = TestGame.bootToMenu();
		ViewController views = app.get<ViewController>();
		// Both popups are closed first, so the choice popup read in the loop below is the one that
		// Escape opens.
		views.close(ViewDefinition.LOGIN_BONUS_POPUP);
		views.close(ViewDefinition.GENERIC_POPUP_CHOICE);
		Engine.run(1.5f);
		// Back leaves the flashlight screen for the title, where back asks to quit.
		Input.press(KeyCode.Escape);
		Engine.run(3f);

		// The quit prompt is opened and closed twice, so a closed prompt must open again.
		for (int i = 0; i < 2; i++)
		{
			Input.press(KeyCode.Escape);
			Engine.step();
			GenericPopupChoice prompt = views.getView<GenericPopupChoice>(ViewDefinition.GENERIC_POPUP_CHOICE);
			Assert.Equal("QUIT GAME?", prompt.m_title.text);
			prompt.m_closeButton.onClick.Invoke();
			Engine.run(1.5f);
		}

		// The sale promotion is opened directly, twice; each time its purchase button must be
		// usable and the view must be gone after closing.
		for (int i = 0; i < 2; i++)
		{
			SalePromotion sale = views.open<SalePromotion>(ViewDefinition.SALE_PROMOTION);
			Engine.run(1.5f);
			Assert.True(sale.m_launchSaleItem.m_purchaseButton.interactable);
			sale.m_closeButton.onClick.Invoke();
			Engine.run(1.5f);
			Assert.Null(views.getView<SalePromotion>(ViewDefinition.SALE_PROMOTION));
		}
	}
}
