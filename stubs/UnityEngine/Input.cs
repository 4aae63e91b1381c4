/*
 * Unity engine stand-in: Input. Its state is set by the host through EnginePlayer, one frame at a time:
 * what is queued is applied when the next frame begins; the down/up flags and inputString last one frame.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, KeypadEnter = 271,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, AltGr = 313
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	// The on-screen keyboard last opened takes the text typed while it is open (backspace deletes);
	// the host has no key for its Done button, so done stays false.
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard current;
		public string text { get; set; }
		public bool done { get; internal set; }

		public static TouchScreenKeyboard Open(string text)
		{
			current = new TouchScreenKeyboard { text = text ?? "" };
			return current;
		}

		internal void Take(string typed)
		{
			foreach (char c in typed)
				if (c == '\b') { if (text.Length > 0) text = text.Substring(0, text.Length - 1); }
				else if (!char.IsControl(c)) text += c;
		}
	}

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static string typed = "";
		internal static Vector3 mouse;
		internal static bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		internal static Touch[] touchList = new Touch[0];

		// queued for the next frame by EnginePlayer
		internal static List<KeyCode> queuedKeys = new List<KeyCode>(), releaseKeys = new List<KeyCode>();
		internal static string queuedText = "";
		internal static bool queuedClick, queuedPress, releaseMouse;
		internal static Vector3? queuedMouse;
		internal static int queuedFingers;
		internal static float queuedHold, touchHold;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static string inputString { get { return typed; } }
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && mouseUp[button]; }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

		public static float GetAxisRaw(string axisName)
		{
			if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
			if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
			return 0;
		}

		public static bool GetButtonDown(string buttonName)
		{
			return (buttonName.StartsWith("Fire") || buttonName == "Submit") && GetKeyDown(KeyCode.Return);
		}

		internal static void BeginFrame()
		{
			foreach (KeyCode k in releaseKeys) { held.Remove(k); up.Add(k); }
			releaseKeys.Clear();
			if (releaseMouse) { mouseHeld[0] = false; mouseUp[0] = true; releaseMouse = false; }
			foreach (KeyCode k in queuedKeys) { down.Add(k); held.Add(k); releaseKeys.Add(k); }
			queuedKeys.Clear();
			typed = queuedText; queuedText = "";
			if (TouchScreenKeyboard.current != null) TouchScreenKeyboard.current.Take(typed);
			if (queuedMouse.HasValue) { mouse = queuedMouse.Value; queuedMouse = null; }
			if (queuedClick) { mouseHeld[0] = mouseDown[0] = true; releaseMouse = true; queuedClick = false; }
			if (queuedPress) { mouseHeld[0] = mouseDown[0] = true; queuedPress = false; }

			if (queuedFingers > 0)
			{
				touchList = new Touch[queuedFingers];
				for (int i = 0; i < queuedFingers; i++)
					touchList[i] = new Touch { fingerId = i, position = new Vector2(mouse.x + 20 * i, mouse.y), phase = TouchPhase.Began };
				touchHold = queuedHold; queuedFingers = 0;
			}
			else if (touchList.Length > 0)
			{
				bool ended = touchList[0].phase == TouchPhase.Ended;
				TouchPhase next = touchHold > 1e-4f ? TouchPhase.Stationary : TouchPhase.Ended;
				if (next == TouchPhase.Stationary) touchHold -= Time.deltaTime;
				if (ended) touchList = new Touch[0];
				else for (int i = 0; i < touchList.Length; i++) touchList[i].phase = next;
			}
		}

		internal static void EndFrame()
		{
			down.Clear(); up.Clear(); typed = "";
			for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
		}

		internal static void Reset()
		{
			held.Clear(); queuedKeys.Clear(); releaseKeys.Clear(); queuedText = "";
			queuedClick = queuedPress = releaseMouse = false; queuedMouse = null; queuedFingers = 0; touchHold = 0;
			for (int i = 0; i < 3; i++) mouseHeld[i] = false;
			touchList = new Touch[0]; mouse = Vector3.zero;
			TouchScreenKeyboard.current = null;
			EndFrame();
		}
	}
}
