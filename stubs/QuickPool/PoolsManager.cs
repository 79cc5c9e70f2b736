// Stand-in for QuickPool's QuickPool.PoolsManager: the scene's pools, looked up by prefab name. With no
// scene to configure them, a pool is made on first lookup from the prefab file of that name under
// Resources/Prefabs (else a placeholder prefab of that name); a name with no prefab gives null.
using System.Collections.Generic;
using UnityEngine;

namespace QuickPool
{
	public class PoolsManager : MonoBehaviour
	{
		private static PoolsManager s_instance;

		private readonly Dictionary<string, Pool> m_pools = new Dictionary<string, Pool>();

		public static PoolsManager Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = FindObjectOfType<PoolsManager>();
				}
				if (s_instance == null)
				{
					s_instance = new GameObject("PoolsManager").AddComponent<PoolsManager>();
					DontDestroyOnLoad(s_instance.gameObject);
				}
				return s_instance;
			}
		}

		public Pool this[string name]
		{
			get
			{
				if (string.IsNullOrEmpty(name))
				{
					return null;
				}
				Pool pool;
				if (!m_pools.TryGetValue(name, out pool))
				{
					GameObject prefab = Resources.Load<GameObject>(Resources.pathOfPrefab(name));
					if (prefab == null)
					{
						return null;
					}
					pool = new Pool(prefab);
					m_pools[name] = pool;
				}
				return pool;
			}
		}

		/// <summary>Despawns every spawned instance of every pool.</summary>
		public static void DespawnAll()
		{
			if (s_instance == null)
			{
				return;
			}
			foreach (Pool pool in s_instance.m_pools.Values)
			{
				pool.DespawnAll();
			}
		}
	}
}
