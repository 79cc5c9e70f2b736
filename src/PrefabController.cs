/*
 * Loads every spawnable prefab into one name-keyed dictionary at application start: rooms and
 * treasures by their data keys from fixed Resources folders, entities and entrances by asset name.
 * GameController looks them up through getPrefab.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;

public class PrefabController : Controller {
	public Dictionary<string, GameObject> prefabs;

	public override void onApplicationStart() {
		prefabs = new Dictionary<string, GameObject>();

		List<string> rooms;
		if (GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Room, out rooms))
		{
			for (int i = 0; i < rooms.Count; i++) {
				string roomPath = string.Format("Prefabs/Rooms/{0}", rooms[i]);
				// Resources.Load yields null for a missing asset, so a data key without a prefab
				// is stored with a null value.
				prefabs.Add(rooms[i], Resources.Load<GameObject>(roomPath));
			}
		}

		List<string> treasures;
		if (GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Treasure, out treasures))
		{
			for (int i = 0; i < treasures.Count; i++) {
				string treasurePath = string.Format("Prefabs/Treasures/{0}", treasures[i]);
				prefabs.Add(treasures[i], Resources.Load<GameObject>(treasurePath));
			}
		}
		GameObject[] globbedEntities = Resources.LoadAll<GameObject>("Prefabs/Entities");
		if (globbedEntities != null) {
			for (int i = 0; i < globbedEntities.Length; i++) {
				// Dictionary.Add throws on a duplicate key, so names must be unique across all
				// four groups.
				prefabs.Add(globbedEntities[i].name, globbedEntities[i]);
			}
		}
		GameObject[] entrances = Resources.LoadAll<GameObject>("Prefabs/Entrances");
		if (entrances != null) {
			for (int i = 0; i < entrances.Length; i++) {
				prefabs.Add(entrances[i].name, entrances[i]);
			}
		}
	}

	/// <summary>
	/// Returns null for a key that was never loaded.
	/// </summary>
	public GameObject getPrefab(string p_prefab) {
		if (prefabs.ContainsKey(p_prefab)) {
			return prefabs[p_prefab];
		}

		return null;
	}
}
