using UnityEngine;

/// <summary>
/// Something that trails the player (the key): the player moves pos toward its follow target each
/// update until the follower reports its objective reached, then tells it and drops it.
/// </summary>
public interface IFollower
{
	/// <summary>
	/// Looked up by the player with getFollower / containsFollower, e.g. "Key".
	/// </summary>
	string id { get; }

	/// <summary>
	/// The object that follows, e.g. the Key entity.
	/// </summary>
	object reference { get; }

	Vector2 pos { get; set; }

	bool hasFollowObjectiveBeenReached();

	void followObjectiveReached();
}
