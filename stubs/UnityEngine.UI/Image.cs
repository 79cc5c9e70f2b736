// Stand-in for Unity's UnityEngine.UI.Image: a UI picture holding its sprite.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		private Sprite m_sprite;

		public Sprite sprite { get { return m_sprite; } set { m_sprite = value; } }
	}
}
