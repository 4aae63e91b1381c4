/*
 * The main state flow from the boot object: EntryPoint builds the Adventure and opens the menu.
 */
using System.IO;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine.ViewModes.Default;
using UnityEngine;
using Xunit;

public class GameFlowTests : Play
{
	readonly TextWriter _console = System.Console.Out;
	readonly StringWriter _printed = new StringWriter();

	public GameFlowTests()
	{
		System.Console.SetOut(_printed);
	}

	public override void Dispose()
	{
		System.Console.SetOut(_console);
		base.Dispose();
	}

	// What the game printed (its log, texts, sounds, scenes).
	string Printed { get { return _printed.ToString(); } }

	[Fact]
	public void EntryPointBuildsTheAdventureAndEntersTheMenu()
	{
		Scenes.Gui();
		Scenes.OnLoad("MainMenu", Scenes.MainMenu);
		Boot<EntryPoint>("_Main");
		Seconds(1);

		Assert.NotNull(EntryPoint.Self.currentAdventure.def);
		Assert.IsType<AdventureMainState_Menu>(EntryPoint.Self.currentAdventure.StateManager.Current);
		Assert.NotNull(MainMenu.instance.currentState);
	}

	[Fact]
	public void AutoStartStartsANewGameInTheFirstSceneInTheInspectorsLanguages()
	{
		Scenes.Gui();
		SceneRoots();
		EntryPoint entry = Boot<EntryPoint>("_Main");
		entry.AutoStart = true;
		entry.startLanguageText = "ita";
		entry.startLanguageDubbing = "ita";
		Seconds(2);
		_console.WriteLine(Printed);
		Adventure adventure = Adventure.current;

		Assert.IsType<AdventureMainState_Game>(adventure.StateManager.Current);
		Assert.IsType<AdventureView_Default_State_Navigation>((adventure.view as AdventureView).StateManager.Current);
		Assert.Equal("SCENE_AMCARC01", AdventureLogicUtils.Self.currentCharacterElement.parent.Def.ID);
		Assert.Equal("ita", LanguageModes.GetTextLangID());
		Assert.Equal("ita", LanguageModes.currentDubbing.GetLangID());
	}

	// The root object of each scene of the data, built when the game loads the scene.
	static void SceneRoots()
	{
		foreach (string root in new[] { "AMCARC01", "AMCARC05", "AMCARC12_SFI01", "DEMO_END", "AMCARC_INFO", "AMCARC_MAP" })
		{
			string name = root;
			Scenes.OnLoad(name, () => Objects(name));
		}
	}

	// Clicks the middle of a GUI piece.
	static void ClickGui(string name)
	{
		EvilGuiComponent piece = EvilGui.instance().getComponent(name);
		Click(piece.rx + piece.w / 2, piece.ry + piece.h / 2);
	}

	[Fact]
	public void MenuPlayRunsTheIntroIntoANewGameAndThePauseMenuExitsToTheMenu()
	{
		Scenes.Gui(Scenes.GameSkins);
		Scenes.OnLoad("MainMenu", () => { Scenes.MainMenu(); Objects("DescriptionPanel", typeof(MeshRenderer)); GameObject.Find("GameModePlayPlaceHolder").transform.position = new Vector3(3, 0, 0); Camera.main.transform.position = new Vector3(0, 0, -10); });
		Scenes.OnLoad("MenuVideo", () => Camera.main.gameObject.AddComponent<FMVScript>());
		SceneRoots();
		Boot<EntryPoint>("_Main");
		Seconds(1);
		Adventure adventure = EntryPoint.Self.currentAdventure;

		Keys(KeyCode.Return);
		Assert.IsType<MainMenuState_GameModeV4>(MainMenu.instance.currentState);
		Vector3 play = Camera.main.WorldToScreenPoint(GameObject.Find("GameModePlayPlaceHolder").transform.position);
		Click(play.x, play.y);
		Seconds(2);
		Assert.IsType<AdventureMainState_GameIntro>(adventure.StateManager.Current);
		Assert.NotNull(EvilGui.instance().getComponent("Title03"));

		Seconds(6);
		Assert.Equal("AMCARC01", Application.loadedLevelName);
		Assert.IsType<AdventureMainState_Game>(adventure.StateManager.Current);
		Seconds(2);
		Assert.IsType<AdventureView_Default_State_Navigation>((adventure.view as AdventureView).StateManager.Current);

		Keys(KeyCode.Escape);
		Assert.True(AdventureMainState_Game.paused);
		ClickGui("GUIPauseContainerButton" + ResourcesManager.Self.GetText("eng", "MENU_Exit"));
		Seconds(1);
		Assert.IsType<AdventureMainState_Menu>(adventure.StateManager.Current);
		Assert.False(AdventureMainState_Game.paused);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.IsType<MainMenuState_MainMenuV4>(MainMenu.instance.currentState);
	}

	[Fact]
	public void AudioGameNewGamePlaysTheIntroVideosAudioReplacementUntilItEndsThenStartsTheGame()
	{
		Scenes.Gui(Scenes.GameSkins);
		Scenes.OnLoad("_Main", () => Boot<EntryPoint>("_Main"));
		Scenes.OnLoad("MenuVideo", () => Camera.main.gameObject.AddComponent<FMVScript>().accessibileAudioIDAsVideoReplace = "_menuvideo_audio");
		SceneRoots();
		Boot<AudioGameEntryPoint>();
		Seconds(3);
		Touch(1);
		Seconds(2);
		Touch(2);
		Seconds(3);
		Touch(2);
		Seconds(3);

		Assert.Equal("MenuVideo", Application.loadedLevelName);
		Assert.Contains("[audio] menuvideo_audio", Printed);
		Assert.False(GameObject.Find("GuiCamera").camera.enabled);
		Seconds(2);
		Assert.IsType<AdventureMainState_GameIntro>(Adventure.current.StateManager.Current);
		Seconds(2);
		Assert.IsType<AdventureMainState_Game>(Adventure.current.StateManager.Current);
		Assert.True(GameObject.Find("GuiCamera").camera.enabled);
		Assert.Equal("AMCARC01", Application.loadedLevelName);
	}
}
