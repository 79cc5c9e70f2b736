using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One wave of a normal room: the spawners that run while it is current. The room moves to the
/// next wave once its flashlight kills reach that wave's defeatedEnemyCountActivation.
/// </summary>
public class Wave : MonoBehaviour
{
	public List<Spawner> spawners;
	public int defeatedEnemyCountActivation;

	/// <summary>
	/// Hands the room to the spawners; the room calls this again whenever the wave becomes
	/// current, so repeat calls only do it again.
	/// </summary>
	public void initialize(NormalRoom p_room)
	{
		for (int i = 0; i < spawners.Count; i++)
		{
			spawners[i].setRoom(p_room);
		}
	}

	public void OnWaveStart()
	{
		for (int i = 0; i < spawners.Count; i++)
		{
			spawners[i].startSpawning();
		}
	}

	/// <summary>
	/// The spawners stop; enemies they brought in stay in the room.
	/// </summary>
	public void OnWaveEnd()
	{
		for (int i = 0; i < spawners.Count; i++)
		{
			spawners[i].stopSpawning();
		}
	}
}
