// Stand-in for Unity's UnityEngine.UI.Button: a control whose onClick event runs when it is clicked (the host
// invokes onClick to click it).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : Selectable
	{
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		private ButtonClickedEvent m_onClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_onClick; } set { m_onClick = value; } }
	}
}
