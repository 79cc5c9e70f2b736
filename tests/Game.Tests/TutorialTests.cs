using System;
using System.IO;
using System.Linq;
using GameDataEditor;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 18: the first run's gameplay tutorial with its ghosts, Bunber and dialogue.
/// </summary>
public class TutorialTests
{
	[Fact]
	public void firstRunTeachesWithBunberThenGoesOnAsANormalRun()
	{
		TestGame.freshSave();
		ApplicationController app = TestGame.boot();
		Engine.run(SplashScreen.SPLASH_TIME + 0.1f);
		app.get<ViewController>().getView<IntroCutscene>(ViewDefinition.INTRO_CUTSCENE).m_skipButton.onClick.Invoke();
		Engine.run(1f);

		// Entering the room: three ghosts stand around the scared player, Bunber waits, the HUD is hidden.
		GameController game = app.get<GameController>();
		GameHud hud = app.get<ViewController>().getView<GameHud>(ViewDefinition.GAME_HUD);
		Assert.Equal(StateDefinition.GAME_ENTER_ROOM, app.state());
		Ghost[] ghosts = app.room().getSpawnedEntities().OfType<Ghost>().ToArray();
		Assert.Equal(3, ghosts.Length);
		Assert.All(ghosts, x => Assert.True(x.m_stayInPlace));
		Assert.Single(app.room().getSpawnedEntities().OfType<Bunber>());
		Assert.Equal("boss-scared", game.player.animator.currentAnimationName);
		Assert.Equal(0f, hud.alpha);
		Assert.False(hud.interactable);
		Assert.Equal(6, game.player.health.maxHealth);

		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try
		{
			TestRun.runUntil(() => app.state() != StateDefinition.GAME_ENTER_ROOM);
			Assert.Equal(StateDefinition.TUTORIAL_GAMEPLAY, app.state());
			Assert.All(ghosts, x => Assert.False(x.m_active));
			Assert.Contains("Bunber: Ghosts!", log.ToString());

			// The tutorial wave's ghosts fall to the flashlight; no boss comes during the tutorial.
			for (int i = 0; i < TutorialGameplayState.TUTORIAL_KILLS - 1; i++)
			{
				app.killGhost();
				Assert.Equal(StateDefinition.TUTORIAL_GAMEPLAY, app.state());
			}
			Assert.Contains("Bunber: Keep the light", log.ToString());
			Assert.False(app.room().isBossSpawned);
			Assert.False(app.player().tutorialData.tutorialGameplayFinished);

			app.killGhost();
			TestRun.runUntil(() => app.state() != StateDefinition.TUTORIAL_GAMEPLAY, 1f);
			Assert.Contains("Bunber: Well done!", log.ToString());
		}
		finally
		{
			Console.SetOut(console);
		}

		Assert.Equal(StateDefinition.GAME_UPDATE, app.state());
		Assert.Equal(1f, hud.alpha);
		Assert.True(hud.interactable);
		Assert.True(app.player().tutorialData.tutorialGameplayFinished);
		Assert.Equal(TutorialGameplayState.TUTORIAL_KILLS, game.gameState.totalGhostsDefeated);

		// The run goes on: the next kill is past the room's count, so its boss comes.
		app.killGhost();
		Assert.True(app.room().isBossSpawned);
		Assert.Equal(StateDefinition.GAME_BOSS_INCOMING, app.state());

		// Saved: the next start opens the menu.
		Assert.True(TestGame.boot(5f).player().tutorialData.tutorialGameplayFinished);
	}
}
