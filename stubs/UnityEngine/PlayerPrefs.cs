// Stand-in for the Unity engine: PlayerPrefs, kept in playerprefs.json under the data folder (not Unity's code; written from the game's calls).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store s_Store;

		static string FilePath { get { return Path.Combine(EngineHost.DataPath, "playerprefs.json"); } }

		static Store Prefs
		{
			get
			{
				if (s_Store == null)
				{
					string path = FilePath;
					s_Store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
				}
				return s_Store;
			}
		}

		/// <summary>Forgets what was read, so the next call reads the file again (EngineHost.Reset).</summary>
		public static void Reload() { s_Store = null; }

		public static int GetInt(string key, int defaultValue = 0) { return Prefs.ints.TryGetValue(key, out var v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Prefs.strings.TryGetValue(key, out var v) ? v : defaultValue; }

		public static void SetInt(string key, int value)
		{
			Remove(key);
			Prefs.ints[key] = value;
			Save();
		}

		public static void SetString(string key, string value)
		{
			Remove(key);
			Prefs.strings[key] = value ?? "";
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(EngineHost.DataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs, new JsonSerializerOptions { WriteIndented = true }));
		}

		static void Remove(string key)
		{
			Prefs.ints.Remove(key);
			Prefs.strings.Remove(key);
		}
	}
}
