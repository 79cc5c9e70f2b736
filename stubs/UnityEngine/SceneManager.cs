// Stand-in for Unity's UnityEngine.SceneManagement (Scene, SceneManager, LoadSceneMode): scenes are names with
// no content; loads and unloads finish at the start of the next frame. The program starts in the scene "Main";
// objects belong to the scene that was active when their root was made, and unloading a scene destroys them.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene
	{
		private readonly string m_name;

		internal Scene(string p_name) { m_name = p_name; }

		public string name { get { return m_name; } }

		public bool isLoaded { get { return m_name != null && SceneManager.s_loaded.Contains(m_name); } }

		public bool IsValid() { return m_name != null; }

		public static bool operator ==(Scene lhs, Scene rhs) { return lhs.m_name == rhs.m_name; }

		public static bool operator !=(Scene lhs, Scene rhs) { return lhs.m_name != rhs.m_name; }

		public override bool Equals(object other) { return other is Scene && this == (Scene)other; }

		public override int GetHashCode() { return m_name == null ? 0 : m_name.GetHashCode(); }
	}

	public static class SceneManager
	{
		internal const string MainScene = "Main";
		internal static readonly List<string> s_loaded = new List<string> { MainScene };
		internal static string activeSceneName = MainScene;
		private static readonly List<System.Action> s_pending = new List<System.Action>();

		public static int sceneCount { get { return s_loaded.Count; } }

		public static Scene GetActiveScene() { return new Scene(activeSceneName); }

		public static Scene GetSceneByName(string name)
		{
			return s_loaded.Contains(name) ? new Scene(name) : new Scene(null);
		}

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded) return false;
			activeSceneName = scene.name;
			return true;
		}

		public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		/// <summary>
		/// A scene name that is not in the build settings is refused by Unity with an error; this
		/// stub accepts any name, so a misspelt name still loads as an empty scene.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			s_pending.Add(() =>
			{
				if (mode == LoadSceneMode.Single)
				{
					foreach (string scene in s_loaded.ToArray()) unload(scene);
					activeSceneName = sceneName;
				}
				if (!s_loaded.Contains(sceneName)) s_loaded.Add(sceneName);
				op.finish();
			});
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			if (!s_loaded.Contains(sceneName)) return null;
			AsyncOperation op = new AsyncOperation();
			s_pending.Add(() =>
			{
				unload(sceneName);
				op.finish();
			});
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(Scene scene) { return UnloadSceneAsync(scene.name); }

		private static void unload(string p_scene)
		{
			foreach (GameObject root in Engine.rootsOfScene(p_scene)) Engine.destroyNow(root);
			s_loaded.Remove(p_scene);
			if (activeSceneName == p_scene) activeSceneName = s_loaded.Count > 0 ? s_loaded[0] : MainScene;
		}

		internal static void completePending()
		{
			System.Action[] pending = s_pending.ToArray();
			s_pending.Clear();
			foreach (System.Action a in pending) a();
		}

		internal static void reset()
		{
			s_pending.Clear();
			s_loaded.Clear();
			s_loaded.Add(MainScene);
			activeSceneName = MainScene;
		}
	}
}
