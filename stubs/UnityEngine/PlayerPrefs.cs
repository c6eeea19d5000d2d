// Stand-in for the Unity engine's PlayerPrefs (UnityEngine): int and string values kept in
// <persistentDataPath>/PlayerPrefs.json, written on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, object> Values
		{
			get
			{
				string f = FilePath;
				if (values == null || loadedFrom != f)
				{
					loadedFrom = f;
					values = File.Exists(f) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(f)) : null;
					if (values == null) values = new Dictionary<string, object>();
				}
				return values;
			}
		}
		internal static void Forget() { values = null; loadedFrom = null; }

		/// <summary>
		/// Every change writes the file at once; Unity keeps changes in memory until Save is called
		/// or the application quits.
		/// </summary>
		static void Set(string key, object v) { Values[key] = v; Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }

		public static void SetInt(string key, int value) { Set(key, (long)value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is long l ? (int)l : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
	}
}
