// Stand-in for Unity's UnityEngine.Texture: the size and filter setting of a picture (blank placeholder).
namespace UnityEngine
{
	public class Texture : Object
	{
		private FilterMode m_filterMode = FilterMode.Bilinear;

		protected Texture()
		{
		}

		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
		public FilterMode filterMode { get { return m_filterMode; } set { m_filterMode = value; } }
	}
}
