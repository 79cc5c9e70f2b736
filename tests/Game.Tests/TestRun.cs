using System.Collections.Generic;
using System.Reflection;
using GameDataEditor;
using UnityEngine;

/// <summary>
/// Stands in for the run's scene data (room, player and entrance prefabs, the flashlight's damager),
/// which is not written: after TestGame.boot/bootToMenu, register() puts the prefabs a run needs into
/// PrefabController.prefabs; play() starts a run from the flashlight screen as the player does.
/// Hits go through the game's own hit handler (the flashlight Damager's OnTriggerEnter2D); the other
/// helpers (killGhost, defeatBoss, leaveRoom, takeTreasure) play a room the way a player does.
/// Physics is not simulated: all floors are at height 0 and the auto-running player meets no wall.
/// </summary>
public static class TestRun
{
	/// <summary>
	/// Flashlight kills a normal room needs before its boss comes.
	/// </summary>
	public const int KILLS_UNTIL_BOSS = 3;
	public const int FLASHLIGHT_DAMAGE = 100;
	public const int BOSS_HITS = 3;
	/// <summary>
	/// What an enemy's touch takes, in quarter hearts.
	/// </summary>
	public const int ENEMY_DAMAGE = 1;

	/// <summary>
	/// Each normal room's class and boss (bestiary key), as its scene would give them.
	/// </summary>
	public static readonly Dictionary<string, string[]> ROOMS = new Dictionary<string, string[]> {
		{ GDEItemKeys.Room_HauntedRoom, new[] { "NormalRoom", "ghostKing" } },
		{ GDEItemKeys.Room_HellRoom, new[] { "EmberCellarRoom", "fireSpirit" } },
		{ GDEItemKeys.Room_UndeadRoom, new[] { "NormalRoom", "necroWitch" } },
		{ GDEItemKeys.Room_GooeyRoom, new[] { "NormalRoom", "phantomWorm" } },
		{ GDEItemKeys.Room_PumpkinRoom, new[] { "NormalRoom", "jackOMage" } },
		{ GDEItemKeys.Room_EvilRoom, new[] { "PhantomKingRoom", "phantomKing" } },
	};

	/// <summary>
	/// Registers a prefab for every room of GameData (a TreasureRoom for the treasure room, a NormalRoom
	/// with one wave of one "ghost" spawner, a door and the room's boss otherwise), "Player" and every
	/// "Entrance_" + room key; gives every flashlight prefab's damager the id "flashlight", its damage
	/// and the player's team. Call after each boot (Engine.reset forgets them); a second call does nothing.
	/// </summary>
	public static void register(ApplicationController p_app)
	{
		Dictionary<string, GameObject> prefabs = p_app.get<PrefabController>().prefabs;
		if (prefabs.ContainsKey("Player"))
		{
			return;
		}
		foreach (GDERoomData room in GDEDataManager.GetAllItems<GDERoomData>())
		{
			prefabs[room.Key] = room.Key == GDEItemKeys.Room_TreasureRoom ? treasureRoom() : normalRoom(room.Key);
			prefabs["Entrance_" + room.Key] = Resources.Load<GameObject>("Entrance_" + room.Key);
		}
		prefabs["Player"] = player();
		foreach (GDEFlashlightData flashlight in GDEDataManager.GetAllItems<GDEFlashlightData>())
		{
			FlashlightEntity entity = flashlight.prefab.GetComponent<FlashlightEntity>();
			entity.damager.id = "flashlight";
			entity.damager.team = Team.PLAYER;
			entity.damager.damageInfo = new DamageInfo { amount = FLASHLIGHT_DAMAGE, type = DamageType.PHYSICAL };
		}
		// Enemies (the pools' prefabs, by name): one flashlight hit for a ghost, BOSS_HITS for a boss;
		// their touch does ENEMY_DAMAGE physical damage.
		foreach (GDEBestiaryData enemy in GDEDataManager.GetAllItems<GDEBestiaryData>())
		{
			EnemyEntity entity = Resources.Load<GameObject>(enemy.prefab.name).GetComponent<EnemyEntity>();
			entity.health.maxHealth = entity is BossEntity ? BOSS_HITS * FLASHLIGHT_DAMAGE : FLASHLIGHT_DAMAGE;
			hitBoxOf(entity).team = Team.ENEMY;
			entity.damager.id = enemy.Key;
			entity.damager.team = Team.ENEMY;
			entity.damager.damageInfo = new DamageInfo { amount = ENEMY_DAMAGE, type = DamageType.PHYSICAL };
		}
		hitBoxOf(prefabs["Player"].GetComponent<Player>()).team = Team.PLAYER;
	}

	/// <summary>
	/// Registers the prefabs, taps play on the open flashlight screen and runs p_seconds of frames
	/// (enough to pass GAME_START and GAME_ENTER_ROOM into GAME_UPDATE).
	/// </summary>
	public static void play(ApplicationController p_app, float p_seconds = 6f)
	{
		register(p_app);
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
		return (FlashlightEntity)field(typeof(Player), "m_flashlight").GetValue(p_app.get<GameController>().player);
	}

	/// <summary>
	/// The player's flashlight hits p_target once, through the flashlight damager's trigger handler (as
	/// physics would on touching the target's hit box).
	/// </summary>
	public static void hit(this ApplicationController p_app, Entity p_target)
	{
		hit(p_app.flashlight().damager, p_target);
	}

	/// <summary>
	/// p_damager touches p_target's hit box (e.g. an enemy's damager hitting the player).
	/// </summary>
	public static void hit(Damager p_damager, Entity p_target)
	{
		GameObject hitBox = hitBoxOf(p_target).gameObject;
		Collider2D collider = hitBox.GetComponent<Collider2D>();
		if (!collider)
		{
			collider = hitBox.AddComponent<BoxCollider2D>();
		}
		typeof(Damager).GetMethod("OnTriggerEnter2D", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(p_damager, new object[] { collider });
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
		while (enemy.m_active)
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
		while (boss.m_active)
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
			key.pickUp(game.player);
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
		pedastal.examine();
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

	private static GameObject normalRoom(string p_key)
	{
		string[] scene = ROOMS[p_key];
		GameObject prefab = Resources.Load<GameObject>(p_key + "/" + scene[0]);
		NormalRoom room = prefab.GetComponent<NormalRoom>();
		room.m_bossName = scene[1];
		room.m_destroyAmountUntilBossArrives = KILLS_UNTIL_BOSS;
		room.m_waves.Add(room.tutorialWave);
		room.tutorialWave.spawners.Add(room.tutorialWave.gameObject.AddComponent<Spawner>());
		addFloors(room);
		return prefab;
	}

	/// <summary>
	/// The hero: Player with Platformer PRO's character, its auto-move input and its movements.
	/// </summary>
	private static GameObject player()
	{
		GameObject prefab = Resources.Load<GameObject>("Player");
		if (prefab.GetComponent<PlatformerPro.Character>() == null)
		{
			prefab.AddComponent<PlatformerPro.Character>();
			prefab.AddComponent<PlatformerPro.AutoMoveInputController>();
			prefab.AddComponent<PlatformerPro.GroundMovement_Digital>();
			prefab.AddComponent<PlatformerPro.GroundMovement_Physics>();
			prefab.AddComponent<PlatformerPro.AirMovement_Digital>();
		}
		return prefab;
	}

	private static GameObject treasureRoom()
	{
		GameObject prefab = Resources.Load<GameObject>("TreasureRoom");
		TreasureRoom room = prefab.GetComponent<TreasureRoom>();
		addFloors(room);
		for (int i = 0; i < GameController.TREASURES_PER_ROOM; i++)
		{
			room.m_pedastals.Add(part<TreasurePedastal>(room, "Pedastal" + i));
		}
		return prefab;
	}

	private static void addFloors(Room p_room)
	{
		for (int i = 0; i < 4; i++)
		{
			p_room.m_floors.Add(part<FloorEntity>(p_room, "Floor" + i));
		}
	}

	/// <summary>
	/// A part of a prefab: a placeholder prefab of its own (Resources gives one a path), put under p_owner.
	/// </summary>
	private static T part<T>(Component p_owner, string p_name) where T : Component
	{
		T component = Resources.Load<GameObject>(p_owner.name + p_owner.GetInstanceID() + "/" + p_name + "/" + typeof(T).Name).GetComponent<T>();
		component.transform.SetParent(p_owner.transform, false);
		return component;
	}

	private static HitBox hitBoxOf(Entity p_entity)
	{
		return (HitBox)field(typeof(Entity), "m_hitBox").GetValue(p_entity);
	}

	private static FieldInfo field(System.Type p_type, string p_name)
	{
		return p_type.GetField(p_name, BindingFlags.Instance | BindingFlags.NonPublic);
	}
}
