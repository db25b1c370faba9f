// Stand-in for the Unity engine: input. The stand-in player sets the mouse, keys and tilt from typed
// commands; a press or a release, and a key going down, last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }

	public enum TouchPhase { Began, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Vector3 mouse, tilt;
		static bool button, down, up;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		/// <summary>
		/// No touch is ever reported in this stub, unlike Unity on a touch device.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Vector3 mousePosition { get { return mouse; } }
		public static Vector3 acceleration { get { return tilt; } }
		public static bool GetMouseButton(int b) { return b == 0 && button; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// Every axis reads 0 here, unlike Unity, which reads the named input axis.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }

		internal static void Press(Vector3 position) { mouse = position; button = down = true; }
		internal static void Move(Vector3 position) { mouse = position; }
		internal static void Release(Vector3 position) { mouse = position; button = false; up = true; }
		internal static void Key(KeyCode key) { keys.Add(key); }
		internal static void Tilt(Vector3 value) { tilt = value; }
		internal static void EndFrame() { down = up = false; keys.Clear(); }
		internal static void Reset() { EndFrame(); button = false; mouse = tilt = Vector3.zero; }
	}
}
