// Stand-in for Unity's UnityEngine.AsyncOperation: scene loads/unloads here finish on the next frame.
using System;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		private bool m_isDone;

		public bool isDone { get { return m_isDone; } }

		public float progress { get { return m_isDone ? 1f : 0f; } }

		public bool allowSceneActivation { get; set; } = true;

		public event Action<AsyncOperation> completed;

		internal void finish()
		{
			if (m_isDone) return;
			m_isDone = true;
			if (completed != null) completed(this);
		}
	}
}
