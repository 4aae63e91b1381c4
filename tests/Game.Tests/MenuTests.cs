/*
 * The main menu (V4) and the accessible audio menu, driven as a player does: the 3D menu's buttons
 * and options by clicks on the place holders of the "MainMenu" scene, the audio menu by touches.
 * A restart keeps the PlayerPrefs file and starts the game's statics and the engine anew, as a
 * new process.
 */
using System.Globalization;
using PelveTec.AdventureEngine;
using PelveTec.XMLScript;
using UnityEngine;
using Xunit;

// What the menu tests share: their starts, clicks on menu elements, a restart, saved games.
public class MenuPlay : Play
{
	protected static void StartMenu()
	{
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
		NewProcess();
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

	// The audio game's start; "_Main" holds the game's start class.
	protected static void StartAudioMenu()
	{
		OnLoad("_Main", () => { if (UnityEngine.Object.FindObjectOfType(typeof(EntryPoint)) == null) Boot<EntryPoint>("_Main"); });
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
		ClickOn("Sfx", 0.1f);

		Assert.Equal("ita", LanguageModes.GetTextLangID());
		Assert.Equal(ResourcesManager.Self.GetText("ita", "Back"), Element("Back").transform.FindChild("MainText").GetComponent<TextMesh>().text);
		Assert.False(LanguageModes.isTextOn);
		Assert.Equal("ita", LanguageModes.currentDubbing.GetLangID());
		Assert.Equal(1, MainMenuOptions.Self.GamePlay_Dislessia.selected);
		Assert.Equal(0.25f, ResourcesManager.Self.musicVolume, 0.02f);
		Assert.Equal(0.1f, ResourcesManager.Self.sfxVolume, 0.02f);

		// restarted with the system's numbers now written with a decimal comma (1.234,5)
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("") { NumberFormat = { NumberDecimalSeparator = ",", NumberGroupSeparator = "." } };
		Restart();
		Assert.Equal("ita", LanguageModes.GetTextLangID());
		Assert.False(LanguageModes.isTextOn);
		Assert.Equal("ita", LanguageModes.currentDubbing.GetLangID());
		Assert.Equal(1, MainMenuOptions.Self.GamePlay_Dislessia.selected);
		Assert.Equal(0.25f, ResourcesManager.Self.musicVolume, 0.02f);
		Assert.Equal(0.1f, ResourcesManager.Self.sfxVolume, 0.02f);
		CultureInfo.CurrentCulture = culture;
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
		Assert.NotNull(Gui("tutorial"));
		Click(10, 10);
		Assert.IsType<MainMenuState_OptionsV4>(MainMenu.instance.currentState);
		Assert.Null(Gui("tutorial"));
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
		// newest first: the game saved on continuing, then slots 2 and 1; a slot speaks its date,
		// time and completion
		Seconds(1.5f);   // the list's hint
		Assert.Matches(@"\[audio\] saving\n\[audio\] month_\d+\n(\[audio\] number_\d+\n)+\[audio\] hours\n(\[audio\] number_\d+\n)+\[audio\] [ap]m\n\[audio\] complet\n\[audio\] number_\d+\n\[audio\] percent", Printed(() => { Gesture(1); Seconds(10); }));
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
		Assert.Contains("[audio] alfabeto_Q", Printed(() => Type("q")));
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
