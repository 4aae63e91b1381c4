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
}
