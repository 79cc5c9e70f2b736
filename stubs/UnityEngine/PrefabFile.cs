// Stand-in only (no Unity counterpart): builds a prefab from its file under Resources/, as Unity's prefab
// loader would. The format is in the comment at the top of Resources.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class PrefabFile
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>Builds the prefab (kept out of the live scene) named p_name from the file's text.</summary>
		internal static GameObject build(string p_name, string p_json)
		{
			List<KeyValuePair<Component, JsonElement>> components = new List<KeyValuePair<Component, JsonElement>>();
			GameObject root;
			bool previous = Engine.s_assetMode;
			Engine.s_assetMode = true;
			try
			{
				using (JsonDocument document = JsonDocument.Parse(p_json))
				{
					root = buildObject(p_name, document.RootElement, null, components);
					foreach (KeyValuePair<Component, JsonElement> entry in components)
					{
						foreach (JsonProperty member in entry.Value.EnumerateObject())
						{
							if (member.Name != "type") setMember(entry.Key, member.Name, member.Value, root);
						}
					}
				}
				// What the file leaves empty is filled as a blank placeholder would be.
				foreach (KeyValuePair<Component, JsonElement> entry in components) Engine.wire(entry.Key, entry.Key.gameObject);
			}
			finally { Engine.s_assetMode = previous; }
			return root;
		}

		private static GameObject buildObject(string p_name, JsonElement p_json, Transform p_parent, List<KeyValuePair<Component, JsonElement>> p_components)
		{
			JsonElement value;
			GameObject go = new GameObject(p_json.TryGetProperty("name", out value) ? value.GetString() : p_name);
			if (p_parent != null) go.transform.setParentInternal(p_parent);
			if (p_json.TryGetProperty("position", out value)) go.transform.localPosition = (Vector3)convert(value, typeof(Vector3), null);
			if (p_json.TryGetProperty("scale", out value)) go.transform.localScale = (Vector3)convert(value, typeof(Vector3), null);
			if (p_json.TryGetProperty("active", out value)) go.m_activeSelf = value.GetBoolean();
			if (p_json.TryGetProperty("components", out value))
			{
				foreach (JsonElement component in value.EnumerateArray())
				{
					string typeName = component.GetProperty("type").GetString();
					Type type = Resources.findComponentType(typeName);
					if (type == null) throw new Exception("Prefab " + p_name + ": no component class " + typeName);
					Component added = go.GetComponent(type);
					if (added == null || added.GetType() != type) added = Engine.addComponent(go, type, false);
					p_components.Add(new KeyValuePair<Component, JsonElement>(added, component));
				}
			}
			if (p_json.TryGetProperty("children", out value))
			{
				foreach (JsonElement child in value.EnumerateArray()) buildObject(p_name, child, go.transform, p_components);
			}
			return go;
		}

		/// <summary>
		/// Unity's serializer fills only serialized fields. This sets any field with that name,
		/// public or not, or else any writable property through its setter.
		/// </summary>
		private static void setMember(object p_target, string p_name, JsonElement p_value, GameObject p_root)
		{
			for (Type t = p_target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(p_name, Members | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					field.SetValue(p_target, convert(p_value, field.FieldType, p_root));
					return;
				}
				PropertyInfo property = t.GetProperty(p_name, Members | BindingFlags.DeclaredOnly);
				if (property != null && property.CanWrite)
				{
					property.SetValue(p_target, convert(p_value, property.PropertyType, p_root));
					return;
				}
			}
			throw new Exception("Prefab " + p_root.name + ": no member " + p_name + " on " + p_target.GetType().Name);
		}

		private static object convert(JsonElement p_value, Type p_type, GameObject p_root)
		{
			if (p_value.ValueKind == JsonValueKind.Null) return null;
			if (p_type == typeof(string)) return p_value.GetString();
			if (p_type == typeof(bool)) return p_value.GetBoolean();
			if (p_type.IsEnum) return p_value.ValueKind == JsonValueKind.String ? Enum.Parse(p_type, p_value.GetString()) : Enum.ToObject(p_type, p_value.GetInt64());
			if (p_type.IsPrimitive) return Convert.ChangeType(p_value.GetDouble(), p_type);
			if (p_type == typeof(Vector2) || p_type == typeof(Vector3))
			{
				float[] xyz = new float[3];
				int i = 0;
				foreach (JsonElement n in p_value.EnumerateArray()) xyz[i++] = n.GetSingle();
				return p_type == typeof(Vector2) ? (object)new Vector2(xyz[0], xyz[1]) : new Vector3(xyz[0], xyz[1], xyz[2]);
			}
			if (typeof(Object).IsAssignableFrom(p_type)) return reference(p_value.GetString(), p_type, p_root);
			Type element = p_type.IsArray ? p_type.GetElementType() : p_type.IsGenericType && p_type.GetGenericTypeDefinition() == typeof(List<>) ? p_type.GetGenericArguments()[0] : null;
			if (element != null)
			{
				IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				foreach (JsonElement item in p_value.EnumerateArray()) items.Add(convert(item, element, p_root));
				if (!p_type.IsArray) return items;
				Array array = Array.CreateInstance(element, items.Count);
				items.CopyTo(array, 0);
				return array;
			}
			object instance = Activator.CreateInstance(p_type, true);
			foreach (JsonProperty member in p_value.EnumerateObject()) setMember(instance, member.Name, member.Value, p_root);
			return instance;
		}

		/// <summary>"/" is the prefab's root and "/A/B" its part B under A; any other path is another prefab or
		/// asset that Resources loads. A component reference takes the component of that type on the object.</summary>
		private static Object reference(string p_path, Type p_type, GameObject p_root)
		{
			if (!p_path.StartsWith("/")) return Resources.Load(p_path, p_type);
			Transform part = p_root.transform;
			foreach (string name in p_path.Split('/', StringSplitOptions.RemoveEmptyEntries))
			{
				Transform found = null;
				foreach (Transform child in part.m_children) if (child.gameObject.name == name) { found = child; break; }
				if (found == null) throw new Exception("Prefab " + p_root.name + ": no part " + p_path);
				part = found;
			}
			if (p_type == typeof(GameObject)) return part.gameObject;
			if (p_type == typeof(Transform) || p_type == typeof(RectTransform)) return part;
			Component component = part.gameObject.GetComponent(p_type);
			if (component == null) throw new Exception("Prefab " + p_root.name + ": no " + p_type.Name + " on " + p_path);
			return component;
		}
	}
}
