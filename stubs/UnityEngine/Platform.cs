// Stand-in for the Unity engine's platform services (not the real engine): Application, device settings, PlayerPrefs in a file, Resources registry, ProjectSettings.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork,
	}

	public static class Application
	{
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// This is a fixed 720 that the host may set, whereas in Unity, Screen.height is read-only
		/// and reports the actual window height in pixels.
		/// </summary>
		public static int height { get; set; } = 720;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// This is a fixed 512 that the host may set, whereas Unity reports the device's real
		/// graphics memory and does not allow setting it.
		/// </summary>
		public static int graphicsMemorySize { get; set; } = 512;
	}

	public static class QualitySettings
	{
		public static int masterTextureLimit { get; set; }
	}

	// Lines "type<TAB>key<TAB>value" in the file that PLAYERPREFS names, else in the user's config folder.
	public static class PlayerPrefs
	{
		private static Dictionary<string, (string type, string value)> entries;
		private static string path;

		private static Dictionary<string, (string type, string value)> Entries
		{
			get
			{
				if (entries == null) Load();
				return entries;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Find(key, "int", out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Find(key, "string", out string v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "string", value ?? string.Empty); }

		public static void DeleteKey(string key)
		{
			Entries.Remove(key);
			Save();
		}

		private static bool Find(string key, string type, out string value)
		{
			value = null;
			if (!Entries.TryGetValue(key, out var entry) || entry.type != type) return false;
			value = entry.value;
			return true;
		}

		private static void Set(string key, string type, string value)
		{
			// Every change is written to the file immediately, unlike Unity on desktop, which
			// keeps changes in memory until PlayerPrefs.Save or quit.
			Entries[key] = (type, value);
			Save();
		}

		private static void Load()
		{
			path = Environment.GetEnvironmentVariable("PLAYERPREFS");
			if (string.IsNullOrEmpty(path))
			{
				string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				path = Path.Combine(folder, ProjectSettings.Get("productName") ?? "Unity", "PlayerPrefs.txt");
			}
			entries = new Dictionary<string, (string, string)>();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t', 3);
				if (parts.Length == 3) entries[Unescape(parts[1])] = (parts[0], Unescape(parts[2]));
			}
		}

		private static void Save()
		{
			var lines = new List<string>();
			foreach (var pair in entries) lines.Add(pair.Value.type + "\t" + Escape(pair.Key) + "\t" + Escape(pair.Value.value));
			string folder = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(folder);
			File.WriteAllLines(path, lines);
		}

		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n"); }

		private static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					sb.Append(s[i] == 'n' ? '\n' : s[i]);
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}
	}

	public static class Resources
	{
		private static readonly List<Object> assets = new List<Object>();

		// Not part of the engine's API: registers a prefab or asset that LoadAll returns.
		public static void Add(Object asset) { assets.Add(asset); }

		// The registered assets of type T, and the components of type T on registered GameObjects, in order; path is ignored.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var found = new List<T>();
			foreach (Object asset in assets)
			{
				if (!asset) continue;
				if (asset is T match) found.Add(match);
				else if (asset is GameObject go)
				{
					foreach (Component c in go.components)
					{
						if (c is T component && c.IsAlive) found.Add(component);
					}
				}
			}
			return found.ToArray();
		}
	}

	// What the player build would carry: Resources/ProjectSettings.txt beside the program, key=value lines.
	internal static class ProjectSettings
	{
		private static Dictionary<string, string> values;

		internal static string Get(string key)
		{
			if (values == null)
			{
				values = new Dictionary<string, string>();
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", "ProjectSettings.txt");
				if (File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
					}
				}
			}
			return values.TryGetValue(key, out string value) ? value : null;
		}
	}
}
