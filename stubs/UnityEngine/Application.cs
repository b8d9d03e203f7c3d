// Stand-in for Unity's engine (Application, Debug, Time, Screen, Input, KeyCode, Touch): the player's settings, log, clock and injected input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace UnityEngine
{
	public enum SystemLanguage { English = 10, Unknown = 42 }

	public sealed class Application
	{
		private static string s_DataPath;

		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// A fixed value here, where Unity returns the identifier set for the built app.
		/// </summary>
		public static string bundleIdentifier { get { return "com.example.footballapp"; } }
		/// <summary>
		/// Always English here, where Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		// GAME_DATA, else ~/.footballquiz; created if missing.
		public static string persistentDataPath
		{
			get
			{
				// Read each time, so a new GAME_DATA (a test's fresh folder) takes effect.
				string dir = Environment.GetEnvironmentVariable("GAME_DATA");
				if (string.IsNullOrEmpty(dir))
					dir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".footballquiz");
				if (s_DataPath != dir)
				{
					System.IO.Directory.CreateDirectory(dir);
					s_DataPath = dir;
				}
				return s_DataPath;
			}
		}

		public static void OpenURL(string url)
		{
			// Only logs the address and opens nothing, unlike Unity, which hands it to the system.
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit()
		{
			EngineHost.Quit();
		}

		public static void LoadLevel(string name)
		{
			EngineHost.LoadScene(name);
		}
	}

	// Each call writes one line to standard output.
	public sealed class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("WARNING: ", message); }
		public static void LogError(object message) { Write("ERROR: ", message); }

		public static void LogException(Exception exception)
		{
			string where = exception.StackTrace?.Split('\n')[0].Trim();
			Write("ERROR: ", exception.GetType().Name + ": " + exception.Message + (where != null ? " (" + where + ")" : ""));
		}

		private static void Write(string prefix, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			// Line breaks in a message are folded into " | " so each call stays on one output
			// line, whereas Unity's console keeps multi-line messages.
			Console.Out.WriteLine(prefix + text.Replace("\r", "").Replace("\n", " | "));
		}
	}

	public sealed class Time
	{
		private static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		private static double s_Time, s_LastReal;

		public static float time { get { return (float)s_Time; } }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }

		// Wall time, or the stepped game time while EngineHost.FixedStep is set.
		public static float realtimeSinceStartup
		{
			get { return EngineHost.FixedStep > 0 ? (float)s_Time : (float)s_Clock.Elapsed.TotalSeconds; }
		}

		internal static void BeginFrame(float step)
		{
			double now = s_Clock.Elapsed.TotalSeconds;
			double dt = step > 0 ? step : Math.Min(now - s_LastReal, 1.0 / 3); // Unity's maximumDeltaTime
			s_LastReal = now;
			s_Time += dt;
			deltaTime = (float)dt;
			frameCount++;
		}

		internal static void Reset()
		{
			s_Time = 0;
			deltaTime = 0;
			frameCount = 0;
			s_Clock.Restart();
			s_LastReal = 0;
		}
	}

	public sealed class Screen
	{
		/// <summary>
		/// A fixed 720 by 1280 here, where Unity reports the real display or window size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	// Keys and mouse buttons pressed through EngineHost are down for one frame and up the next; in a chord
	// (e.g. LeftControl+Alpha1) the modifiers stay held one frame longer, so they are still down when the key goes up.
	public sealed class Input
	{
		private static HashSet<KeyCode> s_Pending = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>(), s_Held = new HashSet<KeyCode>(), s_Hold = new HashSet<KeyCode>();
		private static HashSet<int> s_MousePending = new HashSet<int>(), s_MouseDown = new HashSet<int>(), s_MouseUp = new HashSet<int>();

		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// No touches are ever reported here, unlike Unity on a touch device.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		public static bool GetKey(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key) && !s_Held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyByName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyByName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyByName(name)); }
		public static bool GetMouseButton(int button) { return s_MouseDown.Contains(button); }
		/// <summary>
		/// A mouse press lasts one frame here, so GetMouseButtonDown and GetMouseButton always
		/// agree, unlike Unity, where GetMouseButton stays true while the button is held.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return s_MouseDown.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return s_MouseUp.Contains(button); }

		// Unity's key names: "a", "1", "escape", "left ctrl" ...
		public static KeyCode KeyByName(string name)
		{
			string n = name.Trim().ToLowerInvariant();
			if (n.Length == 1 && char.IsDigit(n[0]))
				return KeyCode.Alpha0 + (n[0] - '0');
			n = n.Replace("ctrl", "control").Replace(" ", "").Replace("enter", "return");
			foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
				if (k.ToString().ToLowerInvariant() == n)
					return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		internal static void Press(KeyCode[] keys) { s_Pending.UnionWith(keys); }
		internal static void PressMouse(int button) { s_MousePending.Add(button); }

		internal static void BeginFrame()
		{
			s_Held = s_Hold;
			s_Hold = new HashSet<KeyCode>(s_Pending.Any(k => !IsModifier(k)) ? s_Pending.Where(IsModifier) : new KeyCode[0]);
			s_Up = new HashSet<KeyCode>(s_Down.Except(s_Pending).Except(s_Held));
			s_Down = new HashSet<KeyCode>(s_Pending.Union(s_Held));
			s_Pending = new HashSet<KeyCode>();
			s_MouseUp = s_MouseDown;
			s_MouseDown = s_MousePending;
			s_MousePending = new HashSet<int>();
		}

		private static bool IsModifier(KeyCode k)
		{
			string n = k.ToString();
			return n.EndsWith("Control") || n.EndsWith("Shift") || n.EndsWith("Alt") || n.EndsWith("Command");
		}

		internal static void Reset()
		{
			s_Held.Clear();
			s_Hold.Clear();
			s_Pending.Clear();
			s_Down.Clear();
			s_Up.Clear();
			s_MousePending.Clear();
			s_MouseDown.Clear();
			s_MouseUp.Clear();
			mousePosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Only a subset of Unity's KeyCode values is defined; names outside it fail to parse in
	/// KeyByName and in the player's key command.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}
}
