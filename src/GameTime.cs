using UnityEngine;

/// <summary>
/// The game's own clock: the engine's frame time under the game's time scale, which pausing and
/// the countdown set to 0 without stopping the menus' tweens.
/// </summary>
public static class GameTime
{
	public static float timeScale = 1.0f;

	public static float delta
	{
		get { return Time.deltaTime * timeScale; }
	}

	public static int frameCount
	{
		get { return Time.frameCount; }
	}
}
