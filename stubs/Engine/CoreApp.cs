// Engine stand-in: the device side (Input, Screen, Application, SystemLanguage, Resources, PlayerPrefs), driven by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum TouchPhase { Began, Ended }

	/// <summary>One finger on the screen.</summary>
	public struct Touch
	{
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { Escape = 27 }

	/// <summary>Mouse and keys as the host sets them; button and key edges hold for one frame. No touches.</summary>
	public static class Input
	{
		static Vector3 mouse;
		static bool held, pressed, released, down, up;
		static readonly HashSet<KeyCode> keyLatch = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>();

		/// <summary>Host: moves the pointer (screen pixels) and sets the left button.</summary>
		public static void SetMouse(Vector3 screenPos, bool held)
		{
			mouse = screenPos;
			if (held && !Input.held) pressed = true;
			if (!held && Input.held) released = true;
			Input.held = held;
		}
		/// <summary>Host: the key goes down and up within the next frame.</summary>
		public static void PressKey(KeyCode key) { keyLatch.Add(key); }

		internal static void Reset() { mouse = Vector3.zero; held = pressed = released = down = up = false; keyLatch.Clear(); keysNow.Clear(); }
		internal static void BeginFrame()
		{
			down = pressed; up = released; pressed = released = false;
			keysNow.Clear(); keysNow.UnionWith(keyLatch); keyLatch.Clear();
		}

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetMouseButton(int button) { return button == 0 && (held || down); }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static bool GetKeyUp(KeyCode key) { return keysNow.Contains(key); }
	}

	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	/// <summary>Values for Screen.sleepTimeout.</summary>
	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>The display: 480x800 portrait, the size the game's UI was laid out for.</summary>
	public static class Screen
	{
		public static int width { get; private set; } = 480;
		public static int height { get; private set; } = 800;
		public static float dpi { get; set; } = 320f;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9,
		English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Hungarian = 18,
		Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27,
		Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
		Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
	}

	/// <summary>The running app: scene loading by name or build index, data path, URLs, quit.</summary>
	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static string version = "1.0";
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }

		public static string loadedLevelName { get; internal set; } = "";
		internal static bool quitRequested;

		/// <summary>Loads the scene at the next frame start (objects not kept by DontDestroyOnLoad go).</summary>
		public static void LoadLevel(string name) { EngineHost.QueueLoad(EngineHost.SceneIndex(name), false); }
		public static void LoadLevel(int index) { EngineHost.QueueLoad(index, false); }
		/// <summary>Adds the scene to the current ones at the next frame start; isDone afterwards.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return EngineHost.QueueLoad(index, true); }

		public static void OpenURL(string url) { EngineHost.Log("OpenURL " + url); }
		public static void Quit()
		{
			if (quitRequested) return;
			quitRequested = true;
			EngineHost.Log("Application.Quit");
		}
	}

	/// <summary>Asset loading: nothing is packed, so loads find nothing.</summary>
	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	/// <summary>Saved key/values, kept in the file given to EngineHost.Reset (written on Save and at the end of a frame when changed).</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;
		static bool dirty;

		internal static void Load(string path)
		{
			values.Clear(); dirty = false; file = path;
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				if (p[0] == "i") values[key] = int.Parse(v);
				else values[key] = v;
			}
		}
		internal static void Flush() { if (dirty) Save(); }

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

		static void Set(string key, object v) { values[key] = v; dirty = true; }
		static T Get<T>(string key, T def) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : def; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (values.Remove(key)) dirty = true; }
		/// <summary>Writes every key to the prefs file.</summary>
		public static void Save()
		{
			dirty = false;
			if (file == null) return;
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values)
			{
				b.Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.ToString())).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllText(file, b.ToString());
		}
	}
}
