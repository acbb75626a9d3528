// Stand-ins for Unity's static services: Application (level loading, language, network), Time,
// Debug (to the console), Input, Screen, SystemInfo and the iPhone/Android device settings.
// The host (example, tests) sets the device facts that a phone would give.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage { English = 10, French = 14, German = 15 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }
	public enum iPhoneGeneration { Unknown = 0, iPhone3GS = 3, iPad1Gen = 7, iPhone4 = 8, iPodTouch4Gen = 9 }
	public enum iPhoneKeyboardType { Default, ASCIICapable }

	public static class Application
	{
		/// <summary>
		/// This is always false here, as on a device; Unity gives true when running in the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get { return Engine.LevelIndex(loadedLevelName); } }

		// Loads happen at the end of the frame, as in Unity.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { Engine.pendingLevel = Engine.LevelName(index); }
		public static void LoadLevelAdditive(string name) { Engine.pendingAdditive.Add(name); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static TextWriter output = Console.Out;
		public static void Log(object message) { output.WriteLine(message); }
		public static void LogError(object message) { output.WriteLine("Error: " + message); }
	}

	public static class Input
	{
		public static int touchCount;
		public static readonly bool[] mouseButtons = new bool[3];
		public static readonly HashSet<string> keysHeld = new HashSet<string>();
		public static bool GetMouseButton(int button) { return mouseButtons[button]; }
		public static bool GetKey(string name) { return keysHeld.Contains(name); }
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// This is a fixed model name, unlike Unity, which reports the device's own; it starts with
		/// no "iPad".
		/// </summary>
		public static string deviceModel = "stand-in device";
		public static string deviceUniqueIdentifier = Environment.MachineName;
	}

	public static class iPhoneSettings
	{
		public static iPhoneGeneration generation = iPhoneGeneration.Unknown;
		public static bool screenCanDarken = true;
	}

	// The on-screen keyboard: the host types the text and presses done with Type(...).
	public class iPhoneKeyboard
	{
		public static iPhoneKeyboard current;
		public string text;
		public bool done { get; private set; }

		public static iPhoneKeyboard Open(string text) { return current = new iPhoneKeyboard { text = text ?? "" }; }
		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType keyboardType, bool autocorrection) { return Open(text); }
		public static bool visible { get { return current != null && !current.done; } }

		public static void Type(string typed)
		{
			current.text = typed;
			current.done = true;
		}
	}

	public static class GUI
	{
		// the label of the button the host clicks in the next OnGUI
		public static string clicked;
		public static bool Button(Rect position, string text) { return text == clicked; }
	}

	// The streamed-level content server can't be had: a download here just takes `seconds` of game time.
	public class WWW
	{
		public static float seconds = 2;
		// set by the host: the server fails each download with this error (a timeout, say); nothing is cached
		public static string failure;
		static readonly HashSet<string> s_cached = new HashSet<string>();
		readonly string m_key;
		readonly float m_start;

		WWW(string key) { m_key = key; m_start = Time.time; }

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url + "#" + version); }

		public float progress
		{
			get
			{
				float p = s_cached.Contains(m_key) ? 1 : Mathf.Min(1, (Time.time - m_start) / seconds);
				if (p >= 1 && failure == null) s_cached.Add(m_key);
				return p;
			}
		}
		public bool isDone { get { return progress >= 1; } }
		public string error { get { return isDone ? failure : null; } }

		internal static void ClearCache() { s_cached.Clear(); failure = null; }
		internal static bool Cached(string url, int version) { return s_cached.Contains(url + "#" + version); }
	}

	public static class Caching
	{
		public static bool IsVersionCached(string url, int version) { return WWW.Cached(url, version); }
	}
}
