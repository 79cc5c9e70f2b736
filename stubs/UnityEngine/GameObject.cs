// Stand-in for Unity's UnityEngine.GameObject: a named object with a transform (always a RectTransform here),
// components, active state and a scene; AddComponent wires placeholder fields and runs Awake/OnEnable.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_asset;
		/// <summary>A blank placeholder stands for a scene object whose parts are unknown: asked for a component
		/// it lacks, it gains a blank one, as the scene's object would have carried it.</summary>
		internal bool m_placeholder;
		internal string m_scene;
		private readonly RectTransform m_transform;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_transform = (RectTransform)Engine.construct(typeof(RectTransform), this);
			m_components.Add(m_transform);
			Engine.register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_activeSelf) return false;
				Transform parent = m_transform.parent;
				return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
			}
		}

		public UnityEngine.SceneManagement.Scene scene
		{
			get { return new UnityEngine.SceneManagement.Scene(m_transform.root.gameObject.m_scene); }
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			Engine.refresh(this);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType) { return Engine.addComponent(this, componentType); }

		/// <summary>
		/// When no component matches, Unity returns null. Here the result is also null, except on a
		/// placeholder object, which adds and returns a new component.
		/// </summary>
		public T GetComponent<T>()
		{
			foreach (Component c in m_components) if (c is T found) return found;
			return (T)(object)placeholderComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components) if (type.IsInstanceOfType(c)) return c;
			return placeholderComponent(type);
		}

		private Component placeholderComponent(Type p_type)
		{
			if (!m_placeholder || m_destroyed || p_type.IsAbstract || !typeof(Component).IsAssignableFrom(p_type)) return null;
			return AddComponent(p_type);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components) if (c is T found) list.Add(found);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T found = findInChildren<T>(includeInactive);
			return found != null ? found : (T)(object)placeholderComponent(typeof(T));
		}

		/// <summary>Only the object asked, not its parts, gains a blank component.</summary>
		private T findInChildren<T>(bool p_includeInactive)
		{
			if (!p_includeInactive && !activeInHierarchy) return default(T);
			foreach (Component c in m_components) if (c is T own) return own;
			for (int i = 0; i < m_transform.childCount; i++)
			{
				T found = m_transform.GetChild(i).gameObject.findInChildren<T>(p_includeInactive);
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			collect(list, includeInactive);
			return list.ToArray();
		}

		private void collect<T>(List<T> p_list, bool p_includeInactive)
		{
			if (!p_includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_components) if (c is T found) p_list.Add(found);
			for (int i = 0; i < m_transform.childCount; i++)
				m_transform.GetChild(i).gameObject.collect(p_list, p_includeInactive);
		}

		/// <summary>
		/// Searches this object and its ancestors whatever their active state. Unity's
		/// parameterless GetComponentInParent skips inactive objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.parent)
			{
				foreach (Component c in t.gameObject.m_components) if (c is T found) return found;
			}
			return default(T);
		}
	}
}
