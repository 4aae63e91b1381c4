/*
 * Runs the game on the engine stand-in as the host does: a fresh engine and PlayerPrefs file for
 * each test, a boot object with its start class, frames, and the player's input.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
	public const int FramesPerSecond = 30;

	public Play()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-prefs-" + Environment.ProcessId + ".txt"));
		File.Delete(Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS"));
		EnginePlayer.Reset();
	}

	public virtual void Dispose()
	{
		EnginePlayer.Reset();
	}

	public static T Boot<T>(string objectName = null) where T : MonoBehaviour
	{
		return new GameObject(objectName ?? typeof(T).Name).AddComponent<T>();
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			EnginePlayer.Frame();
	}

	public static void Seconds(float seconds)
	{
		Frames((int)(seconds * FramesPerSecond));
	}

	public static void Keys(params KeyCode[] keys)
	{
		EnginePlayer.PressKeys(keys);
		Frames(2);
	}

	public static void Click(float x, float y)
	{
		EnginePlayer.Click(x, y);
		Frames(2);
	}
}
