// Stand-in for Unity's UnityEngine.Animator: it remembers the state it was last told to Play. A state that its
// prefab file gives a clip (m_states: name, length, events) plays for that length while the animator is enabled
// and active, and sends each of the clip's events, by function name at its time, to the behaviours on its
// object, as Unity does; a state with no clip just stays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		/// <summary>Stand-in only: a state of the animator's controller with its clip (Unity keeps these in the
		/// AnimatorController and AnimationClip assets).</summary>
		[Serializable]
		public class State
		{
			public string name;
			public float length;
			public List<AnimationEvent> events = new List<AnimationEvent>();
		}

		private static readonly List<Animator> s_playing = new List<Animator>();
		private static bool s_hooked;

		[SerializeField] private List<State> m_states = new List<State>();
		private string m_state = "";
		private State m_clip;
		private float m_time;
		private int m_nextEvent;

		public void Play(string stateName)
		{
			m_state = stateName ?? "";
			m_clip = m_states.Find(s => s.name == m_state);
			m_time = 0f;
			m_nextEvent = 0;
			if (m_clip == null || s_playing.Contains(this)) return;
			if (!s_hooked)
			{
				s_hooked = true;
				Engine.tick += advanceAll;
				Engine.resetAction += s_playing.Clear;
			}
			s_playing.Add(this);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(m_state);
		}

		private static void advanceAll(float p_deltaTime)
		{
			foreach (Animator animator in s_playing.ToArray())
			{
				if (animator.m_destroyed || animator.m_clip == null || animator.advance(p_deltaTime)) s_playing.Remove(animator);
			}
		}

		/// <summary>Moves the clip on and sends the events it passes; true once the clip has played out.</summary>
		private bool advance(float p_deltaTime)
		{
			if (!isActiveAndEnabled) return false;
			State clip = m_clip;
			m_time += p_deltaTime;
			while (m_clip == clip && m_nextEvent < clip.events.Count && clip.events[m_nextEvent].time <= m_time)
			{
				string function = clip.events[m_nextEvent++].functionName;
				foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>()) Engine.send(behaviour, function);
			}
			return m_clip == clip && m_time >= clip.length;
		}
	}

	/// <summary>Stand-in for Unity's UnityEngine.AnimationEvent: a function called at a time of its clip.</summary>
	[Serializable]
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}
}
