/*
 * The main state flow from the boot object: EntryPoint builds the Adventure and opens the menu.
 */
using PelveTec.AdventureEngine;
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
}
