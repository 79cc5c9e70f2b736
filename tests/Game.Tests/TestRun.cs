using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameDataEditor;
using UnityEngine;

/// <summary>
/// Plays a run on the prefabs that ship with the game (src/Resources/Prefabs): play() starts a run from
/// the flashlight screen as the player does. Hits are touches: a helper places the two objects so that
/// their boxes meet, and the engine's touch reaches the game's own handlers; the other helpers
/// (killGhost, defeatBoss, leaveRoom, takeTreasure) play a room the way a player does.
/// </summary>
public static class TestRun
{
	/// <summary>
	/// The menu of a later start, opened on flashlight page p_page, with p_charms bought and equipped on
	/// Molli's flashlight, and the charm points to carry them.
	/// </summary>
	public static ApplicationController menu(int p_page, params string[] p_charms)
	{
		ApplicationController app = TestGame.bootToMenu(0f);
		PlayerData data = app.player();
		data.flashlightScreenData.currentPage = p_page;
		data.charmData.cp = 10;
		foreach (string charm in p_charms)
		{
			data.charmData.getCharmState(charm).purchased = true;
			data.getFlashlightState(GDEItemKeys.Flashlight_MollisFlashlight).charms.Add(charm);
		}
		app.get<DataController>().save();
		return TestGame.boot(5f);
	}

	/// <summary>
	/// The active flashlights of the game data, in the flashlight screen's page order.
	/// </summary>
	public static List<GDEFlashlightData> flashlights()
	{
		GDEDataManager.Init("gde_data");
		return GDEDataManager.GetAllItems<GDEFlashlightData>().Where(x => x.active).ToList();
	}

	/// <summary>
	/// Taps play on the open flashlight screen and runs p_seconds of frames (enough to pass GAME_START
	/// and GAME_ENTER_ROOM into GAME_UPDATE).
	/// </summary>
	public static void play(ApplicationController p_app, float p_seconds = 6f)
	{
		Object.FindObjectOfType<FlashlightScreen>().m_playButton.onClick.Invoke();
		Engine.run(p_seconds);
	}

	/// <summary>
	/// The current room as a NormalRoom (null in a treasure room).
	/// </summary>
	public static NormalRoom room(this ApplicationController p_app)
	{
		return p_app.get<GameController>().currentRoom as NormalRoom;
	}

	/// <summary>
	/// Spawns an enemy of the bestiary key p_name through the current room (outside the waves: its death
	/// counts as a kill but not towards the boss).
	/// </summary>
	public static EnemyEntity spawn(this ApplicationController p_app, string p_name = "ghost")
	{
		return p_app.get<GameController>().currentRoom.spawnEntity<EnemyEntity>(p_name, true);
	}

	/// <summary>
	/// The player's current flashlight.
	/// </summary>
	public static FlashlightEntity flashlight(this ApplicationController p_app)
	{
		return (FlashlightEntity)typeof(Player).GetField("m_flashlight", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(p_app.get<GameController>().player);
	}

	/// <summary>
	/// The player's flashlight hits p_target once: p_target stands in the beam ahead of the hero while the
	/// player swipes ahead (a blade slashes on a swipe), then steps out of it, so that the next hit is a
	/// new touch.
	/// </summary>
	public static void hit(this ApplicationController p_app, Entity p_target)
	{
		Player player = p_app.get<GameController>().player;
		p_target.position = player.position + new Vector2(player.facingDirection, 0.5f);
		Input.press(player.facingDirection > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow);
		Engine.run(0.05f);
		p_target.position = player.position + Vector2.up * 5f;
		Engine.step();
	}

	/// <summary>
	/// p_enemy touches the player, behind the beam; returns once the touch has landed.
	/// </summary>
	public static void touch(EnemyEntity p_enemy, Player p_player)
	{
		p_enemy.position = p_player.position + Vector2.up * 0.4f;
		Engine.step();
	}

	/// <summary>
	/// Runs frames (at most 10 s) until the current wave's spawners have brought in a live enemy, kills it
	/// with the flashlight and runs one frame so its spawner reports the kill to the room. Returns it.
	/// </summary>
	public static EnemyEntity killGhost(this ApplicationController p_app)
	{
		EnemyEntity enemy = null;
		for (int i = 0; i < 600 && enemy == null; i++)
		{
			enemy = (EnemyEntity)p_app.room().getSpawnedEntities().Find(x => x is EnemyEntity && x.m_active);
			if (enemy == null)
			{
				Engine.step();
			}
		}
		for (int i = 0; i < 10 && enemy.m_active; i++)
		{
			p_app.hit(enemy);
		}
		Engine.step();
		return enemy;
	}

	/// <summary>
	/// Kills ghosts until the boss comes, waits out its intro, hits it until it dies and waits for its
	/// death sequence (the key drops and play goes on; the Phantom King's room opens its own door and the
	/// player leaves at once). Returns the boss.
	/// </summary>
	public static BossEntity defeatBoss(this ApplicationController p_app)
	{
		NormalRoom room = p_app.room();
		while (!room.isBossSpawned)
		{
			p_app.killGhost();
		}
		BossEntity boss = room.boss;
		runUntil(() => boss.finishedIntro);
		for (int i = 0; i < 10 && boss.m_active; i++)
		{
			p_app.hit(boss);
		}
		runUntil(() => p_app.state() != StateDefinition.GAME_BOSS_DEATH);
		return boss;
	}

	/// <summary>
	/// The player picks up the dropped key (if any) and stands at the door: the key goes into the keyhole,
	/// the door opens and the player leaves; runs until the next state after GAME_EXIT_ROOM (the next room's
	/// GAME_UPDATE, or GAME_COMPLETE).
	/// </summary>
	public static void leaveRoom(this ApplicationController p_app)
	{
		GameController game = p_app.get<GameController>();
		Key key = Object.FindObjectOfType<Key>();
		if (key)
		{
			key.position = game.player.position;
			Engine.step();
			game.player.position = game.currentDoor.position;
			runUntil(() => p_app.state() == StateDefinition.GAME_EXIT_ROOM);
		}
		runUntil(() => p_app.state() != StateDefinition.GAME_EXIT_ROOM && p_app.state() != StateDefinition.GAME_ENTER_ROOM);
	}

	/// <summary>
	/// In a treasure room: the player walks up to pedestal p_index and takes its treasure with the HUD's
	/// take button; runs until the next room's GAME_UPDATE (or GAME_COMPLETE). Returns the treasure key.
	/// </summary>
	public static string takeTreasure(this ApplicationController p_app, int p_index = 0)
	{
		TreasurePedastal pedastal = ((TreasureRoom)p_app.get<GameController>().currentRoom).m_pedastals[p_index];
		string treasure = pedastal.treasure.treasure.Key;
		GameController game = p_app.get<GameController>();
		game.player.position = pedastal.position;
		runUntil(() => game.currentPedastal == pedastal);
		p_app.get<ViewController>().getView<GameHud>(ViewDefinition.GAME_HUD).treasureDescriptionView.m_takeButton.onClick.Invoke();
		runUntil(() => p_app.state() == StateDefinition.GAME_EXIT_ROOM);
		runUntil(() => p_app.state() != StateDefinition.GAME_EXIT_ROOM && p_app.state() != StateDefinition.GAME_ENTER_ROOM);
		return treasure;
	}

	/// <summary>
	/// Runs frames until p_done holds, at most p_seconds (then the caller's checks fail).
	/// </summary>
	public static void runUntil(System.Func<bool> p_done, float p_seconds = 30f)
	{
		for (int i = 0; i < p_seconds * 60f && !p_done(); i++)
		{
			Engine.step();
		}
	}
}
