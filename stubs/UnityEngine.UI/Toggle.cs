// Stand-in for Unity's UnityEngine.UI.Toggle: an on/off control; changing isOn raises onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Toggle : Selectable
	{
		[System.Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();

		private bool m_isOn;

		public bool isOn
		{
			get { return m_isOn; }
			set
			{
				if (m_isOn == value) return;
				m_isOn = value;
				onValueChanged.Invoke(value);
			}
		}

		public void SetIsOnWithoutNotify(bool value)
		{
			m_isOn = value;
		}
	}
}
