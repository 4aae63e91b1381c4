/*
 * The minigame framework (run-minigame command, the minigame view creating the element's class,
 * its states and handlers, clicks and drops forwarded to the current state, success, exit and the
 * god's help step) and the minigames of the chapel (AMCARC02), the statues (AMCARC04) and the
 * guard's room (AMCARC05), each run from a new game through the run-minigame command on its
 * element and played with real clicks on its handlers, drops from the inventory or the god's help.
 */
using System;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using UnityEngine;
using Xunit;

public class MiniGameTestsA : Play
{
	// A new game in SCENE_AMCARC01 whose character runs the minigame element as a script does.
	static AdventureElementLogic Run(string elementID, string className, string sceneName)
	{
		NewGame();
		AdventureLogicUtils.Self.currentCharacterElement.commandManager.AddCommandFromScript("AdventureCommand_RunMiniGameLogic", elementID);
		Seconds(2);
		Assert.Equal(className, MiniGame.current.GetType().Name);
		Assert.Equal(sceneName, Application.loadedLevelName);
		return Element(elementID);
	}

	static AdventureElementLogic Run(string className)
	{
		return Run("MINIGAME_" + className, className, className);
	}

	// The player clicks the object (brought just in front of the main camera, then put back); a
	// handler on no scene object is on the place holder the framework made for it.
	static void ClickOn(string name)
	{
		GameObject go = GameObject.Find(name) ?? GameObject.Find(AdventureViewNames.PLACE_HOLDER_PREFIX + name);
		Vector3 position = go.transform.position;
		Transform cam = Camera.main.transform;
		go.transform.position = cam.position + cam.forward * 2;
		ClickAt(go.transform.position);
		go.transform.position = position;
	}

	// The pointer comes onto the point, then clicks.
	static void ClickAt(Vector3 world)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(world);
		EnginePlayer.MoveMouse(screen.x + 1, screen.y + 1);
		Frames(1);
		EnginePlayer.MoveMouse(screen.x, screen.y);
		Frames(1);
		Click(screen.x, screen.y);
	}

	// The line being spoken ends (the player skips it once it can be skipped).
	static void EndTalk()
	{
		Seconds(1.5f);
		Keys(KeyCode.Space);
		Frames(5);
	}

	static void Take(params string[] itemIDs)
	{
		foreach (string id in itemIDs)
		{
			AdventureLogicUtils.Self.currentCharacterElement.inventory.AddItem(id);
			Element(id).ChangeState("IN_INVENTORY");
		}
	}

	// The player asks for the god's help (Shift), once it may be asked again.
	static void GodsHelp()
	{
		AdventureMainState_Game.SetCoolDownCounter(AdventureMainState_Game.COOLDOWNMAX);
		Keys(KeyCode.LeftShift);
		Frames(2);
	}

	// Clicks the middle of a GUI piece, once the game bar has slid back in after a line.
	static void ClickGui(string name)
	{
		Seconds(1);
		EvilGuiComponent piece = Gui(name);
		Click(piece.rx + piece.w / 2, piece.ry + piece.h / 2);
	}

	// The player drags the item from the inventory and drops it on the element (or on no element).
	static void Drop(string itemID, string elementID)
	{
		AdventureView_Default view = (AdventureView_Default)Adventure.current.view;
		AdventureView_Default_State_DraggingItems dragging = view.ChangeState<AdventureView_Default_State_DraggingItems>();
		dragging.currentDraggingItem = Element(itemID);
		dragging.DropDo(elementID == null ? null : Element(elementID));
		Frames(1);
	}

	// The minigame ended: its element in SUCCESS (or still ACTIVE), the character back in the
	// scene it came from, no minigame left.
	static void Ended(AdventureElementLogic minigame, bool success)
	{
		Assert.Equal(success ? "SUCCESS" : "ACTIVE", minigame.CurrentStateID);
		Seconds(3);
		Assert.Null(MiniGame.current);
		Assert.Null(AdventureMiniGameView.currentMinigame);
		Assert.Equal("SCENE_AMCARC01", AdventureLogicUtils.Self.currentSceneElement.Def.ID);
		Assert.Equal("AMCARC01", Application.loadedLevelName);
		Assert.IsType<AdventureView_Default_State_Navigation>(((AdventureView_Default)Adventure.current.view).StateManager.Current);
	}

	// ---- the framework's own rules

	// The god's help step in a minigame is the step of its current state (here a click on the
	// next stone); leaving a minigame in which it was used costs a leaf, and its handlers go.
	[Fact]
	public void GodsHelpInAMinigamePlaysItsNextStepAndLeavingCostsALeaf()
	{
		Run("AMCARC04_SFI03");
		EndTalk();
		AdventureLogicUtils.Self.currentUserElement.variables.SetFloat("Points", 50);
		GodsHelp();
		Seconds(2);
		Assert.Equal(1.515826f - 0.0075f, GameObject.Find("SportelloS").transform.position.x, 4);
		EndTalk();
		Assert.NotNull(Element("Button1_1"));
		ClickGui("backIcon");
		Ended(Element("MINIGAME_AMCARC04_SFI03"), false);
		Assert.Null(Element("Button1_1"));
		Assert.Equal(50 - (AdventureDefStaticAnalyzer.current.GetTotalPoints() / 100 + 1), AdventureLogicUtils.Self.GetPoints());
	}

	// A script that puts a minigame in FORCE_SUCCESS has its view solve it, even one with no
	// success of its own.
	[Fact]
	public void AScriptForcesTheSuccessOfAMinigame()
	{
		AdventureElementLogic minigame = Run("AMCARC04_SFI05");
		((AdventureLogic)Adventure.current.logic).SetStateOf("MINIGAME_AMCARC04_SFI05", "FORCE_SUCCESS");
		Frames(2);
		Ended(minigame, true);
	}

	// ---- AMCARC05: the guard's room

	[Fact]
	public void AMCARC05_SFI01_ObservingTheBaphometSucceeds()
	{
		AdventureElementLogic minigame = Run("AMCARC05_SFI01");
		EndTalk();
		ClickOn("ITEM_Guardia_EyeZoom");
		EndTalk();
		Assert.Equal("ACTIVE", minigame.CurrentStateID);
		ClickOn("ITEM_Guardia_BaphometZoom");
		EndTalk();
		Ended(minigame, true);
	}

	// No success: the poison shows its drops, then the player leaves by the back icon.
	[Fact]
	public void AMCARC05_SFI02_PoisonOnTheBaphometThenBack()
	{
		AdventureElementLogic minigame = Run("AMCARC05_SFI02");
		AdventureLogicUtils.Self.currentUserElement.variables.SetFloat("Points", 5);
		Take("ITEM_Veleno");
		Drop("ITEM_Veleno", "ITEM_BaphometOnPanni");
		Seconds(2);
		Assert.Equal("AVVELENANDO", Element("ITEM_BaphometOnPanni").CurrentStateID);
		Assert.False(AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_Veleno"));
		Assert.True(GameObject.Find("Drops").GetComponent<ParticleSystem>().enableEmission);
		ClickGui("backIcon");
		Ended(minigame, false);
		Assert.Equal(5f, AdventureLogicUtils.Self.GetPoints());
	}

	// Each gem dropped on its own layer lights up there; with all seven the minigame succeeds.
	[Fact]
	public void AMCARC05_SFI03_SevenGemsOnTheirLayersSucceed()
	{
		AdventureElementLogic minigame = Run("AMCARC05_SFI03");
		EndTalk();
		Take("ITEM_Gemma1", "ITEM_Gemma2", "ITEM_Gemma3", "ITEM_Gemma4", "ITEM_Gemma5", "ITEM_Gemma6", "ITEM_Gemma7");
		Drop("ITEM_Gemma2", "layer1");
		EndTalk();
		Assert.False(GameObject.Find("Gemma1_1").renderer.enabled);
		for (int i = 1; i <= 7; i++)
		{
			Assert.Equal("ACTIVE", minigame.CurrentStateID);
			Drop("ITEM_Gemma" + i, "layer" + i);
			Assert.True(GameObject.Find("Gemma" + i + "_1").renderer.enabled);
			Assert.True(minigame.HasChild("ITEM_Gemma" + i));
		}
		EndTalk();
		Ended(minigame, true);
	}

	// ---- AMCARC04: the statues

	// Every mechanism of the statues in turn, up to the raised central statue whose lock opens.
	[Fact]
	public void AMCARC04_SFI01_TheStatuesMechanismsRaiseTheLock()
	{
		AdventureElementLogic minigame = Run("MINIGAME_AMCARC04_SFI01", "AMCARC04_SFI01", "AMCARC04_SFI01");
		EndTalk();
		ClickOn("statuaC_buttonC");
		EndTalk();
		foreach (string part in "statua0_arm statua0_head mdx_horizo mdx_dxbt dxBottom_slider".Split(' '))
		{
			ClickOn(part);
			Frames(10);
		}
		Assert.IsType<MiniGames.AMCARC04SFI01.AMCARC04_SFI01_State7>(MiniGame.current.StateManager.Current);
		foreach (string part in "statua1_sword mdx_sxbt sxBottom sxBottom_bar statua3_bookA statua3_brickC statua3_brick2 footDxCollider footSxCollider statua3_bigBrickDx wingsSx wingsDx statua3_brick1 statua3_brick3".Split(' '))
		{
			ClickOn(part);
			Frames(2);
		}
		Assert.False(GameObject.Find("brickwall0").renderer.enabled);
		ClickOn("statua3_bookA");
		Seconds(1.5f);
		Assert.IsType<MiniGames.AMCARC04SFI01.AMCARC04_SFI01_State19>(MiniGame.current.StateManager.Current);
		ClickOn("statua0_head");
		ClickOn("statuaC_buttonC");
		Seconds(1.5f);
		Assert.Equal("ACTIVE", minigame.CurrentStateID);
		ClickOn("statuaC_serratura");
		EndTalk();
		Ended(minigame, true);
		Assert.Equal("SERVE_CHIAVE", Element("ITEM_AMCARC04_Serratura").CurrentStateID);
	}

	// The left foot pressed first (the right wings raised): the god's help presses the right
	// foot, then the big brick.
	[Fact]
	public void AMCARC04_SFI01_TheGodsHelpGoesOnAfterTheLeftFootFirst()
	{
		Run("MINIGAME_AMCARC04_SFI01", "AMCARC04_SFI01", "AMCARC04_SFI01");
		EndTalk();
		ClickOn("statuaC_buttonC");
		EndTalk();
		foreach (string part in "statua0_arm statua0_head mdx_horizo mdx_dxbt dxBottom_slider statua1_sword mdx_sxbt sxBottom sxBottom_bar statua3_bookA statua3_brickC statua3_brick2".Split(' '))
		{
			ClickOn(part);
			Frames(10);
		}
		GameObject.Find("wingsDx").transform.localRotation = Quaternion.Euler(340, 0, 0);
		ClickOn("footSxCollider");
		for (int i = 0; i < 2; i++)
		{
			Seconds(2);
			GodsHelp();
			Seconds(2);
		}
		Assert.IsType<MiniGames.AMCARC04SFI01.AMCARC04_SFI01_State16>(MiniGame.current.StateManager.Current);
	}

	// Seventeen stones pressed turn the cross round; pulling the cross then succeeds.
	[Fact]
	public void AMCARC04_SFI02_SeventeenStonesThenTheCross()
	{
		AdventureElementLogic minigame = Run("AMCARC04_SFI02");
		EndTalk();
		ClickOn("pt2");
		EndTalk();
		foreach (int i in new[] { 3, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19 })
		{
			Assert.IsType<MiniGames.AMCARC10SFI01.AMCARC04_SFI02_State0>(MiniGame.current.StateManager.Current);
			ClickOn("pt" + i);
		}
		EndTalk();
		ClickOn("croce");
		Seconds(1.5f);
		EndTalk();
		Ended(minigame, true);
	}

	// The ten stones pressed in their order open the shutters on the eyes.
	[Fact]
	public void AMCARC04_SFI03_TenStonesInOrderOpenTheShutters()
	{
		AdventureElementLogic minigame = Run("AMCARC04_SFI03");
		EndTalk();
		ClickOn("Button1_1");
		EndTalk();
		for (int i = 2; i <= 10; i++)
			ClickOn("Button" + i + "_1");
		Assert.True(GameObject.Find("Eyes1").renderer.enabled);
		EndTalk();
		Ended(minigame, true);
	}

	// The pinnacle, the column, the rose, the stones, the decoration, the sphere, the golden
	// button, the frame and the band; then the wooden frame dragged onto its place.
	[Fact]
	public void AMCARC04_SFI04_TheAltarpieceTakesApartAndTheFrameGoesInPlace()
	{
		AdventureElementLogic minigame = Run("AMCARC04_SFI04");
		EndTalk();
		ClickOn("Pinnacolo1");
		EndTalk();
		foreach (string part in "Colonnin01 Floreale5_ BottoneO08 DecoroAl01 DecoroAl01 SferaPinna BottoneOro CorniceOro DoppiaFasc".Split(' '))
			ClickOn(part);
		Assert.IsType<MiniGames.AMCARC10SFI01.AMCARC04_SFI04_State10>(MiniGame.current.StateManager.Current);
		ClickOn("StrutturaL");
		Click(Screen.width / 2, Screen.height / 2);
		Assert.Equal(GameObject.Find("StrutturaLGoal").transform.position, GameObject.Find("StrutturaLPos").transform.position);
		EndTalk();
		Ended(minigame, true);
	}

	// No success: the god's help step leaves the dark room.
	[Fact]
	public void AMCARC04_SFI05_TheGodsHelpLeavesTheDarkRoom()
	{
		AdventureElementLogic minigame = Run("AMCARC04_SFI05");
		EndTalk();
		EnginePlayer.MoveMouse(100, 200);
		Frames(2);
		Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(100, 200, 2)), GameObject.Find("Light").transform.position);
		GodsHelp();
		Ended(minigame, false);
	}

	// ---- AMCARC02: the chapel

	// The pages turned up to the two stuck together, which are pulled apart on the solution page:
	// success, its line and the page shown zoomed, then the way back.
	[Fact]
	public void AMCARC02_SFI01_TheBookOpenedAtTheStuckPageSucceeds()
	{
		AdventureElementLogic minigame = Run("AMCARC02_SFI01");
		EndTalk();
		BookFlip book = ((AMCARC02_SFI01)MiniGame.current).book;
		foreach (int page in new[] { 1, 2, 4, 5, 6, 7 })
		{
			Assert.Equal(page, book.CurrentPage);
			if (page == 2)
			{
				// the page turned to brings its details, on the page: one clicked says its line
				Vector3 detail = Camera.main.WorldToScreenPoint(GameObject.Find("PageDetail_texture2a_0").transform.position);
				Assert.Contains("[audio] narrative_info_1452", Printed(() => { Click(detail.x, detail.y); Seconds(1); }));
				EndTalk();
				// the left page turns back: the page sound, and the first page's details answer again
				Assert.Contains("[audio] AMCARC02_SFI01_SND01", Printed(() => { ClickAt(GameObject.Find("Pages_Left").transform.position); Seconds(1.5f); }));
				Assert.Equal(1, book.CurrentPage);
				Assert.Contains("[audio] narrative_info_1450", Printed(() => { ClickAt(GameObject.Find("PageDetail_texture1a_0").transform.position); Seconds(1); }));
				EndTalk();
				ClickAt(GameObject.Find("Pages_Right").transform.position);
				Seconds(1.5f);
			}
			ClickAt(GameObject.Find("Pages_Right").transform.position);
			// the character pulls the page for a second while it turns
			Seconds(1.5f);
		}
		Assert.Equal(8, book.CurrentPage);
		ClickOn("Stucked_Pages");
		Seconds(1.5f);
		Assert.Equal(9, book.CurrentPage);
		Assert.IsType<MiniGames.AMCARC02SFI01.AMCARC02_SFI01_State2>(MiniGame.current.StateManager.Current);
		Assert.Equal("SUCCESS", minigame.CurrentStateID);
		EndTalk();
		Assert.NotNull(Gui("ITEM_DemetraPage"));
		EndTalk();
		Ended(minigame, true);
	}

	// The other book: its last page found is the success; the player leaves by the back icon.
	[Fact]
	public void AMCARC02_SFI01B_TheLastPageOfTheBookSucceeds()
	{
		AdventureElementLogic minigame = Run("MINIGAME_AMCARC02_SFI01B", "AMCARC02_SFI01B", "AMCARC02_SFI01");
		EndTalk();
		BookFlip book = ((AMCARC02_SFI01B)MiniGame.current).book;
		for (int page = 1; page < book.MaxPage; page++)
		{
			Assert.Equal("ACTIVE", minigame.CurrentStateID);
			ClickAt(GameObject.Find("Pages_Right").transform.position);
			Seconds(1.5f);
		}
		Assert.Equal(book.MaxPage, book.CurrentPage);
		// the pointer off the page handles: the book takes input again
		EnginePlayer.MoveMouse(5, Screen.height - 5);
		Frames(2);
		Assert.Equal("SUCCESS", minigame.CurrentStateID);
		Assert.True(book.Locked);
		EndTalk();
		ClickGui("backIcon");
		Ended(minigame, true);
	}

	// The seven pieces of the window, each dropped from the inventory where its slot is, make the
	// sentence appear; a click after it leaves.
	[Fact]
	public void AMCARC02_SFI02_TheWindowPiecesInTheirSlotsSucceed()
	{
		AdventureElementLogic minigame = Run("AMCARC02_SFI02");
		Seconds(4);
		EndTalk();
		Vector3[] slots = { new Vector3(-2.442552f, 0.8230758f, 7), new Vector3(-1.132342f, 1.086872f, 7), new Vector3(-2.810151f, 0.8915584f, 7), new Vector3(-1.444743f, 1.49997f, 7), new Vector3(-1.764719f, 0.6258267f, 7), new Vector3(-0.6298418f, 1.102877f, 7), new Vector3(-2.268442f, 1.499367f, 7) };
		for (int i = 1; i <= 7; i++)
		{
			Take("ITEM_Pezzuola" + i);
			// the piece hangs below right of the pointer, 4.3 in front of the camera
			Transform cam = Camera.main.transform;
			Vector3 slot = slots[i - 1];
			slot.z = cam.position.z + (4.3f - Vector3.Dot(new Vector3(slot.x, slot.y, cam.position.z) - cam.position, cam.forward)) / cam.forward.z;
			Vector3 screen = Camera.main.WorldToScreenPoint(slot);
			EnginePlayer.MoveMouse(screen.x - 100, screen.y + 100);
			Frames(1);
			Drop("ITEM_Pezzuola" + i, null);
			Assert.True(minigame.HasChild("ITEM_Pezzuola" + i));
			if (i == 1)
				EndTalk();
		}
		Seconds(2.5f);
		Assert.IsType<MiniGames.AMCARC02SFI02.AMCARC02_SFI02_Solved>(MiniGame.current.StateManager.Current);
		Assert.Equal("SUCCESS", minigame.CurrentStateID);
		Keys(KeyCode.Space);
		Ended(minigame, true);
	}

	// The fifteen roots cut one by one, the last by the god's help (which passes over the roots
	// already cut); the inscription appears and a click leaves.
	[Fact]
	public void AMCARC02_SFI03_CuttingTheFifteenRootsSucceeds()
	{
		AdventureElementLogic minigame = Run("AMCARC02_SFI03");
		EndTalk();
		for (int i = 1; i <= 15; i++)
		{
			if (i < 15)
				ClickOn("tagl" + i);
			else
				GodsHelp();
			// the character pulls for a second, then the next root may be cut
			Seconds(1.2f);
			Assert.True(GameObject.Find("tagl" + i).renderer.enabled);
			Assert.False(GameObject.Find("int" + i).renderer.enabled);
		}
		EndTalk();
		Seconds(1);
		Assert.Equal("ACTIVE", minigame.CurrentStateID);
		Click(10, 300);
		Ended(minigame, true);
	}
}
