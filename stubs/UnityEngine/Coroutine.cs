// Stand-in for Unity's UnityEngine.Coroutine and YieldInstruction: a running coroutine, advanced by the Engine
// frame loop (yield null, WaitForSeconds, WaitForEndOfFrame, nested IEnumerator, Coroutine, AsyncOperation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_root;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal float m_until;
		internal int m_frame;
		internal bool m_done;

		internal Coroutine(MonoBehaviour p_owner, IEnumerator p_routine)
		{
			m_owner = p_owner;
			m_root = p_routine;
			m_stack.Push(p_routine);
		}
	}
}
