/*
 * Save and load of a game (Adventure.Save / Load through PlayerPrefs): the loaded logic tree
 * rebuilds every element from its definition file, in the state and with the variables it had.
 */
using PelveTec.AdventureEngine;
using PelveTec.XMLScript;
using Xunit;

public class SaveLoadTests : Play
{
	public SaveLoadTests()
	{
		NewGame();
	}

	[Fact]
	public void ASavedGameLoadsWithEveryElementsStateAndVariables()
	{
		Element("ITEM_AMCARC01_Chiave").ChangeState("IN_INVENTORY");
		Element("ITEM_AMCARC01_Chiave").variables.SetString("Looked", "yes");
		Element("USER").variables.SetFloat("Points", 3);
		Element("ITEM_AMCARC01_Quadro").ChangeState("SEEN");
		Element("ITEM_Door_AMCARC05").ChangeState("OPEN");
		Element("CHARACTER_Guardia").ChangeState("TALKED");
		Adventure.current.Save(2);

		Adventure.current.New();
		Assert.Equal("IN_SCENE", Element("ITEM_AMCARC01_Chiave").CurrentStateID);
		AdventureMainState_Game.mode = AdventureMainState_Game.MODES.INTERACTIVE_NOVEL;   // the last game's

		Adventure.current.Load(2);
		Assert.False(AdventureMainState_Game.isInteractiveNovel);
		AdventureElementLogic key = Element("ITEM_AMCARC01_Chiave");
		Assert.Equal("IN_INVENTORY", key.CurrentStateID);
		Assert.Equal("yes", key.variables.GetString("Looked", string.Empty));
		Assert.Equal(3f, Element("USER").variables.GetFloat("Points"));
		Assert.True(key.Def.ByID.ContainsKey("USED"));
		// a loaded state gives its actions back
		Frames(2);
		Assert.NotNull(Element("ITEM_AMCARC01_Quadro").actions.GetActionByID("OBSERVE"));
		Assert.NotNull(Element("ITEM_Door_AMCARC05").actions.GetActionByID("GO"));
		Assert.NotNull(Element("CHARACTER_Guardia").actions.GetActionByID("TALK"));
		Assert.Equal("DIALOGUE_GuardiaWatchword", Element("CHARACTER_Guardia").variables.GetString("DialogueID"));

		// an empty slot leaves the running game and its mode as they are
		AdventureMainState_Game.mode = AdventureMainState_Game.MODES.INTERACTIVE_NOVEL;
		Adventure.current.Load(5);
		Assert.Equal("IN_INVENTORY", Element("ITEM_AMCARC01_Chiave").CurrentStateID);
		Assert.True(AdventureMainState_Game.isInteractiveNovel);
	}
}
