/*
 * Keeps the list of live entities, updates them each frame while the game state allows it, and
 * removes those that are null or killed, either by despawning them into the QuickPool pool named
 * after the entity or by destroying them. It also builds a pickup selector from every pickup entry
 * in the game data and spawns pickups inside the room bounds. initialize creates the list; Update
 * does nothing until onApplicationStart sets m_initialized.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EntityController : ZennoMexController
{
	private bool m_initialized = false;

	private List<Entity> entities;


	private Selectionator.Selector m_pickupSelector;
	private List<PickupSelector> m_pickups;


	public override void initialize()
	{
		base.initialize ();
		
		entities = new List<Entity>();
	}
	
	public override void onApplicationStart()
	{
		base.onApplicationStart ();
		
		m_initialized = true;

		m_pickupSelector = new Selectionator.Selector(Selectionator.SelectionPivot.Mean, Selectionator.SelectionRange.All);
		m_pickups = new List<PickupSelector> ();
		List<GameDataEditor.GDEPickupData> pickupData = GameDataEditor.GDEDataManager.GetAllItems<GameDataEditor.GDEPickupData> ();
		for (int i = 0; i < pickupData.Count; ++i) {
			PickupSelector pickupSelect = new PickupSelector();
			pickupSelect.data = pickupData[i];
			pickupSelect.gameController = m_gameController;
			m_pickups.Add (pickupSelect);
		}
	}

	public void addEntity(Entity p_entity)
	{
		// Duplicates are ignored, so each entity is updated at most once per frame.
		if (!entities.Contains(p_entity)) {
			entities.Add(p_entity);
		}
	}
	
	public void removeEntity(Entity p_entity)
	{
		if (entities.Contains(p_entity))
		{
			entities.Remove(p_entity);
		}
	}
	
	/// <summary>
	/// This update is called by the GameController.
	/// </summary>
	public void Update()
	{
		if(!m_initialized)
		{
			return;
		}
		
		ZennoMexState state = (ZennoMexState)m_stateController.getState();
		
		// Going backwards lets RemoveAt run without skipping the next entity.
		for (int i = entities.Count-1; i > -1; i--) {

			
			// Unity's == also reports destroyed objects as null, so entities destroyed elsewhere
			// are dropped here.
			if (entities[i] == null) {
				entities.RemoveAt(i);
			} else if (entities[i].killed)
			{
				if (QuickPool.PoolsManager.Instance == null) {
					GameObject.Destroy(entities[i].gameObject);
					entities.RemoveAt(i);
					continue;
				}
				
				// Pools are looked up by the GameObject's name.
				QuickPool.Pool entityPool = QuickPool.PoolsManager.Instance[entities[i].name];
				
				//this pool doesn't exist in our auto pool system, then just destroy it.
				if (entityPool == null && entities.Count >= i && entities[i] != null) {
					GameObject.Destroy(entities[i].gameObject);
					entities.RemoveAt(i);
					continue;
					
				}
				
				entityPool.Despawn (entities [i].gameObject);
				entities.RemoveAt(i);
				
			} else if (state.updateEntities)
			{
				// When updateEntities is false, live entities freeze, but killed ones are still
				// cleaned up.
				entities[i].update(GameTime.delta);
			}
		}
	}

	public void spawnPickup(Vector2 direction, Vector2 spawnPosition)
	{
		PickupSelector drop = m_pickupSelector.Single<PickupSelector> (m_pickups);

		GameDataEditor.GDEPickupData pickupData = drop.data;
		PickupEntity entity = m_gameController.currentRoom.spawnEntity<PickupEntity> (pickupData.prefab, true);
		// Clamps into the room bounds; an x beyond Room.MAX_X is placed at MAX_X.
		entity.position = new Vector2(Mathf.Clamp(spawnPosition.x, Room.MIN_X, Room.MAX_X), Mathf.Clamp(spawnPosition.y, Room.MIN_Y, Room.MAX_Y));
		entity.setPickupData (pickupData);

		// Small souls start moving toward the player with speed 5 along the direction; a zero
		// direction normalizes to zero, so they get no initial push.
		if (pickupData.Key == GameDataEditor.GDEItemKeys.Pickup_smallSoul)
			entity.startMoveToPlayer (direction.normalized * 5f);
		else
			entity.startIdle ();
	}
}
