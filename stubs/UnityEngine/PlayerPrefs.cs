// Stand-in for Unity's PlayerPrefs: Unity itself can't run here. Save keeps them in PlayerPrefs.txt beside the
// running program, one "type<TAB>key<TAB>value" a line, and the next run reads them back.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

		static PlayerPrefs()
		{
			if (!File.Exists(path))
				return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] field = line.Split('\t', 3);
				if (field[0] == "int")
					ints[field[1]] = int.Parse(field[2]);
				else
					strings[field[1]] = field[2];
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			return ints.TryGetValue(key, out int value) ? value : defaultValue;
		}

		/// <summary>
		/// Kept only in memory until Save writes the file; Unity also saves PlayerPrefs when the
		/// application quits, which this stub never does.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}

		public static string GetString(string key)
		{
			return strings.TryGetValue(key, out string value) ? value : "";
		}

		public static void SetString(string key, string value)
		{
			strings[key] = value;
		}

		public static void DeleteAll()
		{
			ints.Clear();
			strings.Clear();
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (var pair in ints)
				lines.Add("int\t" + pair.Key + "\t" + pair.Value);
			foreach (var pair in strings)
				lines.Add("string\t" + pair.Key + "\t" + pair.Value);
			File.WriteAllLines(path, lines);
		}
	}
}
