// Stand-in for Unity's UnityEngine.MonoBehaviour: a script component; Unity messages (Awake, Start, Update ...)
// are found by reflection and called by the Engine frame loop; coroutines run there too.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.startCoroutine(this, routine); }

		public void StopCoroutine(Coroutine routine) { Engine.stopCoroutine(this, routine, null); }

		public void StopCoroutine(IEnumerator routine) { Engine.stopCoroutine(this, null, routine); }

		public void StopAllCoroutines() { Engine.stopCoroutine(this, null, null); }
	}
}
