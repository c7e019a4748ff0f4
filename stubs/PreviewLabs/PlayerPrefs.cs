// Stands in for PreviewLabs.PlayerPrefs: a typed key-value store kept in one text file in the host's data folder, loaded on first use and written on Flush.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		const string FileName = "PreviewLabsPlayerPrefs.txt";
		static Dictionary<string, object> values;

		static PlayerPrefs()
		{
			// A fresh engine reads the store again from its own data folder.
			Host.OnReset += () => values = null;
		}

		static string FilePath
		{
			get { return Path.Combine(Host.DataPath, FileName); }
		}

		// The file holds one JSON object: key -> [type letter, invariant text of the value].
		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null)
					return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath)) {
					var saved = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
					foreach (var entry in saved) {
						string text = entry.Value[1];
						switch (entry.Value[0]) {
						case "i": values[entry.Key] = int.Parse(text, CultureInfo.InvariantCulture); break;
						case "f": values[entry.Key] = float.Parse(text, CultureInfo.InvariantCulture); break;
						case "b": values[entry.Key] = text == "1"; break;
						default: values[entry.Key] = text; break;
						}
					}
				}
				return values;
			}
		}

		public static void Flush()
		{
			var saved = new Dictionary<string, string[]>();
			foreach (var entry in Values) {
				object v = entry.Value;
				if (v is int) saved[entry.Key] = new[] { "i", ((int)v).ToString(CultureInfo.InvariantCulture) };
				else if (v is float) saved[entry.Key] = new[] { "f", ((float)v).ToString("R", CultureInfo.InvariantCulture) };
				else if (v is bool) saved[entry.Key] = new[] { "b", (bool)v ? "1" : "0" };
				else saved[entry.Key] = new[] { "s", (string)v };
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(saved));
		}

		// An absent key (or one of another type) reads as the type's default: null, 0, 0f, false.
		static T Get<T>(string key)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : default(T);
		}

		public static string GetString(string key) { return Get<string>(key); }
		public static int GetInt(string key) { return Get<int>(key); }
		public static float GetFloat(string key) { return Get<float>(key); }
		public static bool GetBool(string key) { return Get<bool>(key); }

		public static void SetString(string key, string value) { Values[key] = value; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetBool(string key, bool value) { Values[key] = value; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
	}
}
