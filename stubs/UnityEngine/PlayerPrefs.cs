// Part of the engine stand-in: saved settings, kept as JSON in Host.DataPath/PlayerPrefs.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static string s_Path;
		static Dictionary<string, JsonElement> s_Values;

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				string path = Path.Combine(Host.DataPath, "PlayerPrefs.json");
				if (s_Path != path)
				{
					s_Path = path;
					s_Values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
				}
				return s_Values;
			}
		}

		static void Set(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			JsonElement e;
			int i;
			return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out i) ? i : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			JsonElement e;
			return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			JsonElement e;
			return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		/// <summary>
		/// Only this writes the file; Unity also saves prefs on quit.
		/// </summary>
		public static void Save()
		{
			var v = Values;
			Directory.CreateDirectory(Host.DataPath);
			File.WriteAllText(s_Path, JsonSerializer.Serialize(v));
		}
	}
}
