/*
 * The minigames of the library (AMCARC07), the prison (AMCARC08, AMCARC10, AMCARC11), the wood
 * (AMCARC12) and the village (AMVILL01), each run from a new game through the run-minigame
 * command on its element, played with the actions, drops and state changes its states expect, up
 * to its success and the way back to the last scene (or, without success, its exit).
 */
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine.ViewModes.Default;
using UnityEngine;
using Xunit;

public class MiniGameTestsB : Play
{
	// A new game in SCENE_AMCARC01 whose character runs the element's minigame as a script does.
	static AdventureElementLogic Run(string className)
	{
		NewGame();
		AdventureLogicUtils.Self.currentCharacterElement.commandManager.AddCommandFromScript("AdventureCommand_RunMiniGameLogic", "MINIGAME_" + className);
		Seconds(2);
		Assert.Equal(className, MiniGame.current.GetType().Name);
		return Element("MINIGAME_" + className);
	}

	// The character does the action on the element, as the action ring fires it.
	static void Fire(string elementID, string actionID)
	{
		Element(elementID).actions.FireAction(actionID, "EYMERICH");
		Frames(1);
	}

	// Drags the item from the inventory and drops it on the element.
	static void Drop(string itemID, string elementID)
	{
		AdventureView_Default view = (AdventureView_Default)Adventure.current.view;
		AdventureView_Default_State_DraggingItems dragging = view.ChangeState<AdventureView_Default_State_DraggingItems>();
		dragging.currentDraggingItem = Element(itemID);
		dragging.DropDo(Element(elementID));
		Frames(1);
	}

	static void Take(params string[] itemIDs)
	{
		foreach (string id in itemIDs)
		{
			AdventureLogicUtils.Self.currentCharacterElement.inventory.AddItem(id);
			Element(id).ChangeState("IN_INVENTORY");
		}
	}

	// The minigame ended: its element in SUCCESS (or not), the character back in the first scene.
	static void Ended(AdventureElementLogic minigame, bool success)
	{
		Assert.Equal(success ? "SUCCESS" : "ACTIVE", minigame.CurrentStateID);
		Seconds(3);
		Assert.Null(MiniGame.current);
		Assert.Equal("SCENE_AMCARC01", AdventureLogicUtils.Self.currentSceneElement.Def.ID);
	}

	[Theory]
	[InlineData("AMCARC07_SFI01")]
	[InlineData("AMCARC07_SFI02")]
	[InlineData("AMCARC07_SFI04")]
	public void AMCARC07_TheLibraryBooksSayTheirTitlesUntilTheBackIconExits(string className)
	{
		AdventureElementLogic minigame = Run(className);
		Fire("wBook_1", "TAKE");
		Seconds(2);
		Assert.Equal(((AMCARC07_SFI01)MiniGame.current).RandomTitleList[1].Title, AdventureView_Default_State_Talk.textID);
		Seconds(3);
		Assert.IsAssignableFrom<MiniGames.AMCARC07SFI01.AMCARC07_SFI01_BaseState0>(MiniGame.current.StateManager.Current);
		EvilGuiComponent back = Gui("backIcon");
		Click(back.rx + back.w / 2, back.ry + back.h / 2);
		Ended(minigame, false);
	}

	[Fact]
	public void AMCARC07_SFI03_TheRightBookReadToItsFifthPageSucceeds()
	{
		AdventureElementLogic minigame = Run("AMCARC07_SFI03");
		Fire("rBook_9", "TAKE");
		Seconds(1.5f);
		Click(100, 100);
		// The pages turned by the god's help, once its cool-down is over each time.
		for (int page = 1; page < 5; page++)
		{
			AdventureMainState_Game.SetCoolDownCounter(AdventureMainState_Game.COOLDOWNMAX);
			Keys(KeyCode.LeftShift);
			Seconds(2);
		}
		Assert.Equal("SUCCESS", minigame.CurrentStateID);
		for (int narration = 0; narration < 4; narration++)
		{
			Seconds(2.5f);
			Click(100, 100);
		}
		Seconds(6);
		Ended(minigame, true);
	}

	[Fact]
	public void AMCARC08_SFI01_TheDrawerTrickThenThePiecesGiveBothVials()
	{
		AdventureElementLogic minigame = Run("AMCARC08_SFI01");
		foreach (string action in new[] { "HIT", "PULL", "PRESS", "MOVE" })
			Fire("Cassetto", action);
		Fire("pieceA1", "TAKE");
		Fire("pieceB1", "TAKE");
		Assert.IsType<MiniGames.AMCARC08SFI01.AMCARC08_SFI01_State5>(MiniGame.current.StateManager.Current);
		Seconds(6);
		Fire("ITEM_Veleno", "TAKE");
		Fire("ITEM_Antidoto", "TAKE");
		Assert.True(AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_Antidoto"));
		Seconds(2);
		Ended(minigame, true);
	}

	[Fact]
	public void AMCARC08_SFI02_TheKnifeTheThreePiecesThenTheBarsOpenTheTrapdoor()
	{
		AdventureElementLogic minigame = Run("AMCARC08_SFI02");
		Take("ITEM_Coltellino", "ITEM_MetalPiece1", "ITEM_MetalPiece2", "ITEM_MetalPiece3");
		Drop("ITEM_Coltellino", "incrostazione");
		Assert.IsType<MiniGames.AMCARC10SFI01.AMCARC08_SFI02_State1>(MiniGame.current.StateManager.Current);
		// The scraping by the god's help, once its cool-down is over.
		AdventureMainState_Game.SetCoolDownCounter(AdventureMainState_Game.COOLDOWNMAX);
		Keys(KeyCode.LeftShift);
		Frames(2);
		Assert.Equal("GRATTATO", minigame.CurrentStateID);
		foreach (string piece in new[] { "1", "2", "3" })
			Drop("ITEM_MetalPiece" + piece, "incrostazione");
		Assert.IsType<MiniGames.AMCARC10SFI01.AMCARC08_SFI02_State3>(MiniGame.current.StateManager.Current);
		foreach (string bar in new[] { "Sbarra1_1", "SbarraContainer", "Barra1" })
			Fire(bar, "USE");
		Seconds(3.5f);
		Ended(minigame, true);
	}

	[Fact]
	public void AMCARC10_SFI01_TheRightNoteOnThePaperSucceeds()
	{
		AdventureElementLogic minigame = Run("AMCARC10_SFI01");
		Fire("Note01", "OBSERVE");
		Fire("paper", "OBSERVE");
		Fire("Note03", "OBSERVE");
		Seconds(2);
		Fire("paper", "OBSERVE");
		Seconds(9);
		Assert.Equal("ACTIVE", minigame.CurrentStateID);
		Seconds(1.5f);
		Ended(minigame, true);
	}

	[Fact]
	public void AMCARC11_SFI01_ExitsOnceItsLineIsSaid()
	{
		AdventureElementLogic minigame = Run("AMCARC11_SFI01");
		Assert.IsType<AdventureView_Default_State_Talk>(((AdventureView)Adventure.current.view).StateManager.Current);
		Seconds(1);
		Click(100, 100);
		Ended(minigame, false);
	}

	[Fact]
	public void AMCARC12_SFI01_PushingTheStoneIsAnsweredTakingTheAcornSucceeds()
	{
		AdventureElementLogic minigame = Run("AMCARC12_SFI01");
		Fire("Pietra1", "PUSH");
		Seconds(1);
		Assert.Equal("Your sufferings are over.", GUITalk.current._textLabels[0].text);
		Seconds(3);
		Fire("Ghianda", "TAKE");
		Assert.True(AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_CMP01_GhiandaDoppia"));
		Seconds(3.5f);
		Ended(minigame, true);
	}

	[Fact]
	public void AMCARC12_SFI02_ObservingTheAcornThenClickingSucceeds()
	{
		AdventureElementLogic minigame = Run("AMCARC12_SFI02");
		Fire("GhiandaDoppia", "OBSERVE");
		Seconds(1);
		Click(100, 100);
		Ended(minigame, true);
	}

	[Fact]
	public void AMVILL01_SFI01_TheBodyThenEachWoundThenTheEarSucceeds()
	{
		AdventureElementLogic minigame = Run("AMVILL01_SFI01");
		foreach (string part in new[] { "1", "2", "3", "4", "1" })
			Fire("OsservaCadavere" + part, "OBSERVE");
		Assert.IsType<MiniGames.AMCARC10SFI01.AMVILL01_SFI01_State1>(MiniGame.current.StateManager.Current);
		foreach (string part in new[] { "1", "3b", "4", "5", "6", "7", "7" })
			Fire("OsservaCadavereDettaglio" + part, "OBSERVE");
		Assert.True(GameObject.Find("OrecchioGrande").renderer.enabled);
		Seconds(2.5f);
		Click(100, 100);
		Ended(minigame, true);
	}
}
