// Stand-in for ClockStone Audio Toolkit's AudioController: plays nothing, but remembers the current music,
// whether music is enabled or paused, the category volumes and the global volume. The state lives on one
// AudioController object made on first use, so it goes away with the scene's objects (Engine.reset).
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	private static AudioController s_instance;

	private AudioObject m_currentMusic;
	private bool m_musicEnabled = true;
	private bool m_musicPaused;
	private float m_globalVolume = 1f;
	private readonly Dictionary<string, float> m_categoryVolumes = new Dictionary<string, float>();

	private static AudioController instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<AudioController>();
			}
			if (s_instance == null)
			{
				s_instance = new GameObject("AudioController").AddComponent<AudioController>();
				DontDestroyOnLoad(s_instance.gameObject);
			}
			return s_instance;
		}
	}

	public static AudioObject Play(string audioID)
	{
		return Play(audioID, 1f);
	}

	public static AudioObject Play(string audioID, float volume, float delay = 0, float startTime = 0)
	{
		return new AudioObject(audioID);
	}

	public static AudioObject PlayMusic(string audioID)
	{
		return PlayMusic(audioID, 1f);
	}

	/// <summary>Replaces the current music and unpauses. While music is disabled nothing plays and null is returned.</summary>
	public static AudioObject PlayMusic(string audioID, float volume, float delay = 0, float startTime = 0)
	{
		AudioController controller = instance;
		if (!controller.m_musicEnabled)
		{
			return null;
		}
		controller.m_currentMusic = new AudioObject(audioID);
		controller.m_musicPaused = false;
		return controller.m_currentMusic;
	}

	public static void StopMusic(float fadeOut = 0)
	{
		instance.m_currentMusic = null;
		instance.m_musicPaused = false;
	}

	public static void PauseMusic(float fadeOut = 0)
	{
		instance.m_musicPaused = true;
	}

	public static void UnpauseMusic(float fadeIn = 0)
	{
		instance.m_musicPaused = false;
	}

	public static bool IsMusicPaused()
	{
		return instance.m_musicPaused;
	}

	/// <summary>Disabling music also stops the current music.</summary>
	public static void EnableMusic(bool b)
	{
		instance.m_musicEnabled = b;
		if (!b)
		{
			StopMusic();
		}
	}

	public static bool IsMusicEnabled()
	{
		return instance.m_musicEnabled;
	}

	/// <summary>The music playing now (paused or not), or null.</summary>
	public static AudioObject GetCurrentMusic()
	{
		return instance.m_currentMusic;
	}

	public static void SetCategoryVolume(string name, float volume)
	{
		instance.m_categoryVolumes[name] = volume;
	}

	/// <summary>A category never set has volume 1.</summary>
	public static float GetCategoryVolume(string name)
	{
		float volume;
		return instance.m_categoryVolumes.TryGetValue(name, out volume) ? volume : 1f;
	}

	public static void SetGlobalVolume(float volume)
	{
		instance.m_globalVolume = volume;
	}

	public static float GetGlobalVolume()
	{
		return instance.m_globalVolume;
	}
}
