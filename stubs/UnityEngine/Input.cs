// Stand-in for the Unity engine's Input (UnityEngine): keys, axes and tilt fed by the host (EngineHost.PressKey, SetAxis,
// SetAcceleration). A pressed key reads as down (and held) during the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319
	}

	public static class Input
	{
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector3 accel = new Vector3(0f, 0f, -1f);

		/// The name the string overloads use: "escape", "space", "return", "a", "1", "left" ...
		internal static string KeyName(KeyCode k)
		{
			if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) return ((int)k - 48).ToString();
			switch (k)
			{
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.RightArrow: return "right";
				case KeyCode.LeftArrow: return "left";
				default: return k.ToString().ToLowerInvariant();
			}
		}
		static bool Named(string name)
		{
			foreach (KeyCode k in pressed) if (KeyName(k) == name) return true;
			return false;
		}

		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		public static bool GetKeyDown(string name) { return Named(name); }
		public static bool GetKey(KeyCode key) { return pressed.Contains(key); }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static Vector3 acceleration { get { return accel; } }
	}
}
