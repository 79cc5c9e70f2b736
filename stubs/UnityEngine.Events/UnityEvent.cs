// Stand-in for Unity's UnityEngine.Events.UnityEvent and UnityEvent<T0>: lists of listeners called in the order
// they were added. Listeners added or removed during Invoke take effect from the next Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[System.Serializable]
	public class UnityEvent
	{
		private readonly List<UnityAction> m_listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			if (call != null) m_listeners.Add(call);
		}

		/// <summary>Removes every registration of this callback.</summary>
		public void RemoveListener(UnityAction call)
		{
			m_listeners.RemoveAll(l => l == call);
		}

		public void RemoveAllListeners()
		{
			m_listeners.Clear();
		}

		public void Invoke()
		{
			foreach (UnityAction listener in m_listeners.ToArray()) listener();
		}
	}

	[System.Serializable]
	public class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			if (call != null) m_listeners.Add(call);
		}

		/// <summary>Removes every registration of this callback.</summary>
		public void RemoveListener(UnityAction<T0> call)
		{
			m_listeners.RemoveAll(l => l == call);
		}

		public void RemoveAllListeners()
		{
			m_listeners.Clear();
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> listener in m_listeners.ToArray()) listener(arg0);
		}
	}
}
