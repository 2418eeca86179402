// Stands in for UnityEngine's player services: Time, Random, Screen, Input, Application, PlayerPrefs,
// Debug, SystemInfo, and the Android bridge (which, with no Java VM here, always throws).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Frame-driven: advances only in Engine.Step.</summary>
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1;
		internal static float realDelta;
	}

	public static class Random
	{
		static System.Random r = new System.Random(0);
		public static float value => (float)r.NextDouble();
		/// <summary>A float in [min, max].</summary>
		public static float Range(float min, float max) => min + (float)r.NextDouble() * (max - min);
		/// <summary>An int in [min, max): max is excluded.</summary>
		public static int Range(int min, int max) => max <= min ? min : r.Next(min, max);
	}

	public static class Screen
	{
		public static int width => 720;
		public static int height => 1280;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Set each frame by the host through Engine.Touch and Engine.Key.</summary>
	public static class Input
	{
		internal static Touch[] current = new Touch[0];
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static Touch[] touches => (Touch[])current.Clone();
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>$UNITY_PERSISTENT_DATA_PATH, else LocalApplicationData/KnifeGame; created when missing.</summary>
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "KnifeGame");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		/// <summary>Loads over two seconds of frames (progress up to 0.9, then done): the switch destroys
		/// every root object not kept by DontDestroyOnLoad.</summary>
		public static AsyncOperation LoadLevelAsync(string name) => Engine.BeginLoad(name);

		public static void Quit() => Engine.QuitRequested = true;
	}

	/// <summary>Kept in persistentDataPath/PlayerPrefs.txt, written by Save (the player also saves when it quits).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> map;

		static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, object> Map
		{
			get
			{
				if (map != null) return map;
				map = new Dictionary<string, object>();
				if (System.IO.File.Exists(File))
					foreach (var line in System.IO.File.ReadAllLines(File))
					{
						var f = line.Split('\t');
						if (f.Length < 3) continue;
						string k = Unescape(f[0]), v = Unescape(f[2]);
						map[k] = f[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return map;
			}
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
				if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
				else b.Append(s[i]);
			return b.ToString();
		}

		static T Get<T>(string key, T def) => Map.TryGetValue(key, out var v) && v is T t ? t : def;
		static void Set(string key, object value) => Map[key] = value;

		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static bool HasKey(string key) => Map.ContainsKey(key);
		public static void DeleteKey(string key) => Map.Remove(key);
		public static void Save() =>
			System.IO.File.WriteAllLines(File, Map.Select(kv => Escape(kv.Key) + "\t" + (kv.Value is int ? "i" : "s") + "\t" +
				Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
	}

	/// <summary>Writes to Engine.Log (stderr by default), not to the game's output.</summary>
	public static class Debug
	{
		public static void Log(object message) => Engine.Log.WriteLine("[log] " + message);
		public static void LogError(object message) => Engine.Log.WriteLine("[error] " + message);
	}

	/// <summary>Reports a high-end device.</summary>
	public static class SystemInfo
	{
		public static int processorCount => 8;
		public static int systemMemorySize => 8192;
	}

	/// <summary>Throws on construction: there is no Java VM off Android.</summary>
	public class AndroidJavaObject
	{
		internal AndroidJavaObject() { }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) => default;
		public T GetStatic<T>(string fieldName) => default;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) => throw new Exception("AndroidJavaClass " + className + ": no Java VM");
	}
}
