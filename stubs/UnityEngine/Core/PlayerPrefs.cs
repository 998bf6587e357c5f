// Stand-in for Unity's PlayerPrefs (UnityEngine), for running the game off-engine: the values persist to
// PlayerPrefs.json in Application.persistentDataPath, written at each change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> sValues;
		static string sFile;

		static Dictionary<string, string> Values
		{
			get
			{
				string aFile = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (sValues == null || sFile != aFile)
				{
					sFile = aFile;
					sValues = File.Exists(aFile)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(aFile)) ?? new Dictionary<string, string>()
						: new Dictionary<string, string>();
				}
				return sValues;
			}
		}

		public static void Save()
		{
			string aJson = JsonSerializer.Serialize(Values);
			Directory.CreateDirectory(Path.GetDirectoryName(sFile));
			File.WriteAllText(sFile, aJson);
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
			// Every SetString writes the whole file at once, while Unity keeps changes in memory
			// until Save is called or the application quits.
			Save();
		}
	}
}
