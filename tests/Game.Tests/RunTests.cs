/*
 * Exercises whole runs through test helpers on ApplicationController: starting play, killing
 * ghosts, defeating bosses, leaving rooms and taking treasures. After each step it checks
 * GameState, PlayerData and the spawned objects. Most tests boot to the menu, may pick a
 * flashlight page or charms through TestRun.menu, and call TestRun.play before acting. The
 * projectile tests spawn a prefab into the current room, place it on a ghost and step once to see
 * damage. The last two tests call GameController directly to check how the starting room sets the
 * room index and rooms cleared, and how each treasure scales the run's multipliers.
 */
using System.Collections.Generic;
using System.Linq;
using GameDataEditor;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 6 and 7: a normal run from play to complete, charms, treasures, familiars and the shield, every
/// flashlight and enemy type; boss rush, single room and single boss; the room index and treasure
/// multiplier rules of GameController.
/// </summary>
public class RunTests
{
	[Fact]
	public void normalRunGoesFromPlayThroughEveryRoomToComplete()
	{
		ApplicationController app = TestGame.bootToMenu();
		PlayerData data = app.player();
		TestRun.play(app);
		GameController game = app.get<GameController>();
		GameState run = game.gameState;

		Assert.Equal(StateDefinition.GAME_UPDATE, app.state());
		Assert.Equal(GDEItemKeys.Room_HauntedRoom, run.currentRoom);
		Assert.Equal(data.lastFlashlight, run.equipedFlashlight);
		Assert.Equal(data.lastFlashlight, app.flashlight().flashlightData.Key);
		// The run queues MAX_TREASURES treasures at the start. Further down, each treasure room is
		// checked to offer the head of this queue.
		Assert.Equal(GameController.MAX_TREASURES, run.queuedTreasures.Count);
		// Starting health is four units per heart in the player's heart data, so 3 hearts would
		// give 12.
		Assert.Equal(data.heartData.hearts * 4, game.player.health.currentHealth);
		Assert.NotNull(app.get<ViewController>().getView<GameHud>(ViewDefinition.GAME_HUD));

		// A flashlight kill of a wave's ghost counts everywhere and drops a pickup.
		app.killGhost();
		Assert.Equal(1, app.room().destroyedCount);
		Assert.Equal(1, run.totalGhostsDefeated);
		// totalEnemiesDefeated lives on PlayerData, not on the run, so it is checked alongside the
		// run's own ghost count.
		Assert.Equal(1, data.totalEnemiesDefeated);
		// One kill gives a combo of 1. The enemy-touch test shows a hit resetting it.
		Assert.Equal(1, run.currentCombo);
		Assert.True(data.beastiaryData.getBeastiaryState("ghost").seen);
		Assert.Equal(1, data.beastiaryData.getBeastiaryState("ghost").defeatedCount);
		Assert.NotEmpty(app.room().getSpawnedEntities().OfType<PickupEntity>());

		// The boss comes after enough kills; its defeat drops the key and makes the door available.
		int killsUntilBoss = app.room().m_destroyAmountUntilBossArrives;
		BossEntity boss = app.defeatBoss();
		Assert.IsType<GhostKing>(boss);
		// Ghost kills stop at m_destroyAmountUntilBossArrives. The boss adds one more enemy to the
		// player's total but is not counted as a ghost.
		Assert.Equal(killsUntilBoss, run.totalGhostsDefeated);
		Assert.Equal(killsUntilBoss + 1, data.totalEnemiesDefeated);
		Assert.True(data.beastiaryData.getBeastiaryState("ghostKing").seen);
		Assert.Equal(StateDefinition.GAME_UPDATE, app.state());
		Assert.NotNull(Object.FindObjectOfType<Key>());
		// A defeated boss leaves a Key object in the scene and marks the room's door available,
		// while the state stays GAME_UPDATE.
		Assert.True(app.room().door.available);

		// The key opens the door; the treasure room offers the next three treasures of the run.
		List<string> next = run.queuedTreasures.Take(GameController.TREASURES_PER_ROOM).ToList();
		app.leaveRoom();
		TreasureRoom treasureRoom = Assert.IsType<TreasureRoom>(game.currentRoom);
		Assert.Equal(next, treasureRoom.m_pedastals.Select(x => x.treasure.treasure.Key));
		// Reaching the treasure room already counts the first room as cleared.
		Assert.Equal(1, run.totalRoomsCleared);

		// The key taken with argument 1 becomes the only equipped treasure, and the run moves on
		// to HellRoom.
		string taken = app.takeTreasure(1);
		Assert.Equal(new[] { taken }, run.equipedTreasures);
		Assert.Equal(GDEItemKeys.Room_HellRoom, run.currentRoom);

		// Loops until the run leaves both play states. app.room() is truthy in a fighting room, so
		// the boss is beaten and the room left; otherwise the hero is among pedestals and takes a
		// treasure.
		while (app.state() == StateDefinition.GAME_UPDATE || app.state() == StateDefinition.GAME_TREASURE_THINK)
		{
			if (app.room())
			{
				app.defeatBoss();
				app.leaveRoom();
			}
			else
			{
				app.takeTreasure();
			}
		}
		Assert.Equal(StateDefinition.GAME_COMPLETE, app.state());
		Assert.True(run.gameComplete);
		// Six rooms cleared against five treasures taken: the sixth room leads to GAME_COMPLETE
		// rather than to another treasure room.
		Assert.Equal(6, run.totalRoomsCleared);
		Assert.Equal(5, run.equipedTreasures.Count);
	}

	[Fact]
	public void theBeamOnAnotherPedestalDuringTheTakeLeavesTheRoomAllTheSame()
	{
		ApplicationController app = TestGame.bootToMenu();
		TestRun.play(app);
		app.defeatBoss();
		app.leaveRoom();
		GameController game = app.get<GameController>();
		List<TreasurePedastal> pedastals = ((TreasureRoom)game.currentRoom).m_pedastals;
		// The hero stands 0.3 to the right of pedestal 1 facing left, and the engine runs until
		// that pedestal becomes the current one.
		game.player.facingDirection = -1;
		game.player.position = pedastals[1].position + Vector2.right * 0.3f;
		TestRun.runUntil(() => game.currentPedastal == pedastals[1]);

		app.get<ViewController>().getView<GameHud>(ViewDefinition.GAME_HUD).treasureDescriptionView.m_takeButton.onClick.Invoke();
		// Turning right right after the take press moves the beam away mid-take. The take must
		// still finish with one treasure and the move to HellRoom.
		game.player.facingDirection = 1;
		TestRun.runUntil(() => app.state() == StateDefinition.GAME_UPDATE);

		Assert.Equal(GDEItemKeys.Room_HellRoom, game.gameState.currentRoom);
		Assert.Single(game.gameState.equipedTreasures);
	}

	[Fact]
	public void enemyTouchHurtsThePlayerAndBreaksTheStreak()
	{
		ApplicationController app = TestGame.bootToMenu();
		TestRun.play(app);
		GameController game = app.get<GameController>();
		app.killGhost();
		app.killGhost();
		EnemyEntity ghost = app.spawn();
		// Two kills build a combo of 2 first, so the touch's effect on the combo and on
		// highestStreak can be seen.
		int health = game.player.health.currentHealth;

		TestRun.touch(ghost, game.player);

		Assert.Equal(health - ghost.damager.damageInfo.amount, game.player.health.currentHealth);
		// The touch removes the ghost's damage amount from health and resets the combo to 0.
		// highestStreak keeps the 2, and the hero is left invincible.
		Assert.Equal(0, game.gameState.currentCombo);
		Assert.Equal(2, game.gameState.highestStreak);
		Assert.True(game.player.health.invincible);
	}

	[Fact]
	public void charmsSetTheRunAndTreasuresAddFamiliars()
	{
		// Page 0 plus four charms by key. Together they must set the three spawn and shield flags
		// and a 1.1 speed multiplier.
		ApplicationController app = TestRun.menu(0, "pupCharm", "boobatCharm", "bubbleGumCharm", "gustoCharm");
		TestRun.play(app);
		GameController game = app.get<GameController>();
		GameState run = game.gameState;

		Assert.True(run.gooberSpawn && run.boobatSpawn && run.bubbleGumShield);
		// Compared to 3 decimal places, since the multiplier is a float.
		Assert.Equal(1.1f, run.speedMultiplier, 3);
		// With these charms the treasure queue leaves out Treasure_MoonlitBubblegum, and exactly
		// one of each familiar object is in the scene.
		Assert.DoesNotContain(GDEItemKeys.Treasure_MoonlitBubblegum, run.queuedTreasures);
		Assert.Single(Object.FindObjectsOfType<Goober>());
		Assert.Single(Object.FindObjectsOfType<Boobat>());
		Assert.Single(Object.FindObjectsOfType<BubbleGumShield>());

		// Treasures added during the run spawn their familiar at once, one object each.
		game.addTreasure("ReaperRockCandy");
		game.addTreasure("FireflyFudge");
		Assert.Single(Object.FindObjectsOfType<Reaper>());
		Assert.Single(Object.FindObjectsOfType<FireflyFamiliar>());
	}

	[Fact]
	public void everyFlashlightKillsAndEveryEnemyCounts()
	{
		// Each flashlight page gets its own boot and run, so every flashlight is equipped, checked
		// against the run's key, and made to kill one ghost.
		int pages = TestRun.flashlights().Count;
		for (int page = 0; page < pages; page++)
		{
			ApplicationController app = TestRun.menu(page);
			string chosen = app.player().currentFlashlight;
			TestRun.play(app);
			Assert.Equal(chosen, app.get<GameController>().gameState.equipedFlashlight);
			Assert.Equal(chosen, app.flashlight().flashlightData.Key);
			app.killGhost();
			Assert.Equal(1, app.room().destroyedCount);
		}

		// Here game holds an ApplicationController, not a GameController.
		ApplicationController game = TestGame.bootToMenu();
		TestRun.play(game);
		foreach (GDEBestiaryData enemy in GDEDataManager.GetAllItems<GDEBestiaryData>())
		{
			EnemyEntity entity = game.spawn(enemy.Key);
			// Hits the entity at most 10 times, stopping early once it is inactive. The following
			// step lets the defeat be recorded before its bestiary count is checked against 1.
			for (int i = 0; i < 10 && entity.m_active; i++)
			{
				game.hit(entity);
			}
			Engine.step();
			Assert.Equal(1, game.player().beastiaryData.getBeastiaryState(enemy.Key).defeatedCount);
		}
	}

	[Fact]
	public void theFlashlightsAndFamiliarsProjectilesHurtAGhostTheyTouch()
	{
		ApplicationController app = TestGame.bootToMenu();
		TestRun.play(app);
		Room room = app.get<GameController>().currentRoom;
		// The slash is tested both as a projectile itself and through the bullet it spawns.
		Bullet slash = Resources.Load<GameObject>("Prefabs/Flashlights/BusterBlade9001").GetComponent<BusterBlade9001>().m_slashEffectPrefab;
		Player player = app.get<GameController>().player;
		Entity[] prefabs = {
			Resources.Load<GameObject>("Prefabs/Flashlights/GrogersLamp").GetComponent<GrogersLamp>().m_bulletPrefab,
			slash, slash.m_spawnedBulletPrefab,
			Resources.Load<GameObject>("Prefabs/Flashlights/PulverizerFlashlight").GetComponent<PulverizerFlashlight>().m_molliGrenade,
			Resources.Load<GameObject>("Prefabs/Flashlights/AtomicFenixMX").GetComponent<AtomicFenixMX>().m_mollisFire,
			Resources.Load<GameObject>("Prefabs/Flashlights/FireflyLantern").GetComponent<FireflyLantern>().m_orbPrefab,
			player.m_molliShockwave, player.m_molliFlamePrefab,
			Resources.Load<GameObject>("Prefabs/Entities/Reaper").GetComponent<Reaper>().m_bulletPrefab,
		};
		foreach (Entity prefab in prefabs)
		{
			EnemyEntity ghost = app.spawn();
			// Each prefab gets a fresh ghost at (1.5, 2) with the shot placed on it. One step must
			// take the ghost below max health, and prefab.name labels the case that fails.
			ghost.position = new Vector2(1.5f, 2f);
			Entity shot = room.spawnProjectile<Entity>(prefab.gameObject);
			shot.position = ghost.position;
			Engine.step();
			Assert.True(ghost.health.currentHealth < ghost.health.maxHealth, prefab.name);
		}
	}

	[Fact]
	public void aToxomancersSkullHurtsTheHero()
	{
		ApplicationController app = TestGame.bootToMenu();
		TestRun.play(app);
		Player player = app.get<GameController>().player;
		int health = player.health.currentHealth;
		Toxomancer toxomancer = (Toxomancer)app.spawn("toxomancer");

		ToxomancerSkull skull = app.get<GameController>().currentRoom.spawnProjectile<ToxomancerSkull>(toxomancer.m_projectilePrefab.gameObject);
		skull.position = player.position + Vector2.up * 1.5f;
		// The skull starts 1.5 above the hero and is aimed at a point 0.4 above him, with 3 as its
		// first argument. One second is given for it to reach him.
		skull.shootToTarget(3f, player.position + Vector2.up * 0.4f);
		Engine.run(1f);

		Assert.True(player.health.currentHealth < health);
	}

	[Fact]
	public void aBusterBladeUpSlashSpawnsItsEffectAndTheHeroRunsOn()
	{
		int page = TestRun.flashlights().FindIndex(x => x.Key == GDEItemKeys.Flashlight_BusterBlade9000);
		ApplicationController app = TestRun.menu(page);
		TestRun.play(app);
		BusterBlade9001 blade = Assert.IsType<BusterBlade9001>(app.flashlight());
		Player player = app.get<GameController>().player;
		player.position = Vector2.zero;

		// Up arrow starts a slash, and during it autoMove is off. After 0.6 seconds in all, the
		// slash has ended, a SlashEffect bullet exists, and autoMove is back, so the hero moves
		// over the next 0.5 seconds.
		Input.press(KeyCode.UpArrow);
		Engine.run(0.1f);
		Assert.True(blade.slashing);
		Assert.False(player.input.autoMove);
		Engine.run(0.5f);

		Assert.Contains(Object.FindObjectsOfType<Bullet>(), x => x.name == "SlashEffect");
		Assert.False(blade.slashing);
		Assert.True(player.input.autoMove);
		Vector2 before = player.position;
		Engine.run(0.5f);
		Assert.NotEqual(before, player.position);
	}

	[Fact]
	public void thePulverizersGrenadeIsThrownAsFarFacingLeftAsFacingRight()
	{
		ApplicationController app = TestRun.menu(TestRun.flashlights().FindIndex(x => x.Key == "Pulverizer"));
		TestRun.play(app);
		Player player = app.get<GameController>().player;
		Vector2[] velocities = new Vector2[2];
		int[] facing = new int[2];
		for (int i = 0; i < 2; i++)
		{
			// A swipe turns the hero the other way before each throw; the pool hands the same grenade out again.
			Input.press(player.facingDirection > 0 ? KeyCode.LeftArrow : KeyCode.RightArrow);
			Grenade grenade = null;
			// Waits for any earlier grenade to disappear and then for the next one. This way each
			// pass reads a grenade thrown after its own swipe.
			TestRun.runUntil(() => Object.FindObjectsOfType<Grenade>().Length == 0, 10f);
			TestRun.runUntil(() => (grenade = Object.FindObjectsOfType<Grenade>().FirstOrDefault()) != null, 10f);
			// m_velocity is not public, so it is read through MenuScene.part.
			velocities[i] = MenuScene.part<Vector2>(grenade, "m_velocity");
			facing[i] = player.facingDirection;
		}

		// Facing flips between the throws. The first grenade moves the way the hero faced, and the
		// second's x velocity is the negation of the first to 3 decimal places.
		Assert.Equal(-facing[0], facing[1]);
		Assert.Equal(facing[0], System.Math.Sign(velocities[0].x));
		Assert.Equal(-velocities[0].x, velocities[1].x, 3);
	}

	[Fact]
	public void theLanternsOrbsStayInPlayAndAReapersBulletLeavesItsReaper()
	{
		int page = TestRun.flashlights().FindIndex(x => x.Key == GDEItemKeys.Flashlight_FireflyLantern);
		ApplicationController app = TestRun.menu(page);
		TestRun.play(app);
		// The ReaperRockCandy treasure adds a reaper, and a ghost is placed at (0, 5). The engine
		// runs until a bullet named ReaperBullet appears.
		app.get<GameController>().addTreasure("ReaperRockCandy");
		app.spawn().position = new Vector2(0f, 5f);
		Bullet bullet = null;
		TestRun.runUntil(() => (bullet = Object.FindObjectsOfType<Bullet>().FirstOrDefault(x => x.name == "ReaperBullet")) != null);
		Vector2 shot = bullet.position;
		Engine.run(0.2f);
		// After 0.2 seconds that bullet must still be active and more than 0.5 units from where it
		// was first seen.
		Assert.True(bullet.m_active && Vector2.Distance(shot, bullet.position) > 0.5f);

		Firefly[] orbs = Object.FindObjectsOfType<Firefly>();
		// Three active Firefly orbs are expected with the lantern. A ghost put on the first orb
		// must be damaged within one step.
		Assert.Equal(3, orbs.Count(x => x.m_active));
		EnemyEntity ghost = app.spawn();
		ghost.position = orbs[0].position;
		Engine.step();
		Assert.True(ghost.health.currentHealth < ghost.health.maxHealth);
	}

	[Fact]
	public void bossRushSingleRoomAndSingleBossStartTheirRooms()
	{
		ApplicationController app = TestGame.bootToMenu();
		Object.FindObjectOfType<FlashlightScreen>().m_bossRushButton.onClick.Invoke();
		// 7 seconds is enough for boss rush to load its first room.
		Engine.run(7f);
		Assert.Equal(GameState.GameMode.BOSS_RUSH, app.get<GameController>().gameState.gameMode);
		Assert.Equal(GDEItemKeys.Room_HauntedRoom, app.get<GameController>().gameState.currentRoom);
		// Boss rush starts in HauntedRoom with the boss already spawned and no kills made.
		Assert.True(app.room().isBossSpawned);
		Assert.Equal(0, app.room().destroyedCount);

		// Single room first, then single boss, each from a new boot. Two presses of next room move
		// the level select to UndeadRoom.
		foreach (bool singleBoss in new[] { false, true })
		{
			app = TestGame.bootToMenu();
			FlashlightScreen screen = Object.FindObjectOfType<FlashlightScreen>();
			(singleBoss ? screen.m_singleBossButton : screen.m_singleRoomButton).onClick.Invoke();
			Engine.run(1f);
			Assert.Equal(StateDefinition.LEVEL_SELECT, app.state());
			LevelSelectMenu menu = app.get<ViewController>().getView<LevelSelectMenu>(ViewDefinition.LEVEL_SELECT);
			menu.m_nextRoomButton.onClick.Invoke();
			menu.m_nextRoomButton.onClick.Invoke();
			menu.m_playButton.onClick.Invoke();
			Engine.run(7f);

			GameState run = app.get<GameController>().gameState;
			Assert.Equal(singleBoss ? GameState.GameMode.SINGLE_BOSS : GameState.GameMode.SINGLE_ROOM, run.gameMode);
			Assert.Equal(GDEItemKeys.Room_UndeadRoom, run.currentRoom);
			// Index 4 fits the starting-room rule checked in the next test: UndeadRoom is the
			// third room, so its index is 2 * 2.
			Assert.Equal(4, run.currentRoomIndex);
			// Only single-boss mode has its boss spawned on arrival.
			Assert.Equal(singleBoss, app.room().isBossSpawned);
		}
	}

	[Fact]
	public void startingRoomSetsItsIndexAndRoomsCleared()
	{
		ApplicationController app = TestGame.bootToMenu();
		GameController game = app.get<GameController>();
		string[] rooms = { GDEItemKeys.Room_HauntedRoom, GDEItemKeys.Room_HellRoom, GDEItemKeys.Room_UndeadRoom, GDEItemKeys.Room_GooeyRoom, GDEItemKeys.Room_PumpkinRoom, GDEItemKeys.Room_EvilRoom };
		for (int i = 0; i < rooms.Length; i++)
		{
			game.m_startingRoomName = rooms[i];
			// initializeGame reads m_startingRoomName. Room i sits at index i * 2 in
			// GameSettings.roomOrder and counts i rooms cleared, so PumpkinRoom (i = 4) gets index
			// 8 and 4 rooms cleared.
			game.initializeGame();
			Assert.Equal(rooms[i], game.gameState.currentRoom);
			Assert.Equal(i * 2, game.gameState.currentRoomIndex);
			Assert.Equal(rooms[i], GameSettings.roomOrder[game.gameState.currentRoomIndex]);
			Assert.Equal(i, game.gameState.totalRoomsCleared);
		}
	}

	[Fact]
	public void treasureMultipliesEachMultiplierOfTheRun()
	{
		ApplicationController app = TestGame.bootToMenu();
		TestRun.play(app);
		GameController game = app.get<GameController>();
		GameState run = game.gameState;
		// Each pair pairs a getter for a run multiplier with the matching field of a treasure.
		var pairs = new (System.Func<float>, System.Func<GDETreasureData, float>)[] {
			(() => run.invincibilityTimeMultiplier, t => t.invincibilityTimeMultiplier),
			(() => run.soulValue, t => t.soulValueMultiplier),
			(() => run.speedMultiplier, t => t.speedMultiplier),
			(() => run.chainDrainMultiplier, t => t.chainDrainMultiplier),
			(() => run.heartFillMultiplier, t => t.heartFillMultiplier),
			(() => run.heartDrainMultiplier, t => t.heartDrainMultiplier),
			(() => run.physicalDamageMultiplier, t => t.physicalDamageMultiplier),
			(() => run.fireDamageMultiplier, t => t.fireDamageMultiplier),
			(() => run.poisonDamageMultiplier, t => t.poisonDamageMultiplier),
			(() => run.heartDropMultiplier, t => t.heartDropMultiplier),
		};
		// projectileDamageMultiplier starts at 1 on a new GameState and is left out of the pairs.
		Assert.Equal(1f, new GameState().projectileDamageMultiplier);
		foreach (GDETreasureData treasure in GDEDataManager.GetAllItems<GDETreasureData>())
		{
			// Snapshot before each treasure. After adding it, every multiplier must equal its old
			// value times the treasure's value to 4 decimal places, so 1.2 and then 1.5 give 1.8.
			float[] before = pairs.Select(p => p.Item1()).ToArray();
			game.addTreasure(treasure.Key);
			for (int i = 0; i < pairs.Length; i++)
			{
				Assert.Equal(before[i] * pairs[i].Item2(treasure), pairs[i].Item1(), 4);
			}
		}
		// After every treasure has been added, the player's physical damage multiplier matches the
		// run's.
		Assert.Equal(run.physicalDamageMultiplier, game.player.health.damageMultipliers[DamageType.PHYSICAL]);
	}
}
