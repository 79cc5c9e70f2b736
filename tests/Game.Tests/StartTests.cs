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
	private static string[] openViews()
	{
		return Object.FindObjectsOfType<View>().Select(v => v.gameObject.name).ToArray();
	}

	[Fact]
	public void firstStartPlaysTheIntroThenTheTutorialRunInTheHauntedRoom()
	{
		TestGame.freshSave();
		ApplicationController app = TestGame.boot();

		Assert.Equal(StateDefinition.LOADING, app.state());
		Assert.Contains(ViewDefinition.SPLASH, openViews());
		Assert.True(app.get<DataController>().m_dataLoaded);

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

		app = TestGame.boot(3f);
		Assert.DoesNotContain(ViewDefinition.SALE_PROMOTION, openViews());
		Assert.Equal(0, app.player().launchSaleData.disableCount);

		app.get<DataController>().save();
		app = TestGame.boot(3f);
		Assert.Contains(ViewDefinition.SALE_PROMOTION, openViews());
		Assert.Equal(3, app.player().launchSaleData.disableCount);
	}
}
