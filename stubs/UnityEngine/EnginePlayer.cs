/*
 * The host's side of the engine stand-in (not a Unity type): the host program and the tests
 * drive the engine only through this class. Input given here applies to the next Frame().
 * Screen coordinates are Unity's: pixels, origin at the bottom left.
 */
using System;

namespace UnityEngine
{
	public static class EnginePlayer
	{
		// Raised by Application.LoadLevel after the old objects are gone: the host adds the scene's start class.
		public static event Action<string> LevelLoaded;
		internal static void RaiseLevelLoaded(string name) { if (LevelLoaded != null) LevelLoaded(name); }

		public static bool QuitRequested { get { return Application.quitRequested; } }

		// Everything back to the start: objects (DontDestroyOnLoad ones too), coroutines, time, input,
		// the quit flag, the level name, loaded resources, the random sequence, the render settings; PlayerPrefs reload from their file.
		// The scene is then Unity's empty scene: a Main Camera. The LevelLoaded handlers are dropped.
		public static void Reset(string levelName = "")
		{
			LevelLoaded = null;
			Engine.Reset();
			Input.Reset();
			Application.quitRequested = false;
			Application.levelName = levelName;
			Application.pendingLevel = null;
			Application.runningOn = RuntimePlatform.WindowsPlayer;
			Resources.Clear();
			PlayerPrefs.Reload();
			Random.rng = new System.Random(Random.Seed);
			RenderSettings.Reset();
			Screen.w = 1024; Screen.h = 768;
			Engine.NewScene();
		}

		public static void Frame() { Engine.RunFrame(); }

		// Down this frame and held; up the next frame.
		public static void PressKeys(params KeyCode[] keys) { Input.queuedKeys.AddRange(keys); }
		public static void Type(string text) { Input.queuedText += text; }
		// The mouse moves there; button 0 goes down this frame and up the next.
		public static void Click(float x, float y) { Input.queuedMouse = new Vector3(x, y, 0); Input.queuedClick = true; }
		public static void MoveMouse(float x, float y) { Input.queuedMouse = new Vector3(x, y, 0); }
		// For a drag: button 0 goes down there and stays held (MoveMouse drags) until MouseUp lets it go there.
		public static void MouseDown(float x, float y) { Input.queuedMouse = new Vector3(x, y, 0); Input.queuedPress = true; }
		public static void MouseUp(float x, float y) { Input.queuedMouse = new Vector3(x, y, 0); Input.releaseMouse = true; }
		// Touches begin this frame, stay for the given seconds, and end on the frame after.
		public static void Touch(int fingers, float seconds) { Input.queuedFingers = fingers; Input.queuedHold = seconds; }
		public static void SetScreenSize(int width, int height) { Screen.w = width; Screen.h = height; }
		// The platform the player says it runs on (a Windows player unless set).
		public static void SetPlatform(RuntimePlatform platform) { Application.runningOn = platform; }
	}
}
