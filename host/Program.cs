/*
 * The start: plays the Unity player's part and no more. It creates the boot scene's object with
 * the given MonoBehaviour, sets its public fields as the inspector would, feeds the input read
 * from standard input (one event a line) and runs frames until Application.Quit or the end of
 * input. Each scene's objects come from the scene stand-in (stubs/Scenes), the boot scene's at the
 * start and a scene's each time the game loads it. When the game loads a scene that holds a start
 * class, the class is added again unless an object of it persists.
 *   dotnet run --project host -- [BootClass] [field=value ...]
 * Input lines: key <KeyCode> [<KeyCode> ...] | type <text> | click <x> <y> |
 *              touch <fingers> [<seconds held>] | wait <seconds> | quit
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Program
{
	const int FramesPerSecond = 30;

	// The start class that each boot scene holds.
	static readonly Dictionary<string, string> SceneStartClasses = new Dictionary<string, string>
	{
		{ "_Main", "EntryPoint" },
		{ "BetaLauncher", "LauncherEntryPoint" },
		{ "LOGICtester", "LogicTester" },
	};

	static int Main(string[] args)
	{
		string bootClass = args.Length > 0 && !args[0].Contains("=") ? args[0] : "EntryPoint";
		var fields = args.Where(a => a.Contains("=")).ToArray();

		string scene = SceneStartClasses.FirstOrDefault(s => s.Value == bootClass).Key ?? bootClass;
		EnginePlayer.Reset(scene);
		EnginePlayer.LevelLoaded += OnLevelLoaded;
		SceneObjects.Build(scene);
		MonoBehaviour boot = AddStartClass(bootClass, scene);
		if (boot == null)
			return 1;
		foreach (string field in fields)
			SetField(boot, field);

		Run(FramesPerSecond);
		string line;
		while (!EnginePlayer.QuitRequested && (line = System.Console.ReadLine()) != null)
		{
			try
			{
				Feed(line.Trim());
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				System.Console.WriteLine("[host] bad input line: " + line);
			}
		}
		Run(FramesPerSecond);
		return 0;
	}

	static void Feed(string line)
	{
		if (line.Length == 0 || line.StartsWith("#"))
			return;
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			case "key":
				EnginePlayer.PressKeys(words.Skip(1).Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray());
				Run(2);
				break;
			case "type":
				EnginePlayer.Type(line.Substring(4).TrimStart());
				Run(1);
				break;
			case "click":
				EnginePlayer.Click(Number(words[1]), Number(words[2]));
				Run(2);
				break;
			case "touch":
				float held = words.Length > 2 ? Number(words[2]) : 0f;
				EnginePlayer.Touch(int.Parse(words[1], CultureInfo.InvariantCulture), held);
				Run(2 + (int)(held * FramesPerSecond));
				break;
			case "wait":
				Run((int)(Number(words[1]) * FramesPerSecond));
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				throw new FormatException();
		}
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static void Run(int frames)
	{
		for (int i = 0; i < frames && !EnginePlayer.QuitRequested; i++)
			EnginePlayer.Frame();
	}

	static void OnLevelLoaded(string scene)
	{
		System.Console.WriteLine("[scene] " + scene);
		SceneObjects.Build(scene);
		string startClass;
		if (SceneStartClasses.TryGetValue(scene, out startClass) && UnityEngine.Object.FindObjectOfType(FindType(startClass)) == null)
			AddStartClass(startClass, scene);
	}

	static MonoBehaviour AddStartClass(string className, string objectName)
	{
		Type type = FindType(className);
		if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type))
		{
			System.Console.WriteLine("[host] no boot class " + className);
			return null;
		}
		return new GameObject(objectName).AddComponent(type) as MonoBehaviour;
	}

	static Type FindType(string name)
	{
		return typeof(EntryPoint).Assembly.GetType(name);
	}

	// Sets a public field as the inspector would: name=value, value converted to the field's type.
	static void SetField(MonoBehaviour target, string assignment)
	{
		int eq = assignment.IndexOf('=');
		string name = assignment.Substring(0, eq), text = assignment.Substring(eq + 1);
		FieldInfo field = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
		if (field == null)
		{
			System.Console.WriteLine("[host] no public field " + name + " on " + target.GetType().Name);
			return;
		}
		object value = field.FieldType.IsEnum ? Enum.Parse(field.FieldType, text, true)
			: Convert.ChangeType(text, field.FieldType, CultureInfo.InvariantCulture);
		field.SetValue(target, value);
	}
}
