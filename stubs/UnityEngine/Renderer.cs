// Stand-in for Unity's UnityEngine.Renderer: holds enabled and its sorting settings; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool m_enabled = true;
		private int m_sortingOrder;
		private string m_sortingLayerName = "Default";

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public int sortingOrder { get { return m_sortingOrder; } set { m_sortingOrder = value; } }
		public string sortingLayerName { get { return m_sortingLayerName; } set { m_sortingLayerName = value; } }
	}
}
