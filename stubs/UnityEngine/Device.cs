// Plain stand-in of the Unity engine's device, time, input and storage classes (the phone that runs
// the app is not rebuilt): plain values that the host sets, and player prefs kept in a file.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Vector4 {
		public float x, y, z, w;
		public Vector4 (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Color {
		public float r, g, b, a;
	}

	public class Texture2D : Object {
		public byte[] bytes;
	}

	public class CanvasRenderer : Component { }

	public class Animator : Behaviour {
		public string state;
		public void Play (string stateName) { state = stateName; }
	}

	public enum KeyCode { None, Escape }

	/// <summary>
	/// The host sets each input for one frame; the frame's end clears it.
	/// </summary>
	public static class Input {
		public static KeyCode keyUp;
		public static bool buttonDown, buttonUp;
		public static Vector3 mousePosition;

		public static bool GetKeyUp (KeyCode key) { return keyUp == key; }
		public static bool GetButtonDown (string button) { return buttonDown && button == "Fire1"; }
		public static bool GetButtonUp (string button) { return buttonUp && button == "Fire1"; }

		internal static void clear () { keyUp = KeyCode.None; buttonDown = buttonUp = false; }
	}

	public static class Time {
		public static float time;
	}

	public enum ScreenOrientation { Portrait, Landscape }

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Screen {
		public static ScreenOrientation orientation;
		public static int sleepTimeout;
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>
		/// PERSISTENT_DATA_PATH, else a folder under the user's home.
		/// </summary>
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable ("PERSISTENT_DATA_PATH") ?? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".storyportal");
				Directory.CreateDirectory (path);
				return path;
			}
		}

		public static void LoadLevel (string name) { Engine.nextScene = name; }
		public static void Quit () { Engine.running = false; }
		public static void OpenURL (string url) { Console.WriteLine ("open " + url); }
	}

	public static class PlayerPrefs {
		static string file { get { return Path.Combine (Application.persistentDataPath, "prefs.txt"); } }

		static string[] lines () { return File.Exists (file) ? File.ReadAllLines (file) : new string[0]; }

		public static bool HasKey (string key) { return lines ().Any (l => l.StartsWith (key + "=")); }

		public static void SetInt (string key, int value) {
			File.WriteAllLines (file, lines ().Where (l => !l.StartsWith (key + "=")).Append (key + "=" + value));
		}
	}

	public static class Debug {
		public static void Log (object message) { Console.Error.WriteLine (message); }
	}
}
