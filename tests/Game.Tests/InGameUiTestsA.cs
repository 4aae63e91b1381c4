/*
 * The first half of the in-game interface, driven as a player does from a new game on the shipped
 * data: scene changes through a door, element click with the action ring, the selected-element
 * label and the mouse pointer, the inventory with drag and use-on, item zoom, a spoken line with
 * subtitles and dubbing, a dialogue with answers, typed text commands. The test scenes hold the
 * place holders of the cell (AMCARC01) and the courtyard (AMCARC05) in front of the camera.
 */
using System;
using System.Collections.Generic;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine.ViewModes.Default;
using UnityEngine;
using Xunit;

public class InGameUiTestsA : Play
{
	static void Place(string path, float x, float y, float z)
	{
		Objects(path).transform.position = new Vector3(x, y, z);
	}

	static void Cell()
	{
		Place("AMCARC01/_PlaceHolder_ITEM_AMCARC01_Quadro", -2, 1, 6);
		Place("AMCARC01/_PlaceHolder_ITEM_AMCARC01_Chiave", 0, 1, 6);
		Place("AMCARC01/_PlaceHolder_ITEM_AMCARC01_Baule", 2, 1, 6);
		Place("AMCARC01/_PlaceHolder_ITEM_Door_AMCARC05", 4, 1, 6);
		Place("AMCARC01/_PlaceHolder_EYMERICH", -4, -2, 6);
		Place("AMCARC01/_PlaceHolderFrom_SCENE_AMCARC05", 4, -2, 6);
		Place("AMCARC01/_PlaceHolderFrom_SCENE_AMCARC05/_DestinationPoint", 3, -2, 6);
	}

	static void Courtyard()
	{
		Place("AMCARC05/_PlaceHolder_CHARACTER_Guardia", -2, 1, 6);
		Place("AMCARC05/_PlaceHolder_EYMERICH2", -4, 1, 8);
		Place("AMCARC05/_PlaceHolder_ITEM_Door_AMCARC01", -4, 1, 6);
		Place("AMCARC05/_ViewOf_ITEM_AMCARC05_Tana", 2, 1, 6);
		Objects("AMCARC05/_ViewOf_ITEM_AMCARC05_Tana", typeof(SphereCollider));
		Place("AMCARC05/_PlaceHolderFrom_SCENE_AMCARC01", -4, -2, 6);
		Place("AMCARC05/_PlaceHolderFrom_SCENE_AMCARC01/_DestinationPoint", -3, -2, 6);
		Objects("AMCARC05/Dialogues", typeof(DialogueView));
	}

	static Adventure StartGame()
	{
		Scenes.OnLoad("AMCARC01", Cell);
		Scenes.OnLoad("AMCARC05", Courtyard);
		return Scenes.NewGame(Scenes.GameSkins);
	}

	static AdventureView_Default View { get { return (AdventureView_Default)Adventure.current.view; } }
	static object ViewState { get { return View.StateManager.Current; } }

	static GameObject ViewOf(string id)
	{
		return ((AdventureElementView)View.GetElementByID(id)).gameObject;
	}

	static Vector3 ScreenOf(string id)
	{
		return Camera.main.WorldToScreenPoint(ViewOf(id).transform.position);
	}

	static void Hover(Vector3 screen)
	{
		EnginePlayer.MoveMouse(screen.x, screen.y);
		Frames(3);
	}

	static void ClickOn(string id)
	{
		Vector3 p = ScreenOf(id);
		System.Console.WriteLine("=== click " + id + " at " + p + " level " + Application.loadedLevelName + " cam " + Camera.main.transform.position + " " + Camera.main.transform.rotation.eulerAngles + " " + ViewOf(id).transform.position + " state " + ViewState);
		Hover(p);
		Click(p.x, p.y);
	}

	static EvilGuiComponent Gui(string name)
	{
		return EvilGui.instance().components.ContainsKey(name) ? EvilGui.instance().components[name] : null;
	}

	static void ClickGui(string name)
	{
		EvilGuiComponent c = Gui(name);
		Hover(new Vector3(c.rx + c.w / 2, c.ry + c.h / 2));
		Click(c.rx + c.w / 2, c.ry + c.h / 2);
	}

	// Opens the element's action ring and fires the action; the view states seen until the
	// seconds are over.
	static HashSet<Type> Act(string id, string action, float seconds)
	{
		ClickOn(id);
		Seconds(0.5f);
		ClickGui("ActionButton_" + action);
		HashSet<Type> states = new HashSet<Type>();
		for (int i = 0; i < seconds * FramesPerSecond; i++)
		{
			Frames(1);
			states.Add(ViewState.GetType());
		}
		return states;
	}

	[Fact]
	public void TheDoorLoadsTheNextSceneThroughTheFadeWithItsViewsOnThePlaceHoldersAndAutosaves()
	{
		StartGame();
		HashSet<Type> states = Act("ITEM_Door_AMCARC05", "GO", 6);

		Assert.Contains(typeof(AdventureView_Default_State_FadeOut), states);
		Assert.Equal("AMCARC05", Application.loadedLevelName);
		Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);
		Assert.Equal(GameObject.Find("_PlaceHolder_CHARACTER_Guardia").transform.position, ViewOf("CHARACTER_Guardia").transform.position);
		Assert.Same(GameObject.Find("_ViewOf_ITEM_AMCARC05_Tana"), ViewOf("ITEM_AMCARC05_Tana"));
		Assert.InRange(Vector3.Distance(new Vector3(-3, -2, 6), ViewOf("EYMERICH").transform.position), 0f, 0.3f);
		Assert.Null(View.GetElementByID("ITEM_AMCARC01_Quadro"));
		Assert.Equal(string.Empty, PlayerPrefs.GetString(ResourcesManager.SAVESYSTEMKEYS_AUTOSAVESLOTNAME));

		// every sixth scene built saves the game in the autosave slot
		for (int i = 0; i < 4; i++)
			Act(i % 2 == 0 ? "ITEM_Door_AMCARC01" : "ITEM_Door_AMCARC05", "GO", 6);
		Assert.Equal("AMCARC05", Application.loadedLevelName);
		Assert.StartsWith("Autosave", PlayerPrefs.GetString(ResourcesManager.SAVESYSTEMKEYS_AUTOSAVESLOTNAME));
	}
}
