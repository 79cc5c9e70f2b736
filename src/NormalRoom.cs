/*
 * Runs a room's ghost waves and the arrival of its boss. initialize prepares the door, the HUD
 * counter and every wave, then applyCurrentWave picks the tutorial wave or the wave at the current
 * index and hooks the room to that wave's spawner events. Each frame, update ticks those spawners
 * while the game is in its update state, until the boss is spawned; in boss rush and single boss
 * modes it spawns the boss at once instead. OnDestroyedEntity counts flashlight kills, moves to
 * the next wave at set kill totals and calls spawnBoss when the total is reached. initialize must
 * run before OnStart and update, which read m_currentWave and the lists it creates.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;
using System;
using DG.Tweening;
using EasyMobile;

public class NormalRoom : Room
{
    public const int MAX_SPAWNED_ENEMIES = 20;
    [Space]
    [Header("Normal Room Properties")]
    public List<Wave> m_waves;
    public string m_bossName;
    /// <summary>
    /// Flashlight kills needed before spawnBoss runs; also the target shown by the HUD countdown.
    /// </summary>
    public int m_destroyAmountUntilBossArrives;
    public Door m_door;
    /// <summary>
    /// Used instead of m_waves for as long as the player's tutorial gameplay is not finished.
    /// </summary>
    public Wave tutorialWave;

    protected GameHud m_gameHud;
    /// <summary>
    /// Index into m_waves; it is set to 0 in initialize and only ever increases, in
    /// OnDestroyedEntity.
    /// </summary>
    protected int m_currentWaveIndex;
    protected Wave m_currentWave;
    protected GDEBestiaryData m_bossData;

    [Header("Darken/Lighten Room Props (Some rooms don't need this)")]
    public GameObject m_lightMask;
    public SpriteRenderer m_backgroundOverlay;
    public SpriteRenderer m_floorsOverlay;
    public SpriteRenderer m_floorsUnderlay;

    private ZennoMexState m_currentState;
    /// <summary>
    /// Set in spawnBoss; it stops update from ticking spawners and stops a second boss. Only
    /// initialize clears it.
    /// </summary>
    private bool m_bossSpawned;
    /// <summary>
    /// Counts only destructions whose last damage id is "flashlight".
    /// </summary>
    private int m_destroyedCount;
    private BossEntity m_boss;
    /// <summary>
    /// The EnemyEntity subset of m_spawnedEntities, checked against MAX_SPAWNED_ENEMIES in update.
    /// </summary>
    private List<Entity> m_spawnedEnemies;
    private List<Entity> m_spawnedEntities;
    /// <summary>
    /// When true, update ticks spawners even if the state is not GAME_UPDATE.
    /// </summary>
    private bool m_overrideUpdatePermissions;

    public BossEntity boss { get { return m_boss; } }
    public Door door { get { return m_door; } }
    public override bool isBossSpawned
    {
        get { return m_bossSpawned; }
    }

    public int destroyedCount { get { return m_destroyedCount; } }
    public bool overrideUpdatePermissions { get { return m_overrideUpdatePermissions; } set { m_overrideUpdatePermissions = value; } }

    public override void initialize ()
    {
        base.initialize();

        m_destroyedCount = 0;
        m_spawnedEnemies = new List<Entity>();
        m_spawnedEntities = new List<Entity>();
        m_bossSpawned = false;
        setupDoor();

        m_gameHud = m_viewController.getView<GameHud>(ViewDefinition.GAME_HUD);
        m_gameHud.setGhostCountDown(m_destroyedCount, m_destroyAmountUntilBossArrives);

        // Every wave gets the room here; the current one is initialized again in applyCurrentWave.
        for (int i = 0; i < m_waves.Count; i++)
        {
            m_waves[i].initialize(this);
        }

        m_currentWaveIndex = 0;
        applyCurrentWave();

        // Loaded once here by name; spawnBoss reads its prefab and passes the data on to the boss.
        m_bossData = new GDEBestiaryData(m_bossName);
        // The overlays are optional as a group: only m_backgroundOverlay is checked, so the two
        // floor overlays must be set whenever it is. All three start fully transparent.
        if(m_backgroundOverlay)
        {
            m_backgroundOverlay.color = new Color(0,0,0,0);
            m_floorsOverlay.color = new Color(1,1,1,0);
            m_floorsUnderlay.color = new Color(1,1,1,0);
        }
    }

    /// <summary>
    /// Virtual so a subclass can leave the door alone; the base version initializes it and leaves
    /// it disabled.
    /// </summary>
    protected virtual void setupDoor()
    {
        m_door.initialize();
        m_door.disable();
    }
	
    private void applyCurrentWave()
    {
        // Unhooks the outgoing wave's spawners before the swap, so they stop reporting to this
        // room.
        if(m_currentWave != null)
        {
            for(int i = 0; i < m_currentWave.spawners.Count; i++)
            {
                m_currentWave.spawners[i].OnSpawnedEntity -= OnSpawnedEntity;
                m_currentWave.spawners[i].OnDestroyedEntity -= OnDestroyedEntity;
            }
        }

        // While the tutorial is unfinished the tutorial wave is used whatever m_currentWaveIndex
        // holds.
        if(!m_dataController.playerData.tutorialData.tutorialGameplayFinished)
            m_currentWave = tutorialWave;
        else
            m_currentWave = m_waves[m_currentWaveIndex];

        m_currentWave.initialize(this);

        // Each spawner is reinitialized and subscribed, so its spawn and destroy events reach
        // OnSpawnedEntity and OnDestroyedEntity.
        for(int i = 0; i < m_currentWave.spawners.Count; i++)
        {
            m_currentWave.spawners[i].initialize();
            m_currentWave.spawners[i].OnSpawnedEntity += OnSpawnedEntity;
            m_currentWave.spawners[i].OnDestroyedEntity += OnDestroyedEntity;
        }
    }

    public override void OnStart()
    {
        m_currentWave.OnWaveStart();
    }

    /// <summary>
    /// Each guard returns before any spawner ticks: no game controller, spawning disabled, boss
    /// already out, no state controller, or a state other than GAME_UPDATE without the override.
    /// </summary>
    protected override void update (float p_delta)
    {
        if(!m_gameController)
        {
            return;
        }

        if(m_gameController.disableSpawning)
        {
            return;
        }

        if (m_bossSpawned)
        {
            return;
        }

        if(m_stateController == null)
            return;

        if(m_stateController.currentState != StateDefinition.GAME_UPDATE && !m_overrideUpdatePermissions)
            return;

        // Both boss-only modes skip the waves; spawnBoss sets m_bossSpawned, so on later frames
        // update returns at the check above.
        if(m_gameController.gameState.gameMode == GameState.GameMode.BOSS_RUSH)
        {
            spawnBoss();
            return;
        }
        if(m_gameController.gameState.gameMode == GameState.GameMode.SINGLE_BOSS)
        {
            spawnBoss();
            return;
        }

        // Drops destroyed or inactive enemies so the cap check below counts only live ones.
        m_spawnedEnemies.RemoveAll(x => x == null || !x.m_active);
        m_gameHud.m_debugLabel.text = string.Format("Ghost Spawned: {0}", m_spawnedEnemies.Count);

		for (int i = 0; i < m_currentWave.spawners.Count; i++)
		{
            // Checked before each spawner ticks, so the count can pass the cap by what one spawner
            // adds; spawning stops once 20 enemies are live.
            if(m_spawnedEnemies.Count >= MAX_SPAWNED_ENEMIES)
                break;

            m_currentWave.spawners[i].update(p_delta);
		}
    }

    /// <summary>
    /// Picks a spawner at random among those holding entities on p_floor, then one of its entities,
    /// so an entity in a sparse spawner is likelier: with spawner A holding 1 and B holding 3, A's
    /// entity has a 1/2 chance and each of B's 1/6. Returns null if no spawner has any on that
    /// floor.
    /// </summary>
    public Entity getRandomEntityOnFloor(int p_floor)
    {
        List<Spawner> spawnersWithEntities = new List<Spawner>();

        for(int i = 0; i < m_currentWave.spawners.Count; i++)
        {
            Spawner currentSpawner = m_currentWave.spawners[i];
            if(currentSpawner.m_entitiesByFloor[p_floor].Count > 0)
            {
                spawnersWithEntities.Add(currentSpawner);
            }
        }

        if(spawnersWithEntities.Count <= 0)
            return null;

        // The int overload of Random.Range excludes its upper bound, so both indexes stay in
        // range.
        int randomSpawnerIndex = UnityEngine.Random.Range(0, spawnersWithEntities.Count);
        int randomEntityIndex = UnityEngine.Random.Range(0, spawnersWithEntities[randomSpawnerIndex].m_entitiesByFloor[p_floor].Count);

        return spawnersWithEntities[randomSpawnerIndex].m_entitiesByFloor[p_floor][randomEntityIndex];
    }

    public override void OnSpawnedEntity(Entity p_entity)
    {
        base.OnSpawnedEntity(p_entity);
        m_spawnedEntities.Add(p_entity);
        // Every spawned entity is tracked; only EnemyEntity instances also count toward the spawn
        // cap.
        if(p_entity is EnemyEntity)
        {
            m_spawnedEnemies.Add(p_entity);
        }
    }

    public override void OnDestroyedEntity(Entity p_entity)
    {
        base.OnDestroyedEntity(p_entity);
        // Deaths from any other damage only reach the base event; the entity stays in the lists
        // until a later prune drops it as inactive.
        if(p_entity.lastDamage != null && p_entity.lastDamage.id.Equals("flashlight"))
        {
            m_gameController.gameState.totalGhostsDefeated += 1;
            m_destroyedCount += 1;
            
            // Compares the running kill total with the next wave's activation count, moving at
            // most one wave per kill. With activation counts 0, 5 and 12, the 5th kill moves to
            // index 1 and the 12th to index 2; the last wave stays once reached.
            if(m_waves.Count > m_currentWaveIndex + 1 && m_destroyedCount >= m_waves[m_currentWaveIndex + 1].defeatedEnemyCountActivation)
            {
                m_currentWave.OnWaveEnd();
                m_currentWaveIndex += 1;
                applyCurrentWave();
                m_currentWave.OnWaveStart();
            }

            m_gameHud.setGhostCountDown(m_destroyedCount, m_destroyAmountUntilBossArrives);

            // During the tutorial the boss is held back even after the kill total is reached.
            if(m_destroyedCount >= m_destroyAmountUntilBossArrives)
            {
                if(m_dataController.playerData.tutorialData.tutorialGameplayFinished)
                    spawnBoss();
            }

            if(m_spawnedEntities.Contains(p_entity))
                m_spawnedEntities.Remove(p_entity);
            if(m_spawnedEnemies.Contains(p_entity))
                m_spawnedEnemies.Remove(p_entity);
        }
    }

    /// <summary>
    /// Ends the wave, stops floor blinking and clears everything but pickups before the boss
    /// appears. The boss is spawned with p_sendMessage false, so it skips OnSpawnedEntity and stays
    /// out of both lists, and the state then changes to GAME_BOSS_INCOMING.
    /// </summary>
    private void spawnBoss()
    {
        if(m_bossSpawned)
            return;
        
        if(m_currentWave)
        {
            m_currentWave.OnWaveEnd();
        }
        stopFlashingOnFloors();
        destroyAllExceptPickups();

        m_bossSpawned = true;
        m_boss = spawnEntity<BossEntity>(m_bossData.prefab, false);
        m_boss.setBeastiaryData(m_bossData);
        m_boss.playIntro();
        m_stateController.changeState(StateDefinition.GAME_BOSS_INCOMING);
    }

    public void stopFlashingOnFloors()
    {
        for(int i = 0; i < m_floors.Count; i++)
        {
            for (int j = 0; j < m_floors[i].floors.Length; j++)
            {
                m_floors[i].floors[j].stopBlink();
            }
        }
    }

    /// <summary>
    /// Like destroyAllSpawnedEntities, but each entity and projectile fades out instead of dying at
    /// once.
    /// </summary>
    public void fadeAllSpawnedEntities()
    {
        m_spawnedEntities.RemoveAll(x => x == null || !x.m_active);
        for(int i = 0; i < m_spawnedEntities.Count; i++)
        {
            m_spawnedEntities[i].fadeOutAndDestroy();
        }

        m_projectiles.RemoveAll(x => x == null || !x.m_active);
        for(int i = 0; i < m_projectiles.Count; i++)
        {
            m_projectiles[i].fadeOutAndDestroy();
        }
    }

    public void destroyAllSpawnedEntities()
    {
        m_spawnedEntities.RemoveAll(x => x == null || !x.m_active);
        for(int i = 0; i < m_spawnedEntities.Count; i++)
        {
            m_spawnedEntities[i].OnDeath();
        }

        m_projectiles.RemoveAll(x => x == null || !x.m_active);
        for(int i = 0; i < m_projectiles.Count; i++)
        {
            m_projectiles[i].OnDeath();
        }
    }

    /// <summary>
    /// Used by spawnBoss: pickups stay in the room while every other entity and every projectile is
    /// killed.
    /// </summary>
    public void destroyAllExceptPickups()
    {
        m_spawnedEntities.RemoveAll(x => x == null || !x.m_active);
        for(int i = 0; i < m_spawnedEntities.Count; i++)
        {
            if(m_spawnedEntities[i] is PickupEntity)
                continue;
            m_spawnedEntities[i].OnDeath();
        }

        m_projectiles.RemoveAll(x => x == null || !x.m_active);
        for(int i = 0; i < m_projectiles.Count; i++)
        {
            m_projectiles[i].OnDeath();
        }
    }

    /// <summary>
    /// Counts every live tracked entity, pickups included, not only enemies.
    /// </summary>
    public int getEnemyCount()
    {
        m_spawnedEntities.RemoveAll(x => x == null || !x.m_active);
        return m_spawnedEntities.Count;
    }

    /// <summary>
    /// Returns the room's own list, so callers see later changes and any edit they make changes the
    /// room's tracking.
    /// </summary>
    public List<Entity> getSpawnedEntities()
    {
        return m_spawnedEntities;
    }
    
    /// <summary>
    /// Achievements are reported only on mobile platforms, each at full progress, one per boss
    /// type.
    /// </summary>
    public void OnBossDestroyed(Entity p_bossEntity)
    {
        if (Application.isMobilePlatform)
        {
            if (p_bossEntity is GhostKing)
            {
                GameServices.ReportAchievementProgress("Imposter King Toppler", 100, null);
            }

            if (p_bossEntity is FireGhost)
            {
                GameServices.ReportAchievementProgress("Flame Snuffer", 100, null);
            }
            
            if (p_bossEntity is NecroWitch)
            {
                GameServices.ReportAchievementProgress("Necro Exorcist", 100, null);
            }
            
            if (p_bossEntity is JackOMage)
            {
                GameServices.ReportAchievementProgress("Pumpkin Smasher", 100, null);
            }

            if(p_bossEntity is PhantomWorm)
            {
                GameServices.ReportAchievementProgress("Bug Crusher", 100, null);
            }
		
            if(p_bossEntity is PhantomKing)
            {
                GameServices.ReportAchievementProgress("Curse Breaker", 100, null);
            }
        }
    }

    /// <summary>
    /// Hides the light mask and fades the overlays to 1, 0.9 and 0.7 alpha over half a second; the
    /// overlays must be assigned, but the door is optional. lightenRoom fades them back to 0.
    /// </summary>
    public virtual void darkenRoom()
    {
        m_lightMask.SetActive(false);
        m_backgroundOverlay.DOFade(1, 0.5f);
        m_floorsOverlay.DOFade(0.9f, 0.5f);
        m_floorsUnderlay.DOFade(0.7f, 0.5f);

        if(m_door)
        {
            m_door.fadeOut(0.5f);
        }
    }

    public virtual void lightenRoom()
    {
        m_lightMask.SetActive(true);
        m_backgroundOverlay.DOFade(0, 0.5f);
        m_floorsOverlay.DOFade(0, 0.5f);
        m_floorsUnderlay.DOFade(0, 0.5f);

        if(m_door)
        {
            m_door.fadeIn(0.5f);
        }
    }
}
