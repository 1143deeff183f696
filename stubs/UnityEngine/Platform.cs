// Stand-in for the Unity engine's device side: application, input, screen, prefs, resources and vibration.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage { Chinese, Czech, Danish, English, Finnish, French, German, Greek, Hungarian, Indonesian, Italian, Japanese, Korean, Norwegian, Polish, Portuguese, Romanian, Russian, Spanish, Swedish, Thai, Turkish }
	public enum KeyCode { None, Escape }
	public enum SleepTimeout { NeverSleep = -1 }

	public static class Application
	{
		public static string loadedLevelName = "";
		// The machine's language, as a device reports it: French where LANG starts with "fr", else English.
		public static SystemLanguage systemLanguage = (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("fr") ? SystemLanguage.French : SystemLanguage.English;
		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		public static void LoadLevelAsync(string name) { Engine.RequestScene(name); }
		public static void OpenURL(string url) { Console.WriteLine("open URL " + url); }
		public static void Quit() { Engine.quit = true; }
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("vibrate"); }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
		public static int sleepTimeout;
	}

	public struct Touch
	{
		public Vector2 position;
	}

	// Set by the host for the frames it runs.
	public static class Input
	{
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Touch? touch;

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
		public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
		public static Touch GetTouch(int index) { return touch.Value; }
	}

	// Ints and floats kept in one text file, a line a key: kind, key and value separated by tabs.
	public static class PlayerPrefs
	{
		static Dictionary<string, (char, string)> values;

		static string Path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; } }

		static Dictionary<string, (char, string)> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, (char, string)>();
				if (File.Exists(Path))
					foreach (string line in File.ReadAllLines(Path))
					{
						string[] parts = line.Split('\t', 3);
						if (parts.Length == 3) values[parts[1]] = (parts[0][0], parts[2]);
					}
				return values;
			}
		}

		// Forgets what is in memory, so the next read comes from the file.
		public static void Reload() { values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void SetInt(string key, int value) { Values[key] = ('i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Values[key] = ('f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out var v) && v.Item1 == 'i' ? int.Parse(v.Item2, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0)
		{
			return Values.TryGetValue(key, out var v) && v.Item1 == 'f' ? float.Parse(v.Item2, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static void Save()
		{
			var lines = new List<string>();
			foreach (var pair in Values) lines.Add(pair.Value.Item1 + "\t" + pair.Key + "\t" + pair.Value.Item2);
			File.WriteAllLines(Path, lines);
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public class Texture : Object
	{
	}

	// Loads from the Resources folder beside the built game, a path matching a file's path without its last extension.
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(TextAsset)); }

		public static Object Load(string path, Type type)
		{
			string root = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(root)) return null;
			foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
			{
				string relative = System.IO.Path.GetRelativePath(root, file).Replace('\\', '/');
				string stem = relative.Contains('.') ? relative.Substring(0, relative.LastIndexOf('.')) : relative;
				if (stem == path) return new TextAsset { name = path, bytes = File.ReadAllBytes(file) };
			}
			return null;
		}
	}
}
