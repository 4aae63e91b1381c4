/*
 * Runs the game on the engine stand-in as the host does: for each test a fresh engine, a fresh
 * PlayerPrefs file and the game's static state as a new process has it; then a boot object with
 * its start class, frames, and the player's input. The objects of the unwritten scenes come from
 * the scene stand-in (stubs/Scenes), the boot scene's with the boot object and a scene's each time
 * the game loads it; objects that a test places only to check a component are its own (Objects()).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
	public const int FramesPerSecond = 30;
	public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-prefs-" + Environment.ProcessId + ".txt");

	static List<KeyValuePair<FieldInfo, object>> _statics;

	public Play()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", PrefsFile);
		File.Delete(PrefsFile);
		NewProcess();
	}

	// A new process: the engine anew (PlayerPrefs read from their file), the game's statics as a
	// new process has them, the scene stand-in building each scene the game loads.
	protected static void NewProcess()
	{
		EnginePlayer.Reset();
		RestoreStatics();
		EnginePlayer.LevelLoaded += SceneObjects.Build;
	}

	public virtual void Dispose()
	{
		EnginePlayer.Reset();
	}

	// The static fields of the game and the plug-ins as they are before the first test (read in an
	// empty scene, whose Main Camera some type initializers read), put back before each test
	// (collections as fresh copies), so singletons are built again.
	static void RestoreStatics()
	{
		if (_statics == null)
		{
			_statics = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Assembly assembly in new[] { typeof(EntryPoint).Assembly, typeof(GoogleIAB).Assembly })
				foreach (Type type in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
					foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!field.IsLiteral && !field.IsInitOnly)
							_statics.Add(new KeyValuePair<FieldInfo, object>(field, Copy(field.GetValue(null))));
			EnginePlayer.Reset();
		}
		foreach (KeyValuePair<FieldInfo, object> entry in _statics)
			entry.Key.SetValue(null, Copy(entry.Value));
	}

	static object Copy(object value)
	{
		if (value is ICollection && !(value is Array) && value.GetType().GetConstructor(new[] { value.GetType() }) == null)
		{
			ConstructorInfo fromEnumerable = value.GetType().GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsGenericType && c.GetParameters()[0].ParameterType.GetGenericTypeDefinition() == typeof(IEnumerable<>));
			if (fromEnumerable != null)
				return fromEnumerable.Invoke(new[] { value });
		}
		return value is Array array ? array.Clone() : value;
	}

	public static PelveTec.AdventureEngine.AdventureElementLogic Element(string id)
	{
		return PelveTec.AdventureEngine.Adventure.current.logic.GetElementByID(id);
	}

	// What the game prints (its log, [text], [audio], [url] lines) while play runs; it still
	// reaches the console.
	public static string Printed(Action play)
	{
		TextWriter console = System.Console.Out;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		try
		{
			play();
		}
		finally
		{
			System.Console.SetOut(console);
			console.Write(output.ToString());
		}
		return output.ToString();
	}

	// The boot scene's objects, then its boot object with the start class.
	public static T Boot<T>(string scene = null) where T : MonoBehaviour
	{
		SceneObjects.Build(scene ?? typeof(T).Name);
		return new GameObject(scene ?? typeof(T).Name).AddComponent<T>();
	}

	// A new game as AutoStart starts it, once the first scene is in Navigation.
	public static PelveTec.AdventureEngine.Adventure NewGame()
	{
		Boot<EntryPoint>("_Main").AutoStart = true;
		Seconds(2);
		return PelveTec.AdventureEngine.Adventure.current;
	}

	// Builds the test's own objects of the named scene each time the game loads it, after the
	// stand-in's.
	public static void OnLoad(string scene, Action build)
	{
		EnginePlayer.LevelLoaded += name => { if (name == scene) build(); };
	}

	// The GUI piece of this name, in whichever GUI holds it.
	public static EvilGuiComponent Gui(string name)
	{
		return EvilGui.instance().components.Values.FirstOrDefault(c => c.name == name);
	}

	// Finds or builds objects by path ("Root/Child"), each with the given components.
	public static GameObject Objects(string path, params Type[] components)
	{
		return SceneObjects.Objects(path, components);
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

	public static void Type(string text)
	{
		EnginePlayer.Type(text);
		Frames(1);
	}

	public static void Touch(int fingers, float seconds = 0f)
	{
		EnginePlayer.Touch(fingers, seconds);
		Frames(2 + (int)(seconds * FramesPerSecond));
	}
}
