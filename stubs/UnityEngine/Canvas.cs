// Stand-in for Unity's UnityEngine.Canvas: holds its sorting settings; nothing is drawn.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		private int m_sortingOrder;
		private string m_sortingLayerName = "Default";

		public int sortingOrder { get { return m_sortingOrder; } set { m_sortingOrder = value; } }
		public string sortingLayerName { get { return m_sortingLayerName; } set { m_sortingLayerName = value; } }
	}
}
