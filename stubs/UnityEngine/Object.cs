// Stand-in for Unity's UnityEngine.Object: names, Unity's null rules (a destroyed object == null and is false),
// Instantiate (clones), Destroy (at the end of the frame) and FindObject(s)OfType over live, active objects.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		private string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }

		/// <summary>
		/// The runtime's object hash code can repeat between two live objects, whereas Unity gives
		/// each object its own instance ID.
		/// </summary>
		public int GetInstanceID() { return RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other)
		{
			if (other == null) return m_destroyed;
			Object o = other as Object;
			return !ReferenceEquals(o, null) && this == o;
		}

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		internal static bool isNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		internal Object cloneShallow()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_destroyed = false;
			return copy;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = isNull(x), yNull = isNull(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return !isNull(exists); }

		public static void Destroy(Object obj) { Engine.destroy(obj, 0f); }

		public static void Destroy(Object obj, float t) { Engine.destroy(obj, t); }

		public static void DestroyImmediate(Object obj) { Engine.destroyNow(obj); }

		public static void DontDestroyOnLoad(Object target) { Engine.dontDestroyOnLoad(target); }

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.instantiate(original, null, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return Instantiate(original, parent, false);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			T clone = (T)Engine.instantiate(original, null, false, Vector3.zero, Quaternion.identity);
			Transform t = Engine.transformOf(clone);
			if (!isNull(t)) t.SetParent(parent, worldPositionStays);
			return clone;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Engine.instantiate(original, null, true, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Engine.instantiate(original, parent, true, position, rotation);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.findAll<T>(); }
	}
}
