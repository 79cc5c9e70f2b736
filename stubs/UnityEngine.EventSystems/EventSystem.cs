// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: there is no pointer and nothing is drawn, so a
// raycast finds no UI. Every Unity scene with UI has one; when none is live, reading current makes one.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		private static EventSystem s_current;

		public static EventSystem current
		{
			get
			{
				if (s_current == null)
				{
					s_current = FindObjectOfType<EventSystem>();
				}
				if (s_current == null)
				{
					s_current = new GameObject("EventSystem").AddComponent<EventSystem>();
				}
				return s_current;
			}
		}

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
		}
	}
}
