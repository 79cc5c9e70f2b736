// Stand-in for Unity's UnityEngine.Transform: parent/children, sibling order, local and world position
// (world = parents' positions and scales; rotation is only stored).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		private Vector3 m_localPosition = Vector3.zero;
		private Vector3 m_localScale = Vector3.one;
		private Quaternion m_localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (!ReferenceEquals(t.m_parent, null)) t = t.m_parent;
				return t;
			}
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index) { return m_children[index]; }

		public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 world = position;
			Vector3 worldScale = lossyScale;
			setParentInternal(parent);
			if (worldPositionStays)
			{
				Vector3 ps = ReferenceEquals(m_parent, null) ? Vector3.one : m_parent.lossyScale;
				m_localScale = new Vector3(div(worldScale.x, ps.x), div(worldScale.y, ps.y), div(worldScale.z, ps.z));
				position = world;
			}
			Engine.refresh(gameObject);
		}

		internal void setParentInternal(Transform p_parent)
		{
			if (!ReferenceEquals(m_parent, null)) m_parent.m_children.Remove(this);
			m_parent = Object.isNull(p_parent) ? null : p_parent;
			if (!ReferenceEquals(m_parent, null)) m_parent.m_children.Add(this);
		}

		public int GetSiblingIndex()
		{
			// For a root object Unity gives its index among the scene's roots; this stub always
			// gives 0.
			return ReferenceEquals(m_parent, null) ? 0 : m_parent.m_children.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			// Unity reorders a root object among the scene's roots; this stub does nothing when
			// there is no parent.
			if (ReferenceEquals(m_parent, null)) return;
			List<Transform> list = m_parent.m_children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }

		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }

		/// <summary>
		/// Unity's rotation is the world rotation, combining the parents' rotations; this stub
		/// gives and sets the local rotation.
		/// </summary>
		public Quaternion rotation { get { return m_localRotation; } set { m_localRotation = value; } }

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = m_localScale;
				for (Transform t = m_parent; !ReferenceEquals(t, null); t = t.m_parent) s = Vector3.Scale(s, t.m_localScale);
				return s;
			}
		}

		public Vector3 position
		{
			get
			{
				if (ReferenceEquals(m_parent, null)) return m_localPosition;
				// Unity also turns the local position by the parent's rotation; this stub only
				// scales and offsets it.
				return m_parent.position + Vector3.Scale(m_localPosition, m_parent.lossyScale);
			}
			set
			{
				if (ReferenceEquals(m_parent, null)) { m_localPosition = value; return; }
				Vector3 ps = m_parent.lossyScale;
				Vector3 d = value - m_parent.position;
				m_localPosition = new Vector3(div(d.x, ps.x), div(d.y, ps.y), div(d.z, ps.z));
			}
		}

		public void Translate(Vector3 translation) { position = position + translation; }

		internal virtual void copyFrom(Transform p_other)
		{
			m_localPosition = p_other.m_localPosition;
			m_localScale = p_other.m_localScale;
			m_localRotation = p_other.m_localRotation;
		}

		private static float div(float a, float b) { return b == 0f ? 0f : a / b; }
	}
}
