using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays named frame animations on the sprite renderer of its object. It runs on Unity time, not
/// game time, so pausing the game does not stop it; m_paused freezes it. An animation that is not
/// set up in m_animations has no sprites and runs at DEFAULT_FRAME_RATE for DEFAULT_FRAME_COUNT
/// frames, or DEFAULT_KEY_FRAME_COUNT frames when played with key frame events (the scripted clips:
/// death, revive, eating, attacks, whose events go up to frame 60), so its events and end still come.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class SpriteAnimation : MonoBehaviour
{
	public const float DEFAULT_FRAME_RATE = 15f;
	public const int DEFAULT_FRAME_COUNT = 8;
	public const int DEFAULT_KEY_FRAME_COUNT = 64;

	[Serializable]
	public class Clip
	{
		public string name;
		public List<Sprite> frames;
		public float frameRate = DEFAULT_FRAME_RATE;
		public bool loop;
	}

	public List<Clip> m_animations;
	public bool m_paused;
	/// <summary>
	/// The frame the next Play starts from, even when that animation is already playing. It is
	/// cleared (-1) by that Play.
	/// </summary>
	public int playFrom = -1;

	/// <summary>
	/// The callbacks of the animation playing now. Each Play sets both, so those of the previous
	/// animation never fire on the next one; the complete action is cleared before it is called.
	/// </summary>
	[NonSerialized]
	public Action<int> cacheKeyFrameAction;
	[NonSerialized]
	public Action cacheCompleteAction;

	private SpriteRenderer m_spriteRenderer;
	private string m_currentAnimationName = string.Empty;
	private List<Sprite> m_frames;
	private int m_frameCount;
	private float m_frameRate;
	private bool m_loop;
	private int m_currentFrame;
	private float m_timer;
	private bool m_playing;
	private int m_playCount;

	public SpriteRenderer spriteRenderer
	{
		get
		{
			if (m_spriteRenderer == null)
			{
				m_spriteRenderer = GetComponent<SpriteRenderer>();
			}
			return m_spriteRenderer;
		}
	}

	public string currentAnimationName
	{
		get { return m_currentAnimationName; }
	}

	public int CurrentFrame
	{
		get { return m_currentFrame; }
	}

	public void Play(string p_name)
	{
		play(p_name, null, null);
	}

	/// <summary>
	/// p_onComplete is called once, when the animation reaches its end (for a looping one, the end
	/// of the current round).
	/// </summary>
	public void PlayWithCallBack(string p_name, Action p_onComplete)
	{
		play(p_name, p_onComplete, null);
	}

	/// <summary>
	/// p_onKeyFrame gets the index of each frame the animation moves onto (not the one it starts
	/// on), so with a start at 0 the first event is frame 1.
	/// </summary>
	public void PlayWithOnKeyFrameEvent(string p_name, Action<int> p_onKeyFrame)
	{
		play(p_name, null, p_onKeyFrame);
	}

	/// <summary>
	/// In seconds: frame count over frame rate. 0 before anything was played.
	/// </summary>
	public float GetCurrentAnimationLength()
	{
		if (m_frameCount <= 0 || m_frameRate <= 0f)
		{
			return 0f;
		}
		return m_frameCount / m_frameRate;
	}

	public void removeAllCallBacks()
	{
		cacheKeyFrameAction = null;
		cacheCompleteAction = null;
	}

	private void play(string p_name, Action p_onComplete, Action<int> p_onKeyFrame)
	{
		cacheCompleteAction = p_onComplete;
		cacheKeyFrameAction = p_onKeyFrame;

		// Asking for the animation that is playing keeps it going from where it is, so callers may
		// ask for it on every update.
		if (m_playing && p_name == m_currentAnimationName && playFrom < 0)
		{
			return;
		}

		Clip clip = m_animations == null ? null : m_animations.Find(x => x != null && x.name == p_name);
		m_frames = clip == null ? null : clip.frames;
		if (m_frames != null && m_frames.Count > 0)
		{
			m_frameCount = m_frames.Count;
		}
		else
		{
			m_frameCount = p_onKeyFrame != null ? DEFAULT_KEY_FRAME_COUNT : DEFAULT_FRAME_COUNT;
		}
		m_frameRate = clip != null && clip.frameRate > 0f ? clip.frameRate : DEFAULT_FRAME_RATE;
		m_loop = clip != null && clip.loop;

		m_currentAnimationName = p_name == null ? string.Empty : p_name;
		m_currentFrame = Mathf.Clamp(playFrom, 0, m_frameCount - 1);
		playFrom = -1;
		m_timer = 0f;
		m_playing = true;
		m_playCount++;
		showFrame();
	}

	private void Update()
	{
		if (!m_playing || m_paused)
		{
			return;
		}

		// A callback may start another animation; the loop stops as soon as one does.
		int playCount = m_playCount;
		float frameDuration = 1f / m_frameRate;
		m_timer += Time.deltaTime;
		while (m_playing && playCount == m_playCount && m_timer + 0.0001f >= frameDuration)
		{
			m_timer -= frameDuration;
			if (m_currentFrame + 1 < m_frameCount)
			{
				setFrame(m_currentFrame + 1);
			}
			else if (m_loop)
			{
				complete();
				if (playCount == m_playCount)
				{
					setFrame(0);
				}
			}
			else
			{
				m_playing = false;
				complete();
			}
		}
	}

	private void setFrame(int p_frame)
	{
		m_currentFrame = p_frame;
		showFrame();
		if (cacheKeyFrameAction != null)
		{
			cacheKeyFrameAction(p_frame);
		}
	}

	private void complete()
	{
		Action onComplete = cacheCompleteAction;
		cacheCompleteAction = null;
		if (onComplete != null)
		{
			onComplete();
		}
	}

	private void showFrame()
	{
		if (m_frames != null && m_currentFrame < m_frames.Count && spriteRenderer != null)
		{
			spriteRenderer.sprite = m_frames[m_currentFrame];
		}
	}
}
