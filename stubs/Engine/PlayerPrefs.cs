// Stand-in for Unity's PlayerPrefs: saved settings kept in one plain text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Saved ints, floats and strings by key. They live in one text file, a line each:
	/// key TAB type (i, f, s) TAB value, with backslash, tab and line breaks escaped. Every change
	/// rewrites the file, so the next start reads them back. Open chooses the file; until then the
	/// one in the user's config folder is used.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string path;

		/// <summary>
		/// Makes filePath the store and loads it if it exists (else the store starts empty).
		/// </summary>
		public static void Open(string filePath)
		{
			path = Path.GetFullPath(filePath);
			values.Clear();
			if (!File.Exists(path))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = Unescape(parts[0]);
				string text = Unescape(parts[2]);
				if (parts[1] == "i" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
				{
					values[key] = i;
				}
				else if (parts[1] == "f" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
				{
					values[key] = f;
				}
				else if (parts[1] == "s")
				{
					values[key] = text;
				}
			}
		}

		static void Load()
		{
			if (path == null)
			{
				string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				if (string.IsNullOrEmpty(folder))
				{
					folder = AppContext.BaseDirectory;
				}
				Open(Path.Combine(folder, "co-op-shooter", "prefs.txt"));
			}
		}

		/// <summary>
		/// Writes every key to the file.
		/// </summary>
		static void Save()
		{
			Load();
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string text = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				sb.Append(Escape(pair.Key)).Append('\t').Append(type).Append('\t').Append(Escape(text)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, sb.ToString());
		}

		static T Get<T>(string key, T defaultValue)
		{
			Load();
			return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		}

		static void Set(string key, object value)
		{
			Load();
			values[key] = value;
			Save();
		}

		public static int GetInt(string key) => Get(key, 0);
		public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
		public static float GetFloat(string key) => Get(key, 0f);
		public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
		public static string GetString(string key) => Get(key, "");
		public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");

		public static void DeleteKey(string key)
		{
			Load();
			if (values.Remove(key))
			{
				Save();
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					c = n == 't' ? '\t' : n == 'r' ? '\r' : n == 'n' ? '\n' : n;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
