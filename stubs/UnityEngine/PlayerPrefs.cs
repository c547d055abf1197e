// Stand-in for UnityEngine.PlayerPrefs: kept in a small file under Application.persistentDataPath,
// written on each change and read again whenever that path changes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();
		static string loadedFrom;

		/// <summary>
		/// Unity keeps prefs in a platform store such as the registry or a plist, not in a file in
		/// this folder.
		/// </summary>
		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Prefs {
			get {
				if (loadedFrom != FilePath) {
					loadedFrom = FilePath;
					prefs.Clear ();
					if (File.Exists (loadedFrom)) {
						foreach (string line in File.ReadAllLines (loadedFrom)) {
							string[] p = line.Split ('\t');
							if (p.Length != 3)
								continue;
							string key = Uri.UnescapeDataString (p [1]), val = Uri.UnescapeDataString (p [2]);
							if (p [0] == "i")
								prefs [key] = int.Parse (val);
							else if (p [0] == "f")
								prefs [key] = float.Parse (val, System.Globalization.CultureInfo.InvariantCulture);
							else
								prefs [key] = val;
						}
					}
				}
				return prefs;
			}
		}

		static T Get<T> (string key, T defaultValue)
		{
			object v;
			return Prefs.TryGetValue (key, out v) && v is T ? (T)v : defaultValue;
		}

		static void Set (string key, object value)
		{
			Prefs [key] = value;
			// This writes to disk on every change, whereas Unity keeps changes in memory until
			// Save or a normal quit.
			Save ();
		}

		public static int GetInt (string key, int defaultValue = 0) { return Get (key, defaultValue); }
		public static string GetString (string key, string defaultValue = "") { return Get (key, defaultValue); }
		public static void SetInt (string key, int value) { Set (key, value); }
		public static void SetString (string key, string value) { Set (key, value ?? ""); }
		public static bool HasKey (string key) { return Prefs.ContainsKey (key); }

		public static void Save ()
		{
			var lines = new List<string> ();
			foreach (var kv in Prefs) {
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string val = kv.Value is float ? ((float)kv.Value).ToString ("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString ();
				lines.Add (type + "\t" + Uri.EscapeDataString (kv.Key) + "\t" + Uri.EscapeDataString (val));
			}
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllLines (FilePath, lines);
		}
	}
}
