// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData and PointerEventData: what a UI event handler is
// told about the pointer.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		private Vector2 m_position;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public Vector2 position { get { return m_position; } set { m_position = value; } }
	}
}
