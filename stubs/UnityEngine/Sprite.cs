// Stand-in for Unity's UnityEngine.Sprite: a rectangle of a texture (blank placeholder art unless made with Create).
namespace UnityEngine
{
	public class Sprite : Object
	{
		private Texture2D m_texture;
		private Rect m_rect;
		private float m_pixelsPerUnit = 100f;

		/// <summary>Blank placeholder art (made by the engine stand-in): a one-pixel clear texture.</summary>
		private Sprite()
		{
			m_texture = new Texture2D(1, 1);
			m_rect = new Rect(0f, 0f, 1f, 1f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			Sprite sprite = new Sprite();
			sprite.m_texture = texture;
			sprite.m_rect = rect;
			sprite.m_pixelsPerUnit = pixelsPerUnit;
			return sprite;
		}

		public Texture2D texture { get { return m_texture; } }
		public Rect rect { get { return m_rect; } }
		public Rect textureRect { get { return m_rect; } }
		public float pixelsPerUnit { get { return m_pixelsPerUnit; } }
	}
}
