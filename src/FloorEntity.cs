using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One of a room's four floors, made of floor segments (tiles).
/// </summary>
public class FloorEntity : Entity
{
	public FloorSegmentEntity[] floors;

	public override void initialize()
	{
		base.initialize();
		for (int i = 0; i < floors.Length; i++)
		{
			floors[i].initialize();
		}
	}

	/// <summary>
	/// A random segment not in p_exclude; when every segment is excluded, any segment.
	/// </summary>
	public FloorSegmentEntity getRandomFloorSegment(List<FloorSegmentEntity> p_exclude)
	{
		List<FloorSegmentEntity> candidates = new List<FloorSegmentEntity>(floors);
		candidates.RemoveAll(x => p_exclude.Contains(x));
		if (candidates.Count == 0)
		{
			candidates.AddRange(floors);
		}
		if (candidates.Count == 0)
		{
			return null;
		}
		return candidates[Random.Range(0, candidates.Count)];
	}

	protected override void createShadow()
	{
	}
}
