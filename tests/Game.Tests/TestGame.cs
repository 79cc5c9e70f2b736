using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game the way the host does: a fresh engine, a save folder of the test's own, and the
/// ApplicationController on the main scene's root object.
/// </summary>
public static class TestGame
{
	/// <summary>
	/// A new, empty save folder; the next start reads and writes PlayerPrefs there.
	/// </summary>
	public static void freshSave()
	{
		// The last game's objects go first, so nothing of theirs writes to the new folder.
		Engine.reset();
		string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
	}

	/// <summary>
	/// Boots the game on the current save folder and runs p_seconds of frames.
	/// </summary>
	public static ApplicationController boot(float p_seconds = 0f)
	{
		Engine.reset();
		GameTime.timeScale = 1f;
		ApplicationController app = new GameObject("ApplicationController").AddComponent<ApplicationController>();
		Engine.step();
		Engine.run(p_seconds);
		return app;
	}

	/// <summary>
	/// Boots on a fresh save whose tutorials are done, then boots again so the menu opens as on a
	/// later start, and runs p_seconds of frames.
	/// </summary>
	public static ApplicationController bootToMenu(float p_seconds = 5f)
	{
		freshSave();
		ApplicationController app = boot();
		DataController data = app.getController<DataController>();
		data.playerData.tutorialData.tutorialGameplayFinished = true;
		data.playerData.tutorialData.tutorialCharmFinished = true;
		data.save();
		return boot(p_seconds);
	}

	public static T get<T>(this ApplicationController p_app) where T : Controller
	{
		return p_app.getController<T>();
	}

	public static string state(this ApplicationController p_app)
	{
		return p_app.getController<StateController>().currentState;
	}

	public static PlayerData player(this ApplicationController p_app)
	{
		return p_app.getController<DataController>().playerData;
	}
}
