/*
 * The main state flow from the boot object: EntryPoint builds the Adventure and opens the menu.
 */
using System.Linq;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine.ViewModes.Default;
using UnityEngine;
using Xunit;

public class GameFlowTests : Play
{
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
	public void AutoStartStartsANewGameInTheFirstScene()
	{
		Adventure adventure = Scenes.NewGame();

		Assert.IsType<AdventureMainState_Game>(adventure.StateManager.Current);
		Assert.IsType<PelveTec.AdventureEngine.ViewModes.Default.AdventureView_Default_State_Navigation>((adventure.view as AdventureView).StateManager.Current);
		Assert.Equal("SCENE_AMCARC01", AdventureLogicUtils.Self.currentCharacterElement.parent.Def.ID);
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
		Scenes.Gui();
		Scenes.OnLoad("MainMenu", () => { Scenes.MainMenu(); GameObject.Find("GameModePlayPlaceHolder").transform.position = new Vector3(3, 0, 0); });
		Scenes.OnLoad("MenuVideo", () => Camera.main.gameObject.AddComponent<FMVScript>());
		SceneRoots();
		Boot<EntryPoint>("_Main");
		Seconds(1);
		Adventure adventure = EntryPoint.Self.currentAdventure;

		Keys(KeyCode.Return);
		Assert.IsType<MainMenuState_GameModeV4>(MainMenu.instance.currentState);
		Keys(KeyCode.RightArrow);
		Keys(KeyCode.Return);
		Seconds(2);
		Assert.IsType<AdventureMainState_GameIntro>(adventure.StateManager.Current);
		Assert.NotNull(GameObject.Find("SPLASHGUI.Title03"));

		Seconds(6);
		Assert.Equal("AMCARC01", Application.loadedLevelName);
		Assert.IsType<AdventureMainState_Game>(adventure.StateManager.Current);
		Seconds(2);
		Assert.IsType<AdventureView_Default_State_Navigation>((adventure.view as AdventureView).StateManager.Current);

		Keys(KeyCode.Escape);
		Assert.True(AdventureMainState_Game.paused);
		ClickGui("GUIPauseContainer.GUIPauseContainerButton" + ResourcesManager.Self.GetText("eng", "MENU_Exit"));
		Seconds(1);
		Assert.IsType<AdventureMainState_Menu>(adventure.StateManager.Current);
		Assert.False(AdventureMainState_Game.paused);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.IsType<MainMenuState_MainMenuV4>(MainMenu.instance.currentState);
	}
}
