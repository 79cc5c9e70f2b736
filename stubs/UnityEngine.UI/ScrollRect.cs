// Stand-in for Unity's UnityEngine.UI.ScrollRect: holds its scroll position (0..1 on each axis).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		private Vector2 m_normalizedPosition;

		public Vector2 normalizedPosition { get { return m_normalizedPosition; } set { m_normalizedPosition = value; } }
	}
}
