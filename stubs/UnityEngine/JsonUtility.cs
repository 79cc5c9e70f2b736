// Stand-in for Unity's UnityEngine.JsonUtility: reads and writes the serialized fields (public or
// [SerializeField], not [NonSerialized]) of objects and of nested [Serializable] classes/structs, lists and
// arrays; enums are numbers; properties and dictionaries are ignored, as with Unity's serializer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

#pragma warning disable SYSLIB0050 // [Serializable]/[NonSerialized] are what Unity's serializer reads
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		private const int MaxDepth = 10;

		public static string ToJson(object obj) { return ToJson(obj, false); }

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
					writeObject(writer, obj, 0);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			// This makes any type with its constructor, even one derived from Object; Unity's
			// FromJson refuses types derived from UnityEngine.Object and points to
			// FromJsonOverwrite instead.
			object target = Activator.CreateInstance(type, true);
			FromJsonOverwrite(json, target);
			return target;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			// Text that is not valid JSON throws System.Text.Json's JsonException here, whereas
			// Unity throws an ArgumentException, so a catch written for Unity will not catch it.
			using (JsonDocument doc = JsonDocument.Parse(json))
				readInto(doc.RootElement, objectToOverwrite, 0);
		}

		// ---------------------------------------------------------------- fields

		private static IEnumerable<FieldInfo> fields(Type p_type)
		{
			List<Type> chain = new List<Type>();
			for (Type t = p_type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
			foreach (Type t in chain)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (supported(f.FieldType)) yield return f;
				}
		}

		private static bool isSerializableClass(Type p_type)
		{
			return !p_type.IsPrimitive && !p_type.IsEnum && p_type != typeof(string) && !p_type.IsAbstract && !p_type.IsInterface
				&& !typeof(Object).IsAssignableFrom(p_type) && (p_type.Attributes & TypeAttributes.Serializable) != 0
				&& !typeof(Delegate).IsAssignableFrom(p_type) && !typeof(IEnumerable).IsAssignableFrom(p_type);
		}

		private static Type elementType(Type p_type)
		{
			if (p_type.IsArray) return p_type.GetArrayRank() == 1 ? p_type.GetElementType() : null;
			if (p_type.IsGenericType && p_type.GetGenericTypeDefinition() == typeof(List<>)) return p_type.GetGenericArguments()[0];
			return null;
		}

		private static bool supported(Type p_type)
		{
			if (p_type.IsPrimitive || p_type.IsEnum || p_type == typeof(string)) return true;
			Type element = elementType(p_type);
			if (element != null) return elementType(element) == null && supported(element);
			return isSerializableClass(p_type);
		}

		// ---------------------------------------------------------------- writing

		private static void writeObject(Utf8JsonWriter p_writer, object p_obj, int p_depth)
		{
			p_writer.WriteStartObject();
			if (p_depth <= MaxDepth)
			{
				foreach (FieldInfo f in fields(p_obj.GetType()))
				{
					p_writer.WritePropertyName(f.Name);
					writeValue(p_writer, f.GetValue(p_obj), f.FieldType, p_depth + 1);
				}
			}
			p_writer.WriteEndObject();
		}

		private static void writeValue(Utf8JsonWriter p_writer, object p_value, Type p_type, int p_depth)
		{
			if (p_type == typeof(string)) { p_writer.WriteStringValue((string)p_value ?? ""); return; }
			if (p_type == typeof(bool)) { p_writer.WriteBooleanValue((bool)p_value); return; }
			if (p_type.IsEnum) { p_writer.WriteNumberValue(Convert.ToInt64(p_value)); return; }
			if (p_type == typeof(float)) { p_writer.WriteNumberValue((float)p_value); return; }
			if (p_type == typeof(double)) { p_writer.WriteNumberValue((double)p_value); return; }
			if (p_type == typeof(char)) { p_writer.WriteNumberValue((char)p_value); return; }
			if (p_type == typeof(ulong)) { p_writer.WriteNumberValue((ulong)p_value); return; }
			if (p_type.IsPrimitive) { p_writer.WriteNumberValue(Convert.ToInt64(p_value)); return; }
			Type element = elementType(p_type);
			if (element != null)
			{
				p_writer.WriteStartArray();
				if (p_value != null)
					foreach (object item in (IEnumerable)p_value) writeValue(p_writer, item, element, p_depth);
				p_writer.WriteEndArray();
				return;
			}
			if (p_value == null) p_value = Activator.CreateInstance(p_type, true);
			writeObject(p_writer, p_value, p_depth);
		}

		// ---------------------------------------------------------------- reading

		private static void readInto(JsonElement p_json, object p_target, int p_depth)
		{
			if (p_json.ValueKind != JsonValueKind.Object || p_depth > MaxDepth) return;
			foreach (FieldInfo f in fields(p_target.GetType()))
			{
				JsonElement value;
				if (!p_json.TryGetProperty(f.Name, out value)) continue;
				try { f.SetValue(p_target, readValue(value, f.FieldType, p_depth + 1)); }
				catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is OverflowException)
				{
					Debug.LogWarning("JsonUtility: field " + f.Name + " could not be read: " + e.Message);
				}
			}
		}

		private static object readValue(JsonElement p_json, Type p_type, int p_depth)
		{
			if (p_type == typeof(string)) return p_json.ValueKind == JsonValueKind.String ? p_json.GetString() : p_json.ValueKind == JsonValueKind.Null ? null : p_json.GetRawText();
			if (p_type == typeof(bool)) return p_json.ValueKind == JsonValueKind.True || (p_json.ValueKind == JsonValueKind.Number && p_json.GetDouble() != 0);
			if (p_type.IsEnum)
			{
				if (p_json.ValueKind == JsonValueKind.String) return Enum.Parse(p_type, p_json.GetString(), true);
				return Enum.ToObject(p_type, p_json.GetInt64());
			}
			if (p_type.IsPrimitive)
			{
				if (p_type == typeof(float) || p_type == typeof(double)) return Convert.ChangeType(p_json.GetDouble(), p_type);
				long whole;
				if (p_json.TryGetInt64(out whole)) return Convert.ChangeType(whole, p_type);
				return Convert.ChangeType(Math.Round(p_json.GetDouble()), p_type);
			}
			Type element = elementType(p_type);
			if (element != null)
			{
				List<object> items = new List<object>();
				if (p_json.ValueKind == JsonValueKind.Array)
					foreach (JsonElement item in p_json.EnumerateArray()) items.Add(readValue(item, element, p_depth));
				if (p_type.IsArray)
				{
					Array array = Array.CreateInstance(element, items.Count);
					for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
					return array;
				}
				IList list = (IList)Activator.CreateInstance(p_type);
				foreach (object item in items) list.Add(item);
				return list;
			}
			object obj = Activator.CreateInstance(p_type, true);
			readInto(p_json, obj, p_depth);
			return obj;
		}
	}
}
