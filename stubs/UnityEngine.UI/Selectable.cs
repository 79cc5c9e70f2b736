// Stand-in for Unity's UnityEngine.UI.Selectable: the base of UI controls; holds interactable.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		private bool m_interactable = true;

		public bool interactable { get { return m_interactable; } set { m_interactable = value; } }

		/// <summary>interactable, and no CanvasGroup on this object or above it says otherwise (as in Unity).</summary>
		public virtual bool IsInteractable()
		{
			if (!m_interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && !group.interactable) return false;
			}
			return true;
		}
	}
}
