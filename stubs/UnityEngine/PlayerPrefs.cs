// Stand-ins for Unity's PlayerPrefs (kept in memory; the host loads and saves them to a file, as a
// device keeps them) and Resources (text files in Resources/ beside the program).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_prefs = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { s_prefs[key] = value; }
		public static void SetFloat(string key, float value) { s_prefs[key] = value; }
		public static void SetString(string key, string value) { s_prefs[key] = value ?? ""; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return s_prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { object v; return s_prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return s_prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return s_prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { s_prefs.Remove(key); }
		public static void DeleteAll() { s_prefs.Clear(); }

		// One line a key: type, key and value, tab separated, with \ \t \n escaped.
		public static void SaveTo(string path)
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in s_prefs)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string value = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString();
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(path, sb.ToString());
		}

		public static void LoadFrom(string path)
		{
			s_prefs.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string key = Unescape(f[1]), value = Unescape(f[2]);
				if (f[0] == "i") s_prefs[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (f[0] == "f") s_prefs[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else s_prefs[key] = value;
			}
		}

		/// <summary>
		/// Escaping tab and newline keeps each entry on one line with exactly three tab-separated
		/// fields, which LoadFrom needs. For example, a key holding a tab is written as a backslash
		/// followed by the letter t.
		/// </summary>
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}
	}

	public static class Resources
	{
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path, Type systemTypeInstance)
		{
			// Only TextAssets are found here, from .csv or .txt files under folder. Unity also
			// loads other asset types and other text extensions such as .bytes.
			if (systemTypeInstance != typeof(TextAsset)) return null;
			foreach (string ext in new[] { ".csv", ".txt" })
			{
				string file = Path.Combine(folder, path + ext);
				if (File.Exists(file)) return new TextAsset(Path.GetFileName(path), File.ReadAllText(file));
			}
			return null;
		}

		// Nothing is held in memory here beyond what the scripts keep.
		public static void UnloadUnusedAssets() { }
	}
}
