/*
 * Runs one play session. initializeGame builds a GameState from the chosen mode and starting room.
 * The equipped flashlight's charms and each treasure the player takes are folded into that state,
 * and a queue of treasure keys is filled for the run. Room, player and entrance door objects are
 * spawned from PrefabController prefabs, and the door and treasure pedestal in focus are tracked,
 * the pedestal also switching the game state. Order matters: initializeGame creates m_gameState,
 * which most other methods read, and createRoom must run before createPlayer, createEntranceDoor
 * or spawnHeartFromHud because they place objects on m_currentRoom's floors.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameDataEditor;
using DG.Tweening;

public class GameController : ZennoMexController {
	/// <summary>
	/// Size of the treasure queue built for each run; with TREASURES_PER_ROOM at 3 it covers five
	/// calls to getNextTreasures.
	/// </summary>
	public const int MAX_TREASURES = 15;
	public const int TREASURES_PER_ROOM = 3;

	public event System.Action<string> OnFlashlightChanged = (string a) => {};
	public event System.Action<string> OnRoomCreated = (string a) => {};

	public bool disableSpawning;

	/// <summary>
	/// Set before initializeGame, which copies both into the new GameState.
	/// </summary>
	[HideInInspector]
	public GameState.GameMode m_gameMode;
	[HideInInspector]
	public string m_startingRoomName;

	protected GameState m_gameState;
	protected Room m_currentRoom;
	protected Player m_player;
	protected Transform m_entranceDoor;
	protected ApplicationController m_appController;
	protected PrefabController m_prefabController;
	protected Door m_currentDoor;
	protected TreasurePedastal m_currentPedastal;

	public Room currentRoom {
		get { return m_currentRoom; }
	}

	public GameState gameState {
		get { return m_gameState; }
	}

	public Player player {
		get { return m_player; }
	}

	public Door currentDoor {
		get { return m_currentDoor; }
	}

	public TreasurePedastal currentPedastal {
		get { return m_currentPedastal; }
	}

	public override void initialize() {
		base.initialize();

		m_appController = Singleton<ApplicationController>.Instance;
		m_prefabController = m_appController.getController<PrefabController>();
	}

	/// <summary>
	/// Replaces any previous GameState. Each known starting room maps to an even room index and a
	/// cleared count of half that, e.g. HellRoom gives index 2 and 1 room cleared; an unknown name
	/// leaves both at the GameState's initial values.
	/// </summary>
	public void initializeGame() {
		m_gameState = new GameState();
		m_gameState.gameMode = m_gameMode;
		m_gameState.currentRoom = m_startingRoomName;

		if (m_gameState.currentRoom.Equals(GDEItemKeys.Room_HauntedRoom)) {
			m_gameState.currentRoomIndex = 0;
			m_gameState.totalRoomsCleared = 0;
		} else if (m_gameState.currentRoom.Equals(GDEItemKeys.Room_HellRoom)) {
			m_gameState.currentRoomIndex = 2;
			m_gameState.totalRoomsCleared = 1;
		} else if (m_gameState.currentRoom.Equals(GDEItemKeys.Room_UndeadRoom)) {
			m_gameState.currentRoomIndex = 4;
			m_gameState.totalRoomsCleared = 2;
		} else if (m_gameState.currentRoom.Equals(GDEItemKeys.Room_GooeyRoom)) {
			m_gameState.currentRoomIndex = 6;
			m_gameState.totalRoomsCleared = 3;
		} else if (m_gameState.currentRoom.Equals(GDEItemKeys.Room_PumpkinRoom)) {
			m_gameState.currentRoomIndex = 8;
			m_gameState.totalRoomsCleared = 4;
		} else if (m_gameState.currentRoom.Equals(GDEItemKeys.Room_EvilRoom)) {
			m_gameState.currentRoomIndex = 10;
			m_gameState.totalRoomsCleared = 5;
		}
	}

	/// <summary>
	/// Writes the choice into player data (no save here) and passes the key to listeners.
	/// </summary>
	public void setFlashlight(string p_flashlightKey) {
		DataController dataController = m_controller.getController<DataController>();
		PlayerData playerData = dataController.playerData;
		playerData.lastFlashlight = p_flashlightKey;

		OnFlashlightChanged(p_flashlightKey);
	}

	/// <summary>
	/// Fills m_gameState.queuedTreasures with MAX_TREASURES keys, which getNextTreasures hands out
	/// three at a time. Only active treasures are used, split into CANDY and CURSE pools.
	/// </summary>
	public void generateTreasuresForRun() {
		List<GDETreasureData> treasures = GDEDataManager.GetAllItems<GDETreasureData>();
		treasures.RemoveAll(x => !x.active);
		List<GDETreasureData> candies = treasures.FindAll(x => x.treasureType.Equals("CANDY"));
		List<GDETreasureData> curses = treasures.FindAll(x => x.treasureType.Equals("CURSE"));

		FlashlightState flashlightState = m_dataController.playerData.getFlashlightState(m_gameState.equipedFlashlight);

		if (flashlightState.charms.Contains(GDEItemKeys.Charm_rallyCharm)) {
			Debug.Log("rally charm equipped");
			int count = candies.RemoveAll(x => x.Key == GDEItemKeys.Treasure_YoloHaloBar);
			if (count > 0) {
				Debug.LogFormat("Removed {0} item.", count);
			}
		}

		if (flashlightState.charms.Contains(GDEItemKeys.Charm_bubbleGumCharm)) {
			Debug.Log("bubble gum charm equipped");
			int count = candies.RemoveAll(x => x.Key == GDEItemKeys.Treasure_MoonlitBubblegum);
			if (count > 0) {
				Debug.LogFormat("Removed {0} item.", count);
			}
		}

		// hasDiscoveryCharm is set by evaluateCharm, so only charms applied before this call
		// count. With it, pools are sorted by ascending eatenCount so the least-eaten treasures
		// come first; OrderBy is stable, so ties keep data order.
		if (m_gameState.hasDiscoveryCharm) {
			candies = candies.OrderBy(x => m_dataController.playerData.treasureData.getTreasureState(x.Key).eatenCount).ToList();
			curses = curses.OrderBy(x => m_dataController.playerData.treasureData.getTreasureState(x.Key).eatenCount).ToList();
		} else {
			// Fisher-Yates shuffle: slot i swaps with a random index from i to Count-1, as the int
			// overload of Random.Range excludes its maximum.
			for (int i = 0; i < candies.Count; i++) {
				var temp = candies[i];
				int randomIndex = UnityEngine.Random.Range(i, candies.Count);
				candies[i] = candies[randomIndex];
				candies[randomIndex] = temp;
			}

			for (int i = 0; i < curses.Count; i++) {
				var temp = curses[i];
				int randomIndex = UnityEngine.Random.Range(i, curses.Count);
				curses[i] = curses[randomIndex];
				curses[randomIndex] = temp;
			}
		}

		Queue<GDETreasureData> candyQueue = new Queue<GDETreasureData>(candies);
		Queue<GDETreasureData> curseQueue = new Queue<GDETreasureData>(curses);

		m_gameState.queuedTreasures = new Queue<string>();
		for (int i = 0; i < MAX_TREASURES; i++) {
			// Both weights are rolled for each pick and the larger roll wins, ties going to candy;
			// e.g. rolls of 2.1 for candy and 0.8 for curses give a candy.
			float candiesPercent = UnityEngine.Random.Range(0, m_gameState.candiesPercent);
			float cursesPercent = UnityEngine.Random.Range(0, m_gameState.cursesPercent);
			// When both queues are empty they are refilled from the lists, so treasures repeat
			// only after all have been handed out. If just the winning side is empty, the losing
			// roll is raised to infinity so the pick goes to the side that still has items.
			if (curseQueue.Count <= 0 && candyQueue.Count <= 0) {
				candyQueue = new Queue<GDETreasureData>(candies);
				curseQueue = new Queue<GDETreasureData>(curses);
			} else if (candiesPercent >= cursesPercent && candyQueue.Count <= 0) {
				cursesPercent = float.PositiveInfinity;
			} else if (cursesPercent >= candiesPercent && curseQueue.Count <= 0) {
				candiesPercent = float.PositiveInfinity;
			}

			if (candiesPercent >= cursesPercent) {
				GDETreasureData newTreasure = candyQueue.Dequeue();
				m_gameState.queuedTreasures.Enqueue(newTreasure.Key);
			} else {
				GDETreasureData newTreasure = curseQueue.Dequeue();
				m_gameState.queuedTreasures.Enqueue(newTreasure.Key);
			}
		}
	}

	/// <summary>
	/// evaluateCharm accumulates onto the state, so calling this twice on the same GameState stacks
	/// every charm's effect again.
	/// </summary>
	public void setupStatsForFlashlight() {
		PlayerData playerData = m_dataController.playerData;
		FlashlightState flashlightState = playerData.getFlashlightState(playerData.lastFlashlight);
		for (int i = 0; i < flashlightState.charms.Count; i++) {
			evaluateCharm(flashlightState.charms[i]);
		}
	}

	/// <summary>
	/// Charms without a saved state are skipped. The upgrade row for the charm's level is folded
	/// in: counts are added, multipliers multiplied and flags OR-ed, so a flag set by any charm
	/// stays set. E.g. charms with speedMultiplier 1.1 and 1.2 leave speed at 1.32 times its
	/// starting value.
	/// </summary>
	public void evaluateCharm(string p_charmId) {
		PlayerData playerData = m_dataController.playerData;
		CharmState charmState = playerData.charmData.getCharmState(p_charmId);
		if (charmState == null) { return; }
		
		GDECharmUpgradesData charmUpgradeData = CharmUtils.getCharmUpgradeData(charmState.id, charmState.level);
		
		// MODIFYING VALUES
		m_gameState.startingHearts += charmUpgradeData.heartsModifier;
		m_gameState.startingSoulHearts += charmUpgradeData.soulHeartModifier;
		m_gameState.healAfterRoomAmount += charmUpgradeData.healAfterRoomAmount;
		m_gameState.healAfterRoom = m_gameState.healAfterRoom || charmUpgradeData.healAfterRoom;
		m_gameState.reviveOnDeath = m_gameState.reviveOnDeath || charmUpgradeData.reviveOnDeath;
		m_gameState.invincibilityTimeMultiplier *= charmUpgradeData.invincibilityTimeMultiplier;
		m_gameState.soulDropPercent *= charmUpgradeData.soulDropPercentMultiplier;
		m_gameState.chainDrainMultiplier *= charmUpgradeData.chainDrainMultiplier;
		m_gameState.heartDrainMultiplier *= charmUpgradeData.heartDrainMultiplier;
		m_gameState.fireDamageMultiplier *= charmUpgradeData.fireDamageMultiplier;
		m_gameState.poisonDamageMultiplier *= charmUpgradeData.poisonDamageMultiplier;
		m_gameState.physicalDamageMultiplier *= charmUpgradeData.physicalDamageMultiplier;
		m_gameState.projectileDamageMultiplier *= charmUpgradeData.projectileDamageMultiplier;
		m_gameState.poisonBody = m_gameState.poisonBody || charmUpgradeData.poisonBody;
		m_gameState.candiesPercent *= charmUpgradeData.candiesPercent;
		m_gameState.cursesPercent *= charmUpgradeData.cursesPercent;
		m_gameState.soulRemovalAfterRoom += charmUpgradeData.soulRemovalAfterRoom;
		m_gameState.soulGainFromEating += charmUpgradeData.soulGainFromEating;
		m_gameState.dropEmberStepCount += charmUpgradeData.dropEmberStepCount;
		m_gameState.bubbleGumShield = m_gameState.bubbleGumShield || charmUpgradeData.bubbleGumShield;
		m_gameState.bubbleGumShieldHealth += charmUpgradeData.bubbleGumShieldHealth;
		m_gameState.hasDiscoveryCharm = m_gameState.hasDiscoveryCharm || charmUpgradeData.charmId.Equals("discoveryCharm");
		m_gameState.hasShockwaveCharm = m_gameState.hasShockwaveCharm || charmUpgradeData.charmId.Equals("shockwaveCharm");
		m_gameState.heartValue *= charmUpgradeData.heartCollectedMultiplier;
		m_gameState.noDamagePercent += charmUpgradeData.noDamagePercentChance;
		m_gameState.flashlightsDestroyProjectiles = m_gameState.flashlightsDestroyProjectiles || charmUpgradeData.flashlightDestroysProjectiles;
		m_gameState.speedMultiplier *= charmUpgradeData.speedMultiplier;
		m_gameState.heartDropMultiplier *= charmUpgradeData.heartDropMultiplier;
		m_gameState.ectoplasmDropMultiplier *= charmUpgradeData.ectoplasmDropMultiplier;
		m_gameState.slippery = m_gameState.slippery || charmUpgradeData.slippery;
		m_gameState.gooberSpawn = m_gameState.gooberSpawn || charmUpgradeData.gooberSpawn;
		m_gameState.boobatSpawn = m_gameState.boobatSpawn || charmUpgradeData.boobatSpawn;
	}

	/// <summary>
	/// Heart modifiers are scaled by HEART_HEALTH_VALUE and move max and current health together,
	/// and soul hearts add armor. The GameState is then updated the same way evaluateCharm does it
	/// and pushed to the player by applyModifications.
	/// </summary>
	public void addTreasure(string p_treasureId) {
		m_gameState.equipedTreasures.Add(p_treasureId);

		GDETreasureData treasureData = new GDETreasureData(p_treasureId);

		m_player.health.maxHealth += treasureData.heartsModifier * GameSettings.HEART_HEALTH_VALUE;
		m_player.health.currentHealth += treasureData.heartsModifier * GameSettings.HEART_HEALTH_VALUE;
		m_player.health.currentArmor += treasureData.soulHeartModifier * GameSettings.HEART_HEALTH_VALUE;
		// healAll is applied before removeAllHearts, so a treasure with both flags ends with no
		// hearts.
		if (treasureData.healAll) {
			m_player.health.currentHealth = m_player.health.maxHealth;
		}

		if (treasureData.removeAllHearts) {
			m_player.health.maxHealth = 0;
			m_player.health.currentHealth = 0;
		}

		// Keeps the player alive when a treasure leaves neither health nor armor: health becomes 1
		// and max health at least one heart. E.g. removeAllHearts with no armor gives max
		// HEART_HEALTH_VALUE and current 1.
		if (m_player.health.currentHealth <= 0 && m_player.health.currentArmor <= 0) {
			m_player.health.currentHealth = 1;
			if (m_player.health.maxHealth <= 0) {
				m_player.health.maxHealth = GameSettings.HEART_HEALTH_VALUE;
			}
		}

		// A negative heartsModifier can push max health below zero; it is floored at 0.
		if (m_player.health.maxHealth < 0) {
			m_player.health.maxHealth = 0;
		}

		m_gameState.reviveOnDeath = m_gameState.reviveOnDeath || treasureData.reviveOnDeath;
		m_gameState.invincibilityTimeMultiplier *= treasureData.invincibilityTimeMultiplier;
		m_gameState.soulValue *= treasureData.soulValueMultiplier;
		m_gameState.healAfterRoom = m_gameState.healAfterRoom || treasureData.fullHeartsAfterRoomClear;
		m_gameState.speedMultiplier *= treasureData.speedMultiplier;
		m_gameState.chainDrainMultiplier *= treasureData.chainDrainMultiplier;
		m_gameState.heartFillMultiplier *= treasureData.heartFillMultiplier;
		m_gameState.heartDrainMultiplier *= treasureData.heartDrainMultiplier;
		m_gameState.physicalDamageMultiplier *= treasureData.physicalDamageMultiplier;
		m_gameState.fireDamageMultiplier *= treasureData.fireDamageMultiplier;
		m_gameState.poisonDamageMultiplier *= treasureData.poisonDamageMultiplier;
		m_gameState.poisonBody = m_gameState.poisonBody || treasureData.poisonBody;
		m_gameState.floorHazardImmunity = m_gameState.floorHazardImmunity || treasureData.floorHazardImmunity;
		m_gameState.bubbleGumShield = m_gameState.bubbleGumShield || treasureData.bubbleGumShield;
		m_gameState.bubbleGumShieldHealth += treasureData.bubbleGumShieldHealth;
		m_gameState.heartDropMultiplier *= treasureData.heartDropMultiplier;
		m_gameState.reaperSpawn = m_gameState.reaperSpawn || treasureData.summonReaper;
		m_gameState.fireflySpawn = m_gameState.fireflySpawn || treasureData.summonFirefly;
		m_gameState.slippery = m_gameState.slippery || treasureData.slippery;

		m_player.applyModifications();
	}

	/// <summary>
	/// The new room is the prefab named by gameState.currentRoom, placed at the origin. Unity's
	/// Destroy takes effect at the end of the frame, so the old room briefly exists alongside the
	/// new one. OnRoomCreated fires after initialize.
	/// </summary>
	public Room createRoom() {
		if (m_currentRoom != null) {
			GameObject.Destroy(m_currentRoom.gameObject);
		}

		GameObject roomPrefab = m_prefabController.getPrefab(m_gameState.currentRoom);

		GameObject newRoom = GameObject.Instantiate(roomPrefab);
		newRoom.transform.position = Vector2.zero;

		m_currentRoom = newRoom.GetComponent<Room>();
		m_currentRoom.initialize();

		OnRoomCreated(gameState.currentRoom);

		return m_currentRoom;
	}

	/// <summary>
	/// The player object is reused across rooms, reset to idle at x = -1 on floor 0, the same spot
	/// as the entrance door; only the first call instantiates the prefab.
	/// </summary>
	public Player createPlayer() {
		if (m_player != null) {
			m_player.animator.Play("idle");
			m_player.position = new Vector2(-1f, m_currentRoom.getFloorYPos(0));
			m_player.setupForRoomEntrance();
		} else {
			GameObject playerPrefab = m_prefabController.getPrefab("Player");

			GameObject newPlayer = GameObject.Instantiate(playerPrefab);
			newPlayer.transform.position = new Vector2(-1f, m_currentRoom.getFloorYPos(0));

			m_player = newPlayer.GetComponent<Player>();
			m_player.initialize();
		}

		return m_player;
	}

	public Transform createEntranceDoor() {
		if (m_entranceDoor != null) {
			GameObject.Destroy(m_entranceDoor.gameObject);
		}

		// Entrance prefabs are keyed by asset name, so each room needs an asset named Entrance_
		// followed by its room key.
		string entranceDoorKey = string.Format("Entrance_{0}", m_gameState.currentRoom);
		GameObject entranceDoorPrefab = m_prefabController.getPrefab(entranceDoorKey);

		GameObject newEntranceDoor = GameObject.Instantiate(entranceDoorPrefab);
		newEntranceDoor.transform.position = new Vector2(-1f, m_currentRoom.getFloorYPos(0));

		m_entranceDoor = newEntranceDoor.transform;

		return m_entranceDoor;
	}

	/// <summary>
	/// Only NormalRoom has a door to enable; other rooms are left unchanged.
	/// </summary>
	public void makeDoorAvailable() {
		if (m_currentRoom is NormalRoom) {
			((NormalRoom)m_currentRoom).door.enable();
		}
	}

	public void setCurrentDoor(Door p_door) {
		m_currentDoor = p_door;
	}

	/// <summary>
	/// The HUD is updated before the state change; null returns to GAME_UPDATE, anything else
	/// enters GAME_TREASURE_THINK.
	/// </summary>
	public void setCurrentPedastal(TreasurePedastal p_pedastal) {
		m_currentPedastal = p_pedastal;

		GameHud hud = m_viewController.getView<GameHud>(ViewDefinition.GAME_HUD);
		hud.setTreasurePedastal(m_currentPedastal);

		if (m_currentPedastal == null) {
			m_stateController.changeState(StateDefinition.GAME_UPDATE);
		} else {
			m_stateController.changeState(StateDefinition.GAME_TREASURE_THINK);
		}
	}
	
	/// <summary>
	/// Removes the keys from the run queue, so the queue must still hold at least three.
	/// </summary>
	public List<string> getNextTreasures() {
		List<string> returnList = new List<string>();
		//3 treasures
		for (int i = 0; i < TREASURES_PER_ROOM; i++) {
			returnList.Add(m_gameState.queuedTreasures.Dequeue());
		}

		return returnList;
	}

	/// <summary>
	/// Does nothing until the gameplay tutorial is finished. A player with no heart containers,
	/// e.g. after removeAllHearts, gets a soul heart instead.
	/// </summary>
	public void spawnHeartFromHud() {
		if (!m_dataController.playerData.tutorialData.tutorialGameplayFinished) return;

		string pickupType = GDEItemKeys.Pickup_heart;
		if (m_player.health.maxHealth <= 0) {
			pickupType = GDEItemKeys.Pickup_soulHeart;
		}

		GDEPickupData pickupData = new GDEPickupData(pickupType);
		PickupEntity newPickup = m_currentRoom.spawnEntity<PickupEntity>(pickupData.prefab, p_sendMessage: true);
		if (newPickup) {
			newPickup.initialize();
			newPickup.setPickupData(pickupData);
			newPickup.position = new Vector2(0, 3f);

			// The pickup appears at (0, 3) and slides over 2 seconds to a random x between -1.5
			// and 1.5 on one of floors 0 to 3, then starts idling.
			Vector2 finalPos = new Vector2(Random.Range(-1.5f, 1.5f), m_currentRoom.getFloorYPos(Random.Range(0, 4)));
			newPickup.transform.DOMove(finalPos, 2f).OnComplete(newPickup.startIdle);
		}
	}
}
