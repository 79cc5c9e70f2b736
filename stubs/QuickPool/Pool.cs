// Stand-in for QuickPool's QuickPool.Pool: a pool of instances of one prefab. Spawn reuses a despawned
// instance or instantiates the prefab; Despawn deactivates an instance and keeps it for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace QuickPool
{
	public class Pool
	{
		private readonly GameObject m_prefab;
		private readonly List<GameObject> m_spawned = new List<GameObject>();
		private readonly List<GameObject> m_despawned = new List<GameObject>();

		internal Pool(GameObject prefab)
		{
			m_prefab = prefab;
		}

		public GameObject Spawn(Vector3 pos, Quaternion rot)
		{
			GameObject spawned = null;
			// Instances destroyed elsewhere (scene changes, Destroy) are dropped rather than reused.
			while (spawned == null && m_despawned.Count > 0)
			{
				spawned = m_despawned[m_despawned.Count - 1];
				m_despawned.RemoveAt(m_despawned.Count - 1);
			}
			if (spawned == null)
			{
				// Instances carry the prefab's name (no "(Clone)"), so they find their pool by name.
				spawned = Object.Instantiate(m_prefab, pos, rot);
				spawned.name = m_prefab.name;
			}
			else
			{
				spawned.transform.position = pos;
				spawned.transform.rotation = rot;
			}
			spawned.SetActive(true);
			m_spawned.Add(spawned);
			return spawned;
		}

		public void Despawn(GameObject target)
		{
			if (target == null)
			{
				return;
			}
			m_spawned.Remove(target);
			target.SetActive(false);
			if (!m_despawned.Contains(target))
			{
				m_despawned.Add(target);
			}
		}

		public void DespawnAll()
		{
			foreach (GameObject spawned in m_spawned.ToArray())
			{
				Despawn(spawned);
			}
			m_spawned.Clear();
		}
	}
}
