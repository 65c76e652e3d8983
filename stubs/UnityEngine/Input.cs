// Stand-in for the Unity engine (written for this project): Input, filled by the host for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
	}

	public static class Input
	{
		static readonly List<Touch> next = new List<Touch>();
		static Touch[] now = new Touch[0];
		static readonly HashSet<KeyCode> keysUpNext = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static Vector3? mouseNext;
		static bool mouseDown;
		static Vector3 mousePos;

		// ---- host injection (applies to the next frame only) ----
		public static void AddTouch(int fingerId, TouchPhase phase, Vector2 position, Vector2 deltaPosition) =>
			next.Add(new Touch { fingerId = fingerId, phase = phase, position = position, deltaPosition = deltaPosition });
		// Button 0 goes down on the next frame (GetMouseButtonDown) and up on the frame after it.
		public static void PressMouse(Vector3 position) => mouseNext = position;
		// GetKeyUp(key) is true on the next frame.
		public static void ReleaseKey(KeyCode key) => keysUpNext.Add(key);

		internal static void Reset() { next.Clear(); now = new Touch[0]; keysUpNext.Clear(); keysUp.Clear(); mouseNext = null; mouseDown = false; mousePos = Vector3.zero; }
		internal static void BeginFrame()
		{
			now = next.ToArray(); next.Clear();
			keysUp.Clear(); keysUp.UnionWith(keysUpNext); keysUpNext.Clear();
			mouseDown = mouseNext.HasValue;
			if (mouseDown) mousePos = mouseNext.Value;
			mouseNext = null;
		}

		public static int touchCount => now.Length;
		public static Touch GetTouch(int index) => now[index];
		public static Vector3 mousePosition => mousePos;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}
}
