// Stand-in for Unity's UnityEngine.RectTransform: a UI transform. Anchors are taken as one point with the
// pivot in the middle, so anchoredPosition is the local x/y and sizeDelta is the size.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		private Vector2 m_sizeDelta = new Vector2(100f, 100f);
		private Vector2 m_pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }

		public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(m_sizeDelta, m_pivot); }
			set
			{
				Vector2 max = offsetMax;
				m_sizeDelta = max - value;
				anchoredPosition = value + Vector2.Scale(m_sizeDelta, m_pivot);
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(m_sizeDelta, Vector2.one - m_pivot); }
			set
			{
				Vector2 min = offsetMin;
				m_sizeDelta = value - min;
				anchoredPosition = min + Vector2.Scale(m_sizeDelta, m_pivot);
			}
		}

		public Rect rect
		{
			get { return new Rect(-m_sizeDelta.x * m_pivot.x, -m_sizeDelta.y * m_pivot.y, m_sizeDelta.x, m_sizeDelta.y); }
		}

		internal override void copyFrom(Transform p_other)
		{
			base.copyFrom(p_other);
			RectTransform other = p_other as RectTransform;
			if (other == null) return;
			m_sizeDelta = other.m_sizeDelta;
			m_pivot = other.m_pivot;
		}
	}
}
