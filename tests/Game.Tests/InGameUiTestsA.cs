/*
 * The first half of the in-game interface, driven as a player does from a new game on the shipped
 * data: scene changes through a door, element click with the action ring, the selected-element
 * label and the mouse pointer, the inventory with drag and use-on, item zoom, a spoken line with
 * subtitles and dubbing, a dialogue with answers, typed text commands. The scene stand-in holds
 * the place holders of the cell (AMCARC01) and the courtyard (AMCARC05) in front of the camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine.ViewModes.Default;
using UnityEngine;
using Xunit;

public class InGameUiTestsA : Play
{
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
		Hover(p);
		Click(p.x, p.y);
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
		NewGame();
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

	static string Label { get { return ((EvilGuiLabel)Gui("SELECTEDLABEL")).text; } }
	static float Alpha(string name) { return Gui(name).renderer.material.color.a; }

	static void WaitFor<T>(float seconds)
	{
		for (int i = 0; i < seconds * FramesPerSecond && !(ViewState is T); i++)
			Frames(1);
		Assert.IsType<T>(ViewState);
	}

	[Fact]
	public void AnElementsLabelPointerIconsAndActionRingLeadToTheFiredAction()
	{
		NewGame();
		Hover(ScreenOf("ITEM_AMCARC01_Quadro"));
		Assert.Equal("Painting", Label);
		// the only action fires at the click, with no ring; the talk that follows hides the
		// pointer and shows it again at its end
		ClickOn("ITEM_AMCARC01_Quadro");
		Assert.Null(GUIActions.current);
		WaitFor<AdventureView_Default_State_Talk>(8);
		Assert.False(Gui("MousePointer").renderer.enabled);
		WaitFor<AdventureView_Default_State_Navigation>(4);
		Assert.True(Gui("MousePointer").renderer.enabled);

		Hover(ScreenOf("ITEM_AMCARC01_Baule"));
		Seconds(0.5f);
		Assert.NotNull(Gui("mousePointerActionIcon_OBSERVE"));
		Assert.Equal(1f, Alpha("MousePointerOver"));
		Hover(ScreenOf("ITEM_Door_AMCARC05"));
		Seconds(0.5f);
		Assert.Equal("Door", Label);
		Assert.Equal(1f, Alpha("MousePointerMulti"));

		ClickOn("ITEM_Door_AMCARC05");
		Seconds(0.5f);
		Assert.IsType<AdventureView_Default_State_ActionsNavigation>(ViewState);
		Assert.NotNull(Gui("ActionButton_GO"));
		EvilGuiComponent observe = Gui("ActionButton_OBSERVE");
		Hover(new Vector3(observe.rx + observe.w / 2, observe.ry + observe.h / 2));
		Assert.Equal("Observe door", Label);
		ClickGui("ActionButton_OBSERVE");
		Seconds(0.5f);
		Assert.Null(GUIActions.current);
		Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);
		WaitFor<AdventureView_Default_State_Talk>(10);
		Assert.Equal("The door to the courtyard.", GUITalk.current._textLabels[0].text);

		WaitFor<AdventureView_Default_State_Navigation>(4);
		Hover(Camera.main.WorldToScreenPoint(new Vector3(1, -1, 6)));
		Seconds(0.5f);
		Assert.Equal(0f, Alpha("MousePointerOver"));
	}

	// a ring opened again while the closed one still eases out: the old ring goes, the new one
	// keeps its buttons
	[Fact]
	public void ARingOpenedAgainWhileTheClosedOneEasesOutKeepsItsButtons()
	{
		NewGame();
		ClickOn("ITEM_Door_AMCARC05");
		Seconds(0.5f);
		Vector3 door = ScreenOf("ITEM_Door_AMCARC05");
		Keys(KeyCode.Escape);
		Frames(4);
		Click(door.x, door.y);
		Seconds(1);
		Func<string, int> live = name => UnityEngine.Object.FindObjectsOfType(typeof(EvilGuiComponent)).Count(c => ((EvilGuiComponent)c).name == name);
		Assert.Equal(1, live("Panel"));
		Assert.Equal(1, live("ActionButton_GO"));
		// the GUI's table holds the new ring's pieces, named as the old ring's
		Assert.Contains(EvilGui.instance().components.Values, c => c.name == "Panel");
		Assert.Contains(EvilGui.instance().components.Values, c => c.name == "ActionButton_GO");
	}

	[Fact]
	public void ALineIsSpokenWithItsTextSubtitlesAndDubbingUntilTheClipEnds()
	{
		PlayerPrefs.SetInt("MainMenuOptions.Localization_SubTitles", 2);
		NewGame();
		ClickOn("ITEM_AMCARC01_Quadro");
		WaitFor<AdventureView_Default_State_Talk>(8);

		Assert.Equal("A portrait of the bishop. Someone has scratched his eyes out.", GUITalk.current._textLabels[0].text);
		Assert.Equal("Un ritratto del vescovo. Qualcuno gli ha graffiato gli occhi.", GUITalk.current._textSubtitles[0].text);
		AudioSource voice = ViewOf("EYMERICH").GetComponent<AudioSource>();
		Assert.Equal("1001", voice.clip.name);
		Assert.True(voice.isPlaying);
		Seconds(voice.clip.length + 0.3f);
		Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);
		Assert.Null(GUITalk.current);
	}

	// with the dialogue text off, the subtitles still show
	[Fact]
	public void ALineWithTheTextOffStillShowsItsSubtitles()
	{
		PlayerPrefs.SetInt("MainMenuOptions.Localization_SubTitles", 2);
		PlayerPrefs.SetInt("MainMenuOptions.Localization_ToggleDialogueText", 1);
		NewGame();
		ClickOn("ITEM_AMCARC01_Quadro");
		WaitFor<AdventureView_Default_State_Talk>(8);
		Assert.Equal("Un ritratto del vescovo. Qualcuno gli ha graffiato gli occhi.", GUITalk.current._textSubtitles[0].text);
	}

	static Vector3 Center(EvilGuiComponent c)
	{
		return new Vector3(c.rx + c.w / 2, c.ry + c.h / 2);
	}

	static void TakeTheKeyAndOpenTheInventory()
	{
		Act("ITEM_AMCARC01_Chiave", "TAKE", 6);
		ClickGui("headerHandler");
		Seconds(1);
	}

	[Fact]
	public void TheInventoryOpensAndAnItemDraggedOntoAnElementIsUsedOnIt()
	{
		NewGame();
		TakeTheKeyAndOpenTheInventory();
		Assert.Equal("IN_INVENTORY", Element("ITEM_AMCARC01_Chiave").CurrentStateID);
		Assert.False(GUIInventory.hidden);
		Assert.IsType<AdventureView_Default_State_InventoryNavigation>(ViewState);

		// held on the item it starts dragging, the item follows the pointer and the label tells
		// what it would be used on
		Vector3 from = Center(Gui("ITEM_AMCARC01_Chiave_0"));
		EnginePlayer.MouseDown(from.x, from.y);
		Seconds(1);
		Assert.IsType<AdventureView_Default_State_DraggingItems>(ViewState);
		Vector3 chest = ScreenOf("ITEM_AMCARC01_Baule");
		for (int i = 1; i <= 10; i++)
		{
			EnginePlayer.MoveMouse(from.x + (chest.x - from.x) * i / 10, from.y + (chest.y - from.y) * i / 10);
			Frames(2);
		}
		Assert.Equal(chest.x - 32, Gui("ITEM_AMCARC01_Chiave_0").x, 1f);
		Assert.Equal("Use key on chest", Label);
		EnginePlayer.MouseUp(chest.x, chest.y);
		Frames(2);
		Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);

		WaitFor<AdventureView_Default_State_Talk>(10);
		Assert.Equal("OPEN", Element("ITEM_AMCARC01_Baule").CurrentStateID);
		Assert.Equal("USED", Element("ITEM_AMCARC01_Chiave").CurrentStateID);
		Assert.Equal("The key turns: the chest is open.", GUITalk.current._textLabels[0].text);
		Assert.Equal(0, GUIInventory.current.nItems);
	}

	[Fact]
	public void ObservingAnItemOfTheInventoryZoomsOnIt()
	{
		NewGame();
		TakeTheKeyAndOpenTheInventory();
		ClickGui("ITEM_AMCARC01_Chiave_0");
		Seconds(0.5f);
		Assert.IsType<AdventureView_Default_State_ActionsNavigation>(ViewState);
		ClickGui("ActionButton_OBSERVE");
		WaitFor<AdventureView_Default_State_Talk>(3);

		Assert.Same(typeof(AdventureView_Default_State_ItemZoom), View.StateManager.Current is AdventureViewState s ? s.previousStateType : null);
		Assert.Equal("ITEM_AMCARC01_Chiave", GUIItemZoom.current.itemID);
		Assert.NotNull(Gui("ITEM_AMCARC01_Chiave"));
		Assert.Equal("It might open something in this cell.", GUITalk.current._textLabels[0].text);
		// the zoom fades at a click
		Click(10, 10);
		Seconds(0.5f);
		Assert.Null(GUIItemZoom.current);
		Assert.Null(Gui("ITEM_AMCARC01_Chiave"));
	}

	[Fact]
	public void ADialogueOffersItsAnswersAndEachLeadsOnToItsOwnEnd()
	{
		NewGame();
		Act("ITEM_Door_AMCARC05", "GO", 6);
		Act("CHARACTER_Guardia", "TALK", 1);
		WaitFor<AdventureView_Default_State_Dialogue>(6);
		Seconds(0.5f);

		Assert.Equal("2001", ViewOf("CHARACTER_Guardia").GetComponent<AudioSource>().clip.name);
		Assert.Equal("Who are you?", ((EvilGuiLabel)Gui("label0_0")).text);
		Assert.Equal("Goodbye.", ((EvilGuiLabel)Gui("label1_0")).text);
		Assert.True(Gui("MousePointer").renderer.enabled);
		// the inventory's handle is out of the screen while the dialogue lasts
		Assert.True(Gui("headerHandler").ry >= Screen.height);

		ClickGui("GUIMultipleAnswersContainerAnswer1");
		Seconds(0.5f);
		Assert.Null(GUIMultipleAnswers.current);
		Assert.Equal("Go with God, father.", GUITalk.current._textLabels[0].text);
		WaitFor<AdventureView_Default_State_Navigation>(4);
		Assert.Equal("GUARDING", Element("CHARACTER_Guardia").CurrentStateID);
		Assert.True(Gui("headerHandler").ry < Screen.height);
		Assert.True(Gui("MousePointer").renderer.enabled);
		Seconds(0.5f);

		// the question is heard once while its answers wait
		Assert.Single(Regex.Matches(Printed(() => { Act("CHARACTER_Guardia", "TALK", 1); WaitFor<AdventureView_Default_State_Dialogue>(6); Seconds(4); }), "audio. 2001"));
		ClickGui("GUIMultipleAnswersContainerAnswer0");
		Seconds(0.5f);
		Assert.Equal("I guard this courtyard for the bishop.", GUITalk.current._textLabels[0].text);
		Assert.Equal("2004", ViewOf("CHARACTER_Guardia").GetComponent<AudioSource>().clip.name);
		Assert.Equal("TALKED", Element("CHARACTER_Guardia").CurrentStateID);
		WaitFor<AdventureView_Default_State_Navigation>(5);
		Assert.Null(GUITalk.current);

		// talked to, he asks for the watchword; each typed answer is taken once
		foreach (string[] round in new[] { new[] { "blorp", "That is not the watchword." }, new[] { "blorp", "That is not the watchword." }, new[] { "pax", "That is the watchword. Go in, father." } })
		{
			Seconds(0.5f);
			Act("CHARACTER_Guardia", "TALK", 1);
			WaitFor<AdventureView_Default_State_Dialogue>(6);
			Seconds(3);
			Assert.Equal("The watchword, father?", GUITalk.current._textLabels[0].text);
			Type(round[0]);
			Keys(KeyCode.Return);
			Frames(2);
			Assert.Equal(round[1], GUITalk.current._textLabels[0].text);
			WaitFor<AdventureView_Default_State_Navigation>(4);
		}

		// the fifth of five answers stands on the screen too
		GUIAnswer fifth = GUIAnswer.Create("FiveAnswers", 4, 5, "fifth", null);
		Seconds(0.5f);
		Assert.InRange(fifth.button.y + fifth.button.h, 0, Screen.height);
	}

	static void Command(string text)
	{
		Type(text.Substring(0, 1));
		Frames(2);
		Type(text);
		Frames(2);
		Keys(KeyCode.Return);
	}

	[Fact]
	public void TypedCommandsFireActionWordsTheGodsHelpStepAndBack()
	{
		NewGame();
		Seconds(1);
		// a first key opens the command line; the words typed get their completion hint
		Type("e");
		Frames(2);
		Assert.IsType<AdventureView_Default_State_InputText>(ViewState);
		Type("exam");
		Frames(2);
		Assert.Equal("ine", GUITextCommandInput.current._suggestText.text);
		Type("ine picture");
		Frames(2);
		Keys(KeyCode.Return);
		WaitFor<AdventureView_Default_State_Talk>(8);
		Assert.Equal("A portrait of the bishop. Someone has scratched his eyes out.", GUITalk.current._textLabels[0].text);
		WaitFor<AdventureView_Default_State_Navigation>(4);
		// an action's and an element's first word (the shown name) can be typed as well
		Type("o");
		Frames(2);
		Type("observe che");
		Frames(2);
		Assert.Equal("st", GUITextCommandInput.current._suggestText.text);
		Type("st");
		Frames(2);
		Keys(KeyCode.Return);
		WaitFor<AdventureView_Default_State_Talk>(8);
		Assert.Equal("The chest is locked.", GUITalk.current._textLabels[0].text);
		WaitFor<AdventureView_Default_State_Navigation>(4);

		// the words follow the text language, switched mid-game
		LanguageModes.currentDialogueText.SetLangID("ita");
		foreach (string[] said in new[] { new[] { "osserva baule", "Il baule e chiuso a chiave." }, new[] { "observe chest", "Non" } })
		{
			Command(said[0]);
			WaitFor<AdventureView_Default_State_Talk>(8);
			Assert.StartsWith(said[1], GUITalk.current._textLabels[0].text);
			WaitFor<AdventureView_Default_State_Navigation>(4);
		}
		LanguageModes.currentDialogueText.SetLangID("eng");

		// help plays the next step of the solution once the command line is left
		AdventureMainState_Game.SetCoolDownCounter(AdventureMainState_Game.COOLDOWNMAX);
		int helps = AdventureMainState_Game.GetNumberOfGodHelp();
		Command("help");
		Keys(KeyCode.Escape);
		Seconds(8);
		Assert.Equal(helps - 1, AdventureMainState_Game.GetNumberOfGodHelp());
		Assert.Equal("IN_INVENTORY", Element("ITEM_AMCARC01_Chiave").CurrentStateID);

		// an item is used on an element, as the drag from the inventory does
		Command("use key on chest");
		WaitFor<AdventureView_Default_State_Talk>(10);
		Assert.Equal("OPEN", Element("ITEM_AMCARC01_Baule").CurrentStateID);
		Assert.Equal("The key turns: the chest is open.", GUITalk.current._textLabels[0].text);
		WaitFor<AdventureView_Default_State_Navigation>(4);

		// back leaves a minigame
		AdventureLogicUtils.Self.currentCharacterElement.commandManager.AddCommandFromScript("AdventureCommand_RunMiniGameLogic", "MINIGAME_AMCARC12_SFI01");
		WaitFor<AdventureView_Default_State_MiniGame>(3);
		Command("back");
		Seconds(2);
		Assert.Equal("AMCARC01", Application.loadedLevelName);
		Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);

		// two actions start with "go": "go to" the door, "go into" the burrow
		Command("go to door");
		Seconds(8);
		Assert.Equal("AMCARC05", Application.loadedLevelName);
		Command("go into burrow");
		WaitFor<AdventureView_Default_State_MiniGame>(8);
	}

	[Fact]
	public void TheActionRingClosesOnEscapeAndOnAClickBesideIt()
	{
		NewGame();
		ClickOn("ITEM_Door_AMCARC05");
		Seconds(0.5f);
		Keys(KeyCode.Escape);
		Frames(2);
		Assert.Null(GUIActions.current);
		Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);

		ClickOn("ITEM_Door_AMCARC05");
		Seconds(0.5f);
		Vector3 beside = Camera.main.WorldToScreenPoint(new Vector3(1, -1, 6));
		Click(beside.x, beside.y);
		Seconds(0.5f);
		Assert.Null(GUIActions.current);
		Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);
		Assert.Empty(AdventureLogicUtils.Self.currentCharacterElement.commandManager.childs);
	}

	[Fact]
	public void TheCommandLineOpensOnALetterOnlyWhileTheLabelShowsAndClosesOnEscape()
	{
		NewGame();
		foreach (string key in new[] { "1", "\b", " " })
		{
			Type(key);
			Frames(2);
			Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);
		}
		ClickOn("ITEM_AMCARC01_Quadro");
		WaitFor<AdventureView_Default_State_Talk>(8);
		Type("x");
		Frames(2);
		Assert.IsType<AdventureView_Default_State_Talk>(ViewState);
		WaitFor<AdventureView_Default_State_Navigation>(4);

		Type("x");
		Frames(2);
		Assert.False(GUITextCommandInput.current.hidden);
		Keys(KeyCode.Escape);
		Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);
		Assert.True(GUITextCommandInput.current.hidden);
	}

	[Fact]
	public void TheRingsUseCarriesTheItemToTheElementClickedAndEscapeDropsADrag()
	{
		NewGame();
		TakeTheKeyAndOpenTheInventory();
		Vector3 from = Center(Gui("ITEM_AMCARC01_Chiave_0"));
		EnginePlayer.MouseDown(from.x, from.y);
		Seconds(1);
		Keys(KeyCode.Escape);
		EnginePlayer.MouseUp(from.x, from.y);
		Frames(2);
		Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);
		Assert.Equal("CLOSED", Element("ITEM_AMCARC01_Baule").CurrentStateID);
		Assert.Equal(1, GUIInventory.current.nItems);

		// the inventory stays out; its handle closes it and opens it again for its items' rings
		ClickGui("headerHandler");
		Seconds(1.5f);
		ClickGui("headerHandler");
		Seconds(1);
		ClickGui("ITEM_AMCARC01_Chiave_0");
		Seconds(0.5f);
		ClickGui("ActionButton_DRAG");
		Assert.IsType<AdventureView_Default_State_DraggingItems>(ViewState);
		Seconds(1);
		ClickOn("ITEM_AMCARC01_Baule");
		WaitFor<AdventureView_Default_State_Talk>(10);
		Assert.Equal("OPEN", Element("ITEM_AMCARC01_Baule").CurrentStateID);
		WaitFor<AdventureView_Default_State_Navigation>(4);
		Hover(ScreenOf("ITEM_AMCARC01_Quadro"));
		Assert.Equal("Painting", Label);
	}
}
