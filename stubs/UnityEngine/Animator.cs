// Stand-in for Unity's UnityEngine.Animator: no animation is played; it remembers the state it was last told to Play.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private string m_state = "";

		public void Play(string stateName)
		{
			m_state = stateName ?? "";
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(m_state);
		}
	}
}
