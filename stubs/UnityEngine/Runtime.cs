// Stand-in for UnityEngine's runtime services: Time (simulated, 60 frames a second), Debug,
// PlayerPrefs (kept in a file beside the program, read at first use and written on each change),
// Application (level loading), Resources (the host's assets), TextAsset, Screen and Input (fed by the host).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public sealed class Time
	{
		public static float deltaTime { get { return 1f / 60; } }
		public static float smoothDeltaTime { get { return 1f / 60; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get { return (float)Engine.time; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine.time - Engine.levelStart); } }
		public static float realtimeSinceStartup { get { return (float)Engine.time; } }
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public sealed class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public sealed class PlayerPrefs
	{
		/// <summary>The saves: one key a line, with its type and value, beside the program.</summary>
		public static readonly string SaveFile = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, object> values;
		static Dictionary<string, object> Values { get { return values ?? (values = Load()); } }
		static Dictionary<string, object> Load()
		{
			Dictionary<string, object> loaded = new Dictionary<string, object>();
			if (File.Exists(SaveFile))
				foreach (string[] f in File.ReadAllLines(SaveFile).Select(l => l.Split('\t')))
					loaded[f[0]] = f[1] == "int" ? int.Parse(f[2], CultureInfo.InvariantCulture) : f[1] == "float" ? (object)float.Parse(f[2], CultureInfo.InvariantCulture) : f[2];
			return loaded;
		}
		static void Set(string key, object value)
		{
			Values[key] = value;
			File.WriteAllLines(SaveFile, values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		}
		static T Get<T>(string key, T otherwise) { object v; return Values.TryGetValue(key, out v) && v is T ? (T)v : otherwise; }
		public static int GetInt(string key) { return Get(key, 0); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key) { return Get(key, string.Empty); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void DeleteAll() { Values.Clear(); File.Delete(SaveFile); }
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	public sealed class Application
	{
		public static string loadedLevelName { get; internal set; } = string.Empty;
		public static int targetFrameRate;
		/// <summary>The game is built for Android; the host may say otherwise.</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/') + "/Data"; } }
		/// <summary>Loads the level at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
	}

	public sealed class Resources
	{
		public static Object Load(string path) { Object asset; return Engine.assets.TryGetValue(path, out asset) ? asset : null; }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public sealed class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public enum KeyCode { None, LeftBracket, RightBracket }

	public sealed class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
		public static float GetAxis(string axisName) { float v; return Engine.axes.TryGetValue(axisName, out v) ? v : 0; }
	}
}
