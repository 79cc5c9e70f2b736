/*
 * Base room: initialize fetches the controllers from the application singleton, caches floor
 * heights by raycast, initializes ceiling, walls and floors, and plays or pauses music by tutorial
 * state. The spawn helpers take objects from QuickPool pools keyed by prefab name and report them
 * through OnSpawnedEntity, which raises OnRoomSpawnedEntity. Unity's Update forwards
 * GameTime.delta to the virtual update that subclasses override.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

public class Room : MonoBehaviour 
{
    /// <summary>
    /// Start heights of the downward floor raycasts, for floor indexes 0 to 3.
    /// </summary>
    public const float FLOOR_1 = -2.5f;
	public const float FLOOR_2 = -1.0f;
	public const float FLOOR_3 = 0.5f;
	public const float FLOOR_4 = 2.0f;

    public const float MAX_X = 2.125f;
	public const float MIN_X = -2.125f;
    public const float MAX_Y = 3.125f;
	public const float MIN_Y = -2.5f;

    [Header("Room Properties")]
    [Space]

    public string m_music;
    public string m_bossIntro;
    public string m_bossMusic;
    public float m_bossMusicDelay;
    [Space]
    public LayerMask m_tileLayer;
    /// <summary>
    /// The empty default handlers let both events be raised without a null check.
    /// </summary>
    public event Action<Entity> OnRoomSpawnedEntity = (a) => {};
    public event Action<Entity> OnRoomDestroyedEntity = (a) => {};

    public List<FloorEntity> m_floors;
    public List<FloorSegmentEntity> m_extraFloorColliders;

    /// <summary>
    /// Filled only by spawnProjectile when p_sendMessage is true.
    /// </summary>
    protected List<Entity> m_projectiles;

    protected List<float> m_floorRaycastPoints;
    protected List<float> m_floorHeights;

    protected ApplicationController m_appController;
    protected StateController m_stateController; 
	protected GameController m_gameController; 
	protected DataController m_dataController; 
	protected EffectsController m_effectsController; 
    protected ViewController m_viewController; 

    public FloorSegmentEntity m_ceiling;
    public List<WallEntity> m_walls;

    public virtual bool isBossSpawned { get { return false; } }

	public virtual void initialize ()
	{
		m_appController = Singleton<ApplicationController>.Instance;

		m_stateController = m_appController.getController<StateController>();		
		m_gameController = m_appController.getController<GameController>();
		m_effectsController = m_appController.getController<EffectsController>();
		m_viewController = m_appController.getController<ViewController>();
		m_dataController = m_appController.getController<DataController>();

        // Floor heights are cached before the ceiling, walls and floors are initialized.
        m_projectiles = new List<Entity>();
        initializeFloorHeights();
        if(m_ceiling)
        {
            m_ceiling.initialize();
        }
        for(int i = 0; i < m_walls.Count; i++)
        {
            m_walls[i].initialize();
        }
        for(int i = 0; i < m_floors.Count; i++)
        {
            m_floors[i].initialize();
        }
        for(int i = 0; i < m_extraFloorColliders.Count; i++)
        {
            m_extraFloorColliders[i].initialize();
        }

        // During the tutorial, music pauses over two seconds instead of starting.
        if(m_dataController.playerData.tutorialData.tutorialGameplayFinished)
        {
            AudioController.PlayMusic(m_music);
            if(AudioController.IsMusicPaused())
            {
                AudioController.UnpauseMusic(1f);
            }
        }
        else
        {
            AudioController.PauseMusic(2f);
        }
        
    }
	
    public virtual void OnStart()
    {
        
    }

	/// <summary>
	/// Unity calls this every frame, even before initialize, so update overrides must check their
	/// own state.
	/// </summary>
	private void Update () 
	{
		update(GameTime.delta);
	}

	protected virtual void update (float p_delta)
	{

	}

    private void initializeFloorHeights()
    {
        m_floorRaycastPoints = new List<float> {FLOOR_1, FLOOR_2, FLOOR_3, FLOOR_4};
        m_floorHeights = new List<float>();
        for(int i = 0; i < m_floorRaycastPoints.Count; i++)
        {
            m_floorHeights.Add(getFloorYPosRaycast(i));
        }
    }

    /// <summary>
    /// Casts 1.5 units down from the floor's start height on m_tileLayer; for floor 0 that means a
    /// hit between y -2.5 and -4.0. On a miss it logs the floor as a 1-based number and returns 0.
    /// </summary>
    public float getFloorYPosRaycast(int p_floor)
    {
        RaycastHit2D hit = Physics2D.Raycast(new Vector2(0, m_floorRaycastPoints[p_floor]), Vector2.down, 1.5f, m_tileLayer);
        if(hit.transform != null)
        {
            return hit.point.y;
        }
        Debug.LogWarningFormat("Could not get floor height for floor {0}", p_floor + 1);
        return 0;
    }

    public float getFloorYPos(int p_floor)
    {
        return m_floorHeights[p_floor];
    }

    /// <summary>
    /// Each boundary sits half a unit below the next floor's cached height. With heights -3, -1.5,
    /// 0 and 1.5, y = -1.8 is not below -2.0 but is below -0.5, so the result is floor 1.
    /// </summary>
    public int getCurrentFloor(float y)
    {
        if(y < getFloorYPos(1) - 0.5f)
            return 0;
        else if(y < getFloorYPos(2) - 0.5f)
            return 1;
        else if(y < getFloorYPos(3) - 0.5f)
            return 2;

        return 3;
    }

    public virtual Vector2 getRandomPoint()
    {
        // Int arguments choose the int overload, so x is a whole number from -2 to 1 and y from -2
        // to 2.
        float randX = UnityEngine.Random.Range(-2, 2);
        float randY = UnityEngine.Random.Range(-2, 3);
        return new Vector2(randX, randY);
    }

    /// <summary>
    /// Each tile comes from a floor drawn at random among those not excluded; p_excludeFloors must
    /// leave at least one floor. Earlier picks are passed to getRandomFloorSegment.
    /// </summary>
    public virtual List<FloorSegmentEntity> getRandomFloorTiles(int p_count, List<int> p_excludeFloors)
    {
        List<int> floorChancesInOrder = new List<int>{0,1,2,3};
        List<FloorSegmentEntity> outputTiles = new List<FloorSegmentEntity>();

        for(int i = 0; i < p_excludeFloors.Count; i++)
        {
            floorChancesInOrder.Remove(p_excludeFloors[i]);
        }

        for(int i = 0; i < p_count; i++)
        {
            int randomFloor = floorChancesInOrder[UnityEngine.Random.Range(0, floorChancesInOrder.Count)];
            FloorEntity floor = m_floors[randomFloor];
            FloorSegmentEntity tile = floor.getRandomFloorSegment(outputTiles);
            outputTiles.Add(tile);
        }

        return outputTiles;
    }

    public virtual T spawnProjectile<T>(GameObject p_projectilePrefab, bool p_sendMessage = true) where T : Entity
    {
        // A missing pool logs an error and returns null, which callers must handle.
        QuickPool.Pool pool = QuickPool.PoolsManager.Instance[p_projectilePrefab.name];
        if (pool == null)
        {
            Debug.LogErrorFormat("No {0} pool found.",p_projectilePrefab.name);
            return null;
        }

        GameObject spawnedObject = pool.Spawn(Vector3.zero, Quaternion.identity);
        T entity = spawnedObject.GetComponent<T>();
        entity.initialize();
        if(p_sendMessage)
        {
            m_projectiles.Add(entity);
            OnSpawnedEntity(entity);
        }
        return entity;
    }

    public virtual T spawnEntity<T>(string p_name, bool p_sendMessage = true) where T : Entity
    {
        // Data is looked up by bestiary name, the pool by its prefab's name, and enemies also get
        // the data.
        GDEBestiaryData data = new GDEBestiaryData(p_name);
        QuickPool.Pool pool = QuickPool.PoolsManager.Instance[data.prefab.name];
        if (pool == null)
        {
            Debug.LogErrorFormat("No {0} pool found.",data.prefab.name);
            return null;
        }
        GameObject spawnedObject = pool.Spawn(Vector3.zero, Quaternion.identity);
        T entity = spawnedObject.GetComponent<T>();
        entity.initialize();

        EnemyEntity enemy = entity as EnemyEntity;
        if(enemy)
        {
            enemy.setBeastiaryData(data);
        }

        if(p_sendMessage)
            OnSpawnedEntity(entity);
        return entity;
    }

    public virtual T spawnUsingPrefabName<T>(string p_name, bool p_sendMessage = true) where T : Entity
    {
        QuickPool.Pool pool = QuickPool.PoolsManager.Instance[p_name];
        if (pool == null)
        {
            Debug.LogErrorFormat("No {0} pool found.",p_name);
            return null;
        }
        GameObject spawnedObject = pool.Spawn(Vector3.zero, Quaternion.identity);
        T entity = spawnedObject.GetComponent<T>();
        entity.initialize();
        if(p_sendMessage)
            OnSpawnedEntity(entity);
        return entity;
    }

    public virtual T spawnEntity<T>(T p_entityPrefab, bool p_sendMessage = true) where T : Entity
    {
        QuickPool.Pool pool = QuickPool.PoolsManager.Instance[p_entityPrefab.name];
        if (pool == null)
        {
            Debug.LogErrorFormat("No {0} pool found.",p_entityPrefab.name);
            return null;
        }
        GameObject spawnedObject = pool.Spawn(Vector3.zero, Quaternion.identity);
        T entity = spawnedObject.GetComponent<T>();
        entity.initialize();
        if(p_sendMessage)
            OnSpawnedEntity(entity);
        return entity;
    }

    public virtual T spawnEntity<T>(GameObject p_entityPrefab, bool p_sendMessage = true) where T : Entity
    {
        QuickPool.Pool pool = QuickPool.PoolsManager.Instance[p_entityPrefab.name];
        if (pool == null)
        {
            Debug.LogErrorFormat("No {0} pool found.",p_entityPrefab.name);
            return null;
        }
        GameObject spawnedObject = pool.Spawn(Vector3.zero, Quaternion.identity);
        T entity = spawnedObject.GetComponent<T>();
        entity.initialize();
        if(p_sendMessage)
            OnSpawnedEntity(entity);
        return entity;
    }

    public virtual Transform spawnPrefab(string p_prefabName)
    {
        QuickPool.Pool pool = QuickPool.PoolsManager.Instance[p_prefabName];
        if (pool == null)
        {
            Debug.LogErrorFormat("No {0} pool found.",p_prefabName);
            return null;
        }
        GameObject spawnedObject = pool.Spawn(Vector3.zero, Quaternion.identity);
        return spawnedObject.transform;
    }

    /// <summary>
    /// Resumes music that was paused, fading it back in over one second.
    /// </summary>
    public virtual void OnPlayerRevived()
    {
        if(AudioController.IsMusicPaused())
        {
            AudioController.UnpauseMusic(1f);
        }
    }

    /// <summary>
    /// Plays the intro sound, then the boss music after m_bossMusicDelay.
    /// </summary>
    public virtual void playBossMusic()
    {
        AudioController.Play(m_bossIntro);
        AudioController.PlayMusic(m_bossMusic, 1, m_bossMusicDelay);
        if(AudioController.IsMusicPaused())
        {
            AudioController.UnpauseMusic(1f);
        }
    }

    public virtual void OnExitRoom()
    {
    }

    /// <summary>
    /// Overrides call base first so the room event is still raised.
    /// </summary>
    public virtual void OnSpawnedEntity(Entity p_entity)
    {
        OnRoomSpawnedEntity(p_entity);
    }

    public virtual void OnDestroyedEntity(Entity p_entity)
    {
        OnRoomDestroyedEntity(p_entity);
    }
}
