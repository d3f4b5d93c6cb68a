// Stands in for the Unity engine's Time, Debug, PlayerPrefs (in memory), Screen and immediate-mode GUI (the text field returns what the host typed).

namespace UnityEngine
{
	// Advanced by Host.Step: a fixed frame of Host.FrameTime seconds.
	public static class Time
	{
		public static float time { get { return (float)Host.time; } }
		public static float deltaTime { get { return Host.FrameTime; } }
		public static int frameCount { get { return Host.frame; } }
	}

	// Writes each message as one line through Host.Log.
	public static class Debug
	{
		public static void Log (object message) { Host.Log(message == null ? "Null" : message.ToString()); }
		public static void LogError (object message) { Log("Error: " + message); }
	}

	// Kept in memory for the run (Host.Reset clears it).
	public static class PlayerPrefs
	{
		static T Get<T> (string key, T defaultValue) { object v; return Host.prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static int GetInt (string key) { return Get(key, 0); }
		public static int GetInt (string key, int defaultValue) { return Get(key, defaultValue); }
		public static void SetInt (string key, int value) { Host.prefs[key] = value; }
		public static string GetString (string key) { return Get(key, ""); }
		public static string GetString (string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetString (string key, string value) { Host.prefs[key] = value; }
		public static bool HasKey (string key) { return Host.prefs.ContainsKey(key); }
		public static void Save () { }
	}

	// A landscape phone screen.
	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
	}

	public class GUISkin
	{
		public GUIStyle textField = new GUIStyle();
	}

	// Nothing is drawn; the text field returns Host.TypedText once the host has typed.
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static string TextField (Rect position, string text) { return Host.TypedText ?? text; }
	}
}
