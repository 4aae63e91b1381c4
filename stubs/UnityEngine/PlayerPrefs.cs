/*
 * Unity engine stand-in: PlayerPrefs, a dictionary kept in a file (UNITY_PLAYERPREFS, default
 * ~/.config/unity-playerprefs.txt), one "<i|s> <tab> key <tab> value" line per entry.
 * Loaded at first use; written by Save and by Application.Quit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		internal static string FilePath
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
				return !string.IsNullOrEmpty(env) ? env
					: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity-playerprefs.txt");
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						int i;
						string key = Unescape(p[1]);
						// Only int (i) and string (s) entries are read and written; Unity's
						// PlayerPrefs also holds floats, which this stub has no entry kind for.
						if (p[0] == "i" && int.TryParse(p[2], out i)) prefs[key] = i;
						else if (p[0] == "s") prefs[key] = Unescape(p[2]);
					}
				return prefs;
			}
		}

		internal static void Reload() { prefs = null; }

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void Save()
		{
			if (prefs == null) return;
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> p in prefs)
				b.Append(p.Value is int ? "i" : "s").Append('\t').Append(Escape(p.Key)).Append('\t')
					.Append(p.Value is int ? p.Value.ToString() : Escape((string)p.Value)).Append('\n');
			string dir = Path.GetDirectoryName(FilePath);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, b.ToString());
		}
	}
}
