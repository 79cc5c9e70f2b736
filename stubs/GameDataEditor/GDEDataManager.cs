// Stand-in for Game Data Editor's GDEDataManager: loads the game data (a JSON object of items,
// { "ItemKey": { "_gdeSchema": "Schema", "field": value, ... }, ... }) from a Resources TextAsset and
// serves the items by key and by schema, in file order.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor
{
	public static class GDEDataManager
	{
		public const string SCHEMA_FIELD = "_gdeSchema";

		private static Dictionary<string, Dictionary<string, object>> s_dataDictionary = new Dictionary<string, Dictionary<string, object>>();
		private static Dictionary<string, List<string>> s_dataKeysBySchema = new Dictionary<string, List<string>>();

		/// <summary>
		/// Reads Resources/{dataFilePath} (a TextAsset, extension optional). Returns false when the
		/// file is missing or not valid data; the previous data is then kept.
		/// </summary>
		public static bool Init(string dataFilePath)
		{
			string name = dataFilePath.EndsWith(".json", StringComparison.OrdinalIgnoreCase) ? dataFilePath.Substring(0, dataFilePath.Length - 5) : dataFilePath;
			TextAsset asset = Resources.Load<TextAsset>(name);
			if (asset == null)
			{
				Debug.LogError("GDEDataManager: data file not found: " + dataFilePath);
				return false;
			}

			try
			{
				var items = new Dictionary<string, Dictionary<string, object>>();
				var bySchema = new Dictionary<string, List<string>>();
				using (JsonDocument doc = JsonDocument.Parse(asset.text))
				{
					foreach (JsonProperty item in doc.RootElement.EnumerateObject())
					{
						if (item.Value.ValueKind != JsonValueKind.Object) continue;
						var fields = new Dictionary<string, object>();
						foreach (JsonProperty field in item.Value.EnumerateObject())
						{
							fields[field.Name] = toValue(field.Value);
						}

						string schema = fields.TryGetValue(SCHEMA_FIELD, out object s) ? s as string : null;
						if (string.IsNullOrEmpty(schema)) continue;
						items[item.Name] = fields;
						if (!bySchema.TryGetValue(schema, out List<string> keys))
						{
							bySchema[schema] = keys = new List<string>();
						}
						keys.Add(item.Name);
					}
				}
				s_dataDictionary = items;
				s_dataKeysBySchema = bySchema;
				return true;
			}
			catch (Exception e)
			{
				Debug.LogError("GDEDataManager: could not read " + dataFilePath + ": " + e.Message);
				return false;
			}
		}

		private static object toValue(JsonElement p_element)
		{
			switch (p_element.ValueKind)
			{
				case JsonValueKind.String: return p_element.GetString();
				case JsonValueKind.Number: return p_element.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Null: return null;
				default: return p_element.GetRawText();
			}
		}

		/// <summary>
		/// The fields of one item, or false for an unknown key.
		/// </summary>
		public static bool Get(string key, out Dictionary<string, object> data)
		{
			data = null;
			return key != null && s_dataDictionary.TryGetValue(key, out data);
		}

		/// <summary>
		/// Every item of T's schema (GDE{Schema}Data), in file order, as new objects.
		/// </summary>
		public static List<T> GetAllItems<T>() where T : IGDEData, new()
		{
			List<T> items = new List<T>();
			List<string> keys;
			if (GetAllDataKeysBySchema(schemaOf(typeof(T)), out keys))
			{
				for (int i = 0; i < keys.Count; i++)
				{
					T item = new T();
					item.LoadFromDict(keys[i], s_dataDictionary[keys[i]]);
					items.Add(item);
				}
			}
			return items;
		}

		public static bool GetAllDataKeysBySchema(string schema, out List<string> dataKeys)
		{
			dataKeys = new List<string>();
			List<string> keys;
			if (schema == null || !s_dataKeysBySchema.TryGetValue(schema, out keys)) return false;
			dataKeys.AddRange(keys);
			return true;
		}

		private static string schemaOf(Type p_type)
		{
			string name = p_type.Name;
			if (name.StartsWith("GDE", StringComparison.Ordinal)) name = name.Substring(3);
			if (name.EndsWith("Data", StringComparison.Ordinal)) name = name.Substring(0, name.Length - 4);
			return name;
		}
	}
}
