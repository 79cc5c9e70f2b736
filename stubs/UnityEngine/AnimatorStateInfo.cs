// Stand-in for Unity's UnityEngine.AnimatorStateInfo: names the state an Animator is in.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		private readonly string m_name;

		internal AnimatorStateInfo(string p_name)
		{
			m_name = p_name;
		}

		/// <summary>True for the state's own name or its full path ("Base Layer.name").</summary>
		public bool IsName(string name)
		{
			if (string.IsNullOrEmpty(m_name) || name == null) return false;
			return name == m_name || name.EndsWith("." + m_name) || m_name.EndsWith("." + name);
		}
	}
}
