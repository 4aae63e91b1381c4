/*
 * The main menu (V4) and the accessible audio menu, driven as a player does: the 3D menu's buttons
 * and options by clicks on the place holders of the "MainMenu" scene (built here), the audio menu
 * by touches. A restart keeps the PlayerPrefs file and starts the
 * game's statics and the engine anew, as a new process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PelveTec.AdventureEngine;
using PelveTec.XMLScript;
using UnityEngine;
using Xunit;

// What the menu tests share: the scenes they build, clicks on menu elements, a restart, saved games.
public class MenuPlay : Play
{
	readonly Dictionary<string, Action<string>> _onLoad = new Dictionary<string, Action<string>>();

	public override void Dispose()
	{
		foreach (Action<string> build in _onLoad.Values)
			EnginePlayer.LevelLoaded -= build;
		base.Dispose();
	}

	// Builds the named scene's objects each time the game loads it, for this test only (once a
	// scene, after a restart too).
	protected void OnLoad(string scene, Action build)
	{
		if (_onLoad.ContainsKey(scene))
			EnginePlayer.LevelLoaded -= _onLoad[scene];
		_onLoad[scene] = name => { if (name == scene) build(); };
		EnginePlayer.LevelLoaded += _onLoad[scene];
	}

	// The "MainMenu" scene, seen from a camera that looks down at it: the place holders in a grid
	// above the option lists, which the menu places around their containers, and the load list,
	// whose rows the menu lays out along the depth of the scene (so they go down the screen); the
	// previews, the credits and the demo label. The music bar comes under the camera, where the
	// perspective of the stand-in's camera doesn't skew the bar's ends (the menu's is orthographic).
	protected static void MenuScene()
	{
		Camera.main.transform.rotation = Quaternion.Euler(90, 0, 0);
		GameObject root = Objects("MenuRoot");
		root.transform.position = new Vector3(6.8f, -40, 0);
		root.transform.rotation = Quaternion.Euler(90, 0, 0);
		for (int i = 0; i < Scenes.MainMenuPlaceHolders.Length; i++)
			Holder(root, Scenes.MainMenuPlaceHolders[i], new Vector3(-20 + (i % 5) * 10, 20 - (i / 5) * 4, 0));
		Holder(root, "LocalizationContainer", Vector3.zero);
		Holder(root, "LoadListPlaceHolder", new Vector3(0, -5, 0));
		Holder(root, "ProductContainer", new Vector3(20, 0, 0));
		foreach (string name in new[] { "DescriptionPanel", "BGPrev_dialogueText", "BGPrev_interface" })
			Objects(name, typeof(MeshRenderer));
		foreach (string name in new[] { "PreviewDialoguesContainer", "PreviewDescriptionContainer", "PreviewInterfaceContainer", "CreditsPlaneContainer/Plane" })
			Objects(name);
		Objects("CreditsLight1", typeof(Light));
		Objects("CreditsLight2", typeof(Light));
		Objects("DemoVersionText", typeof(GUIText));
	}

	static GameObject Holder(GameObject root, string name, Vector3 position)
	{
		GameObject holder = GameObject.Find(name) ?? new GameObject(name);
		holder.transform.parent = root.transform;
		holder.transform.rotation = root.transform.rotation;
		holder.transform.localPosition = position;
		return holder;
	}

	protected void StartMenu()
	{
		Scenes.Gui(Scenes.GameSkins);
		OnLoad("MainMenu", MenuScene);
		foreach (string root in new[] { "AMCARC01", "AMCARC05" })
		{
			string name = root;
			OnLoad(name, () => Objects(name));
		}
		Boot<EntryPoint>("_Main");
		Seconds(2);
	}

	// The element of the current menu state with that ID.
	protected static MainMenuActiveElement3D Element(string id)
	{
		foreach (IMainMenuActiveElement element in MainMenu.instance.currentState.elementMananger.elements)
			if (element.ID == id)
				return (MainMenuActiveElement3D)element;
		return null;
	}

	// Clicks the point of the element at the given fraction of its width (the middle by default).
	protected static void ClickOn(string id, float along = 0.5f)
	{
		Bounds box = Element(id).collider.bounds;
		Vector3 point = Camera.main.WorldToScreenPoint(new Vector3(box.min.x + box.size.x * along, box.center.y, box.center.z));
		Click(point.x, point.y);
		Frames(1);
	}

	// The player quits and starts the game again: the PlayerPrefs file stays, the rest is new.
	protected static void Restart()
	{
		Application.Quit();
		string prefs = File.ReadAllText(PrefsFile);
		new MenuPlay();
		File.WriteAllText(PrefsFile, prefs);
		EnginePlayer.Reset();
	}

	// Games saved in an earlier run: USER's Points tell them apart. Slots 2 and 5 of the menu's list
	// (5 saved last), and the accessible slots 1 and 2 of the audio menu.
	protected static void SavedGames()
	{
		ApplicationManager.current.Stop(ScriptManager.current);
		ScriptManager.Locator.AddExternalLocator(new ScriptAdventureLocator());
		ScriptManager.Locator.AddExternalLocator(new ScriptApplicationManagerLocator());
		ApplicationManager.current.Run(new ScriptManager(ResourcesManager.Self.GetXMLScriptAliasFilePath()));
		ApplicationManager.current.Services.Add("AdventureLogicUtils", AdventureLogicUtils.Self);
		Adventure.CreateAndRun("Eymerich_AMCARC").New();
		foreach (int points in new[] { 101, 102, 2, 5 })
		{
			Points = points;
			if (points > 100)
				AdventureAccessibility.SaveCurrentGame();
			else
				Adventure.current.Save(points);
		}
		PlayerPrefs.SetString(ResourcesManager.SAVESYSTEMKEYS_SLOTS, "Empty|Empty|Game 2|Empty|Empty|Game 5|Empty|Empty|Empty|Empty|");
		Restart();
	}

	protected static float Points
	{
		get { return Adventure.current.logic.GetElementByID("USER").variables.GetFloat("Points"); }
		set { Adventure.current.logic.GetElementByID("USER").variables.SetFloat("Points", value); }
	}

	// The audio game's start, with what the game it starts looks up: the GUI root, the intro video's
	// audio replacement, the scenes' root objects.
	protected void StartAudioMenu()
	{
		Scenes.Gui(Scenes.GameSkins);
		OnLoad("_Main", () => { if (UnityEngine.Object.FindObjectOfType(typeof(EntryPoint)) == null) Boot<EntryPoint>("_Main"); });
		OnLoad("MenuVideo", () => (Camera.main.GetComponent<FMVScript>() ?? Camera.main.gameObject.AddComponent<FMVScript>()).accessibileAudioIDAsVideoReplace = "_menuvideo_audio");
		foreach (string root in new[] { "AMCARC01", "AMCARC05" })
		{
			string name = root;
			OnLoad(name, () => Objects(name));
		}
		Boot<AudioGameEntryPoint>();
		Seconds(1);
	}

	// A touch with that many fingers, lifted before the next one: 1 goes to the next item, 2 chooses
	// it, 3 goes back.
	protected static void Gesture(int fingers)
	{
		Touch(fingers);
		Seconds(0.5f);
	}

}

public class MenuTests : MenuPlay
{
	//--The 3D menu-----------------------------------------------------------------

	[Fact]
	public void OptionsTakeEffectAndSurviveARestart()
	{
		StartMenu();
		ClickOn("Options");
		Seconds(2);
		ClickOn("DialoguesText_dia");
		ClickOn("ToggleDialoguesText_dia");
		ClickOn("Dubbing_dia");
		ClickOn("Dislessia");
		ClickOn("InGameMusic", 0.25f);
		ClickOn("Sfx");

		Assert.Equal("ita", LanguageModes.GetTextLangID());
		Assert.Equal(ResourcesManager.Self.GetText("ita", "Back"), Element("Back").transform.FindChild("MainText").GetComponent<TextMesh>().text);
		Assert.False(LanguageModes.isTextOn);
		Assert.Equal("ita", LanguageModes.currentDubbing.GetLangID());
		Assert.Equal(1, MainMenuOptions.Self.GamePlay_Dislessia.selected);
		Assert.Equal(0.25f, ResourcesManager.Self.musicVolume, 0.02f);
		Assert.Equal(0.5f, ResourcesManager.Self.sfxVolume, 0.02f);

		Restart();
		Assert.Equal("ita", LanguageModes.GetTextLangID());
		Assert.False(LanguageModes.isTextOn);
		Assert.Equal("ita", LanguageModes.currentDubbing.GetLangID());
		Assert.Equal(1, MainMenuOptions.Self.GamePlay_Dislessia.selected);
		Assert.Equal(0.25f, ResourcesManager.Self.musicVolume, 0.02f);
		Assert.Equal(0.5f, ResourcesManager.Self.sfxVolume, 0.02f);
	}

	[Fact]
	public void PlayGoesThroughTheGameModeChoiceToTheGame()
	{
		StartMenu();
		Assert.Null(Element("Continue"));
		ClickOn("Play");
		Assert.IsType<MainMenuState_GameModeV4>(MainMenu.instance.currentState);
		ClickOn("InteractiveNovel");
		ClickOn("Play");
		Seconds(2);

		Assert.Equal(AdventureMainState_Game.MODES.INTERACTIVE_NOVEL, AdventureMainState_Game.mode);
		Assert.IsType<AdventureMainState_GameIntro>(EntryPoint.Self.currentAdventure.StateManager.Current);
	}

	[Fact]
	public void ContinueLoadsTheLastGameAndLoadAChosenSlot()
	{
		SavedGames();
		StartMenu();
		ClickOn("Continue");
		Seconds(2);
		Assert.IsType<AdventureMainState_Game>(Adventure.current.StateManager.Current);
		Assert.Equal(5f, Points);

		Restart();
		StartMenu();
		ClickOn("Load");
		Seconds(1);
		Assert.Null(Element("loadButton0"));
		ClickOn("loadButton2");
		Seconds(2);
		Assert.IsType<AdventureMainState_Game>(Adventure.current.StateManager.Current);
		Assert.Equal(2f, Points);
	}

	[Fact]
	public void CreditsTutorialAndExit()
	{
		StartMenu();
		ClickOn("Options");
		ClickOn("Credits");
		Assert.IsType<MainMenuState_CreditsV4>(MainMenu.instance.currentState);
		Assert.True(GameObject.Find("CreditsLight1").light.enabled);
		ClickOn("Back");
		ClickOn("Tutorial");
		Assert.IsType<MainMenuState_TutorialV4>(MainMenu.instance.currentState);
		Assert.NotNull(EvilGui.instance().getComponent("tutorial"));
		Click(10, 10);
		Assert.IsType<MainMenuState_OptionsV4>(MainMenu.instance.currentState);
		Assert.Null(EvilGui.instance().getComponent("tutorial"));
		ClickOn("Back");
		Assert.IsType<MainMenuState_MainMenuV4>(MainMenu.instance.currentState);
		Keys(KeyCode.Escape);
		Assert.True(EnginePlayer.QuitRequested);
	}

	[Fact]
	public void ADemosLockedLanguageSendsThePlayerToTheShop()
	{
		SubVersioningDef.Self.Select("PC_DEMO");
		StartMenu();
		Assert.True(GameObject.Find("DemoVersionText").guiText.enabled);
		ClickOn("Options");
		ClickOn("Dubbing_dia");
		Assert.Equal("eng", LanguageModes.currentDubbing.GetLangID());
		Assert.IsType<MainMenuState_OptionsV4>(MainMenu.instance.currentState);
		ClickOn("DialoguesText_dia");
		Assert.Equal("eng", LanguageModes.GetTextLangID());
		Assert.IsType<MainMenuState_InAppPurchaseV4>(MainMenu.instance.currentState);
	}

	//--The audio menu--------------------------------------------------------------

	[Fact]
	public void TheAudioMenusLanguageIsTheNewGamesLanguage()
	{
		StartAudioMenu();
		Gesture(2);   // Language
		Gesture(1);   // the second language
		Gesture(2);
		Gesture(2);   // confirmed
		Assert.IsType<MainMenuAccessibleState_Main>(MainMenuAccessible.Self.StateManager.Current);
		Assert.Equal("ita", LanguageModes.currentDubbing.GetLangID());
		Gesture(1);   // New game
		Gesture(2);
		Gesture(2);   // confirmed
		string spoken = Printed(() => Seconds(10));

		Assert.IsType<AdventureMainState_Game>(Adventure.current.StateManager.Current);
		Assert.True(AdventureConfig.AccessibilityToggle);
		Assert.Equal("ita", LanguageModes.GetTextLangID());
		Assert.Equal("ita", LanguageModes.currentDubbing.GetLangID());
		Assert.Matches(@"\[audio\] \d+", spoken);
	}

	[Fact]
	public void TheAudioMenuContinuesTheLastGameAndLoadsTheChosenSlot()
	{
		SavedGames();
		StartAudioMenu();
		Gesture(1);
		Gesture(1);   // Continue
		Gesture(2);
		Gesture(2);   // confirmed
		Seconds(3);
		Assert.IsType<AdventureMainState_Game>(Adventure.current.StateManager.Current);
		Assert.Equal(102f, Points);

		Restart();
		StartAudioMenu();
		Gesture(1);
		Gesture(1);
		Gesture(1);   // Load
		Gesture(2);
		Gesture(1);
		Gesture(1);   // newest first: the game saved on continuing, then slots 2 and 1
		Gesture(2);
		Gesture(2);   // confirmed
		Seconds(3);
		Assert.IsType<AdventureMainState_Game>(Adventure.current.StateManager.Current);
		Assert.Equal(101f, Points);
	}

	[Fact]
	public void TheAudioMenusModalsAndIntroGoBackAndExitQuits()
	{
		StartAudioMenu();
		Gesture(1);
		Gesture(1);   // Exit (no saved games: no Continue, no Load)
		Gesture(2);
		Assert.IsType<MainMenuAccessibleState_ExitGame_Modal>(MainMenuAccessible.Self.StateManager.Current);
		Gesture(3);
		Assert.IsType<MainMenuAccessibleState_Main>(MainMenuAccessible.Self.StateManager.Current);
		Gesture(3);
		Assert.IsType<MainMenuAccessibleState_Intro>(MainMenuAccessible.Self.StateManager.Current);
		Touch(2, 1.2f);   // two fingers held for a second
		Frames(1);
		Assert.IsType<MainMenuAccessibleState_Main>(MainMenuAccessible.Self.StateManager.Current);
		Gesture(1);
		Gesture(1);
		Gesture(2);
		Gesture(2);
		Assert.True(EnginePlayer.QuitRequested);
	}
}
