// Stand-in for UnityEngine.Input and KeyCode: axes and key presses the host sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		LeftShift = 304, LeftControl = 306
	}

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode> ();

		public static float GetAxis (string axisName)
		{
			float v;
			return axes.TryGetValue (axisName, out v) ? v : 0f;
		}

		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }

		// Host: an axis keeps its value until set again.
		public static void SetAxis (string axisName, float value) { axes [axisName] = Mathf.Clamp (value, -1f, 1f); }

		// Host: the key is down during the next frame only.
		public static void PressKey (KeyCode key) { down.Add (key); }

		internal static void Reset ()
		{
			axes.Clear ();
			down.Clear ();
		}

		internal static void EndFrame () { down.Clear (); }
	}
}
