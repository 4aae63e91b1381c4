/*
 * Runs every Easing: once a frame it advances each running ease by Time.deltaTime, in the order
 * they were started, and drops those that end. Eases started during an advance first move on the
 * next frame. The frames come from a persistent game object with an UpdaterScript, made when the
 * first ease starts (and made again, with the eases of the old one dropped, if it was destroyed).
 * pause stops all eases where they are and play lets them go on; removeEasing and
 * removeEasingGroup stop eases without their complete handlers.
 */
using System.Collections.Generic;
using UnityEngine;

public static class EasingManager
{
	private const string GAME_OBJECT_NAME = "_EasingManager";

	private static List<Easing> _easings = new List<Easing>();
	private static bool _paused = false;
	private static GameObject _updater;

	public static void pause()
	{
		_paused = true;
	}

	public static void play()
	{
		_paused = false;
	}

	public static void removeEasing(Easing easing)
	{
		easing.removed = true;
		_easings.Remove(easing);
	}

	public static void removeEasingGroup(string group)
	{
		foreach (Easing easing in _easings.ToArray())
		{
			if (easing.group == group)
				removeEasing(easing);
		}
	}

	internal static void add(Easing easing)
	{
		if (_updater == null)
		{
			_easings.Clear();
			_updater = new GameObject(GAME_OBJECT_NAME);
			Object.DontDestroyOnLoad(_updater);
			_updater.AddComponent<UpdaterScript>().OnUpdate += update;
		}
		_easings.Add(easing);
	}

	internal static void finish(Easing easing)
	{
		_easings.Remove(easing);
	}

	private static void update()
	{
		if (_paused)
			return;

		float deltaTime = Time.deltaTime;
		foreach (Easing easing in _easings.ToArray())
		{
			if (!easing.removed)
				easing.advance(deltaTime);
		}
	}
}
