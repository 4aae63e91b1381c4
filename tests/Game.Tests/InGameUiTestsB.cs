/*
 * The second half of the in-game interface, from a new game on the shipped data driven with the
 * stand-in's input: both consoles, the pause menu, map travel, the info book and the character
 * switch from the game bar, the hints (sub-goal notifier, god's-help step with its budget and
 * cooldown, loading tips), accessibility by keys, the camera modes.
 */
using System.Collections.Generic;
using System.Reflection;
using PelveTec.Accessibiliy;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine.ViewModes.Default;
using UnityEngine;
using Xunit;

public class InGameUiTestsB : Play
{
	static void ClickOn(string name)
	{
		EvilGuiComponent c = Gui(name);
		Click(c.rx + c.w / 2, c.ry + c.h / 2);
		Frames(1);
	}

	static object ViewState { get { return (Adventure.current.view as AdventureView).StateManager.Current; } }
	static string Scene { get { return AdventureLogicUtils.Self.currentSceneElement.Def.ID; } }

	// The console's lines as its label shows them.
	class ConsoleLines : Console { public static string Text { get { return string.Join("\n", lines); } } }
	static string ConsoleText { get { return ConsoleLines.Text; } }

	// Over the pause menu (while navigating, typed letters also start the typed-command input).
	[Fact]
	public void ConsoleOpensOnTabAndAnswersTypedCommands()
	{
		NewGame();
		Keys(KeyCode.Escape);
		Keys(KeyCode.Tab);
		Seconds(1);
		Type("loglevel warning\n");
		Assert.Equal(ConsoleLogLevel.Warning, Console.messageThresold);
		Assert.Contains("Log level set to: Warning", ConsoleText);
		Type("help\n");
		Assert.Contains("sysinfo:  Show system infos", ConsoleText);
		Type("bogus\n");
		Assert.Contains("ERROR: Command <bogus> not found", ConsoleText);
		Type("clear\n");
		Assert.DoesNotContain("help", ConsoleText);
		Keys(KeyCode.UpArrow);
		Keys(KeyCode.UpArrow);
		Assert.Equal("bogus", ((EvilGuiText)Gui("CommandLine")).text);
		Assert.IsType<AdventureView_Default_State_Pause>(ViewState);
	}

	[Fact]
	public void ScriptConsoleOpensOnAFourFingerHoldAndRunsCommandsWithAliases()
	{
		NewGame();
		Touch(4, 3.2f);
		Assert.True(GameObject.Find("ZZ__FPSText").guiText.enabled);
		Click(Screen.width / 2, 16);
		Assert.IsType<AdventureView_Default_State_Pause>(ViewState);
		Click(10, 120);
		Type("LOGIC.SetStateOf(ITEM_AMCARC01_Chiave,IN_INVENTORY); ;{USER}.variables.SetFloat(Points,7)");
		Click(10, 48);
		Assert.Equal("IN_INVENTORY", Element("ITEM_AMCARC01_Chiave").CurrentStateID);
		Assert.Equal(7f, Element("USER").variables.GetFloat("Points"));
		Click(Screen.width / 2, 16);
		Frames(2);
		Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);
	}

	[Fact]
	public void PauseMenuSavesUnderATypedSlotNameResumesAndExitsWithAutosave()
	{
		NewGame();
		Keys(KeyCode.Escape);
		Assert.IsType<AdventureView_Default_State_Pause>(ViewState);
		ClickOn("GUIPauseContainerButtonSave");
		Seconds(1);
		ClickOn("GUIPauseContainerSaveButton2");
		Type(new string('\b', 60) + "Cell");
		Frames(2);
		Keys(KeyCode.Return);
		Seconds(2);
		Assert.Equal("Cell", PlayerPrefs.GetString(ResourcesManager.SAVESYSTEMKEYS_SLOTS).Split(ResourcesManager.SAVESYSTEMKEYS_SEPARATOR)[2]);
		Assert.NotEmpty(PlayerPrefs.GetString(ResourcesManager.SAVESYSTEMKEYS_SLOTNAME + 2));
		Assert.Null(GUIPause.current);
		Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);

		Keys(KeyCode.Escape);
		ClickOn("GUIPauseContainerButtonResume");
		Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);

		Keys(KeyCode.Escape);
		ClickOn("GUIPauseContainerButtonExit");
		Seconds(2);
		Assert.IsType<AdventureMainState_Menu>(Adventure.current.StateManager.Current);
		Assert.StartsWith("Autosave", PlayerPrefs.GetString(ResourcesManager.SAVESYSTEMKEYS_AUTOSAVESLOTNAME));
		Assert.NotEmpty(PlayerPrefs.GetString(ResourcesManager.SAVESYSTEMKEYS_SLOTNAME + ResourcesManager.SAVESYSTEM_AUTOSAVE_SLOT));
	}

	// The map icon opens the map; its back icon (minigame layer) and the button of each visited
	// scene take the focus by keys; the button travels there, onto the arrival from the map.
	[Fact]
	public void MapTravelsToAVisitedSceneByKeys()
	{
		NewGame();
		Element("SCENE_AMCARC05").variables.SetString("SceneVisited", "true");
		ClickOn("mapIcon");
		Frames(2);
		Assert.IsType<AdventureView_Default_State_MapAMCARC>(ViewState);
		Assert.Equal("backIcon", ((MonoBehaviour)AccessibilityManager.Self.GetFocus()).name);
		for (int i = 0; i < 3 && ((MonoBehaviour)AccessibilityManager.Self.GetFocus()).name != "_ViewOf_btAMCARC05"; i++)
			Keys(KeyCode.Tab);
		Assert.Equal("_ViewOf_btAMCARC05", ((MonoBehaviour)AccessibilityManager.Self.GetFocus()).name);
		Keys(KeyCode.Return);
		Seconds(3);
		Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);
		Assert.Equal("SCENE_AMCARC05", Scene);
		Assert.Equal("AMCARC05", Application.loadedLevelName);
		Assert.Equal(GameObject.Find("_PlaceHolderFrom_AMCARC_MAP").transform.position, GameObject.Find("Eymerich").transform.position);
	}

	// The back icon leaves the map (not in its first half second) and gives the scene camera back;
	// a scene not visited has no button.
	[Fact]
	public void MapBackIconReturnsAndUnvisitedScenesHaveNoButton()
	{
		NewGame();
		ClickOn("mapIcon");
		Frames(2);
		Assert.Null(GameObject.Find("_ViewOf_btAMCARC05"));
		Seconds(1);
		ClickOn("backIcon");
		Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);
		Assert.Equal(Camera.main, CameraManager.Self.currentCamera);
		Assert.True(CameraManager.Self.enabled);
	}

	// A click hits the button under it, empty space none; the scene the player stands in is out of
	// reach: the character says so and the screen fades back in.
	[Fact]
	public void MapClickHitsTheButtonUnderItAndAnUnreachableSceneFadesBackIn()
	{
		NewGame();
		ClickOn("mapIcon");
		Seconds(1);
		Click(512, 384);
		Seconds(2);
		Assert.IsType<AdventureView_Default_State_MapAMCARC>(ViewState);
		Vector3 cell = Camera.main.WorldToScreenPoint(GameObject.Find("_ViewOf_btAMCARC01").transform.position);
		EnginePlayer.MoveMouse(cell.x, cell.y);
		Frames(2);
		Assert.Equal("Cell", ((EvilGuiLabel)Gui("SELECTEDLABEL")).text);
		Assert.Contains("[audio] 1348", Printed(() => { Click(cell.x, cell.y); Seconds(3); }));
		Assert.Equal(0f, typeof(FadeScript).GetField("_alpha", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(FadeScript.Self));
		Assert.Equal("SCENE_AMCARC01", Scene);
	}

	[Fact]
	public void InfoIconOpensTheInfoBook()
	{
		NewGame();
		ClickOn("infoIcon");
		Seconds(3);
		Assert.Equal("AMCARC_INFO", Scene);
		Assert.IsType<AdventureView_Default_State_MiniGame>(ViewState);
		Assert.Equal("AMCARC_INFO", Application.loadedLevelName);
	}

	[Fact]
	public void CharacterChangerSwitchesToTheGuardAndBack()
	{
		NewGame();
		ClickOn("characterChangerIcon");
		Seconds(3);
		Assert.Equal("CHARACTER_Guardia", AdventureLogicUtils.Self.currentCharacterElement.Def.ID);
		Assert.Equal("SCENE_AMCARC05", Scene);
		Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);
		Assert.NotNull(Adventure.current.view.GetElementByID("CHARACTER_Guardia"));
		ClickOn("characterChangerIcon");
		Seconds(3);
		Assert.Equal("EYMERICH", AdventureLogicUtils.Self.currentCharacterElement.Def.ID);
		Assert.Equal("SCENE_AMCARC01", Scene);
	}

	// Idle navigation speaks an open sub-goal; one that turns on is spoken as soon as navigation
	// resumes, whatever the idle timer; the info icon counts the open ones.
	[Fact]
	public void SubGoalNotifierSpeaksOpenSubGoals()
	{
		NewGame();
		Assert.Contains("[audio] subgoal_01", Printed(() => Seconds(5)));
		Assert.Equal(1, EymerichGUISubGoalNotifier.N_NOTIFY);
		Element("SUBGOAL_01").ChangeState("OFF");
		Seconds(1);
		Assert.Equal(0, EymerichGUISubGoalNotifier.N_NOTIFY);
		Assert.DoesNotContain("[audio] subgoal_01", Printed(() => { Click(500, 400); Frames(10); }));
		Assert.Contains("[audio] subgoal_01", Printed(() => { Element("SUBGOAL_01").ChangeState("ON"); Frames(5); }));
		Assert.Equal("1", ((EvilGuiLabel)Gui("infoIconNotifyLabel")).text);
	}

	// Each god's help (the cross of the game bar) costs one of the full version's ten and waits out
	// the cooldown; each plays the next action through automation commands: observe the painting,
	// take the key, drag it from the inventory onto the chest.
	[Fact]
	public void GodsHelpPlaysTheNextActionsWithinBudgetAndCooldown()
	{
		NewGame();
		Assert.Contains("[audio] wrong", Printed(() => ClickOn("croceDivina")));
		Assert.Equal(10, AdventureMainState_Game.GetNumberOfGodHelp());
		Seconds(AdventureMainState_Game.COOLDOWNMAX);
		Assert.Contains("[audio] MI", Printed(() => ClickOn("croceDivina")));
		Assert.Equal(9, AdventureMainState_Game.GetNumberOfGodHelp());
		Assert.Contains("[audio] wrong", Printed(() => ClickOn("croceDivina")));
		Seconds(10);
		Assert.Equal("SEEN", Element("ITEM_AMCARC01_Quadro").CurrentStateID);
		Seconds(AdventureMainState_Game.COOLDOWNMAX);
		ClickOn("croceDivina");
		Seconds(10);
		Assert.Equal("IN_INVENTORY", Element("ITEM_AMCARC01_Chiave").CurrentStateID);
		Seconds(AdventureMainState_Game.COOLDOWNMAX);
		Keys(KeyCode.LeftShift);
		Seconds(15);
		Assert.Equal("OPEN", Element("ITEM_AMCARC01_Baule").CurrentStateID);
		Assert.Equal("OFF", Element("SUBGOAL_01").CurrentStateID);
		Assert.Equal(7, AdventureMainState_Game.GetNumberOfGodHelp());
		Assert.False(AutomationCommandsManager.instance.isBusy);
	}

	// With the budget spent, the full version saves and goes to the menu's shop.
	[Fact]
	public void GodsHelpWithNoneLeftGoesToTheShop()
	{
		NewGame();
		PlayerPrefs.SetInt("IS_GOD_HELP_MAX_INITIALIZED", 1);
		PlayerPrefs.SetInt("GOD_HELP_MAX", 0);
		Seconds(AdventureMainState_Game.COOLDOWNMAX);
		ClickOn("croceDivina");
		Seconds(2);
		Assert.IsType<AdventureMainState_Menu>(Adventure.current.StateManager.Current);
		Assert.IsType<MainMenuState_InAppPurchaseV4>(MainMenu.instance.currentState);
		Assert.NotEmpty(PlayerPrefs.GetString(ResourcesManager.SAVESYSTEMKEYS_SLOTNAME + ResourcesManager.SAVESYSTEM_AUTOSAVE_SLOT));
	}

	[Fact]
	public void LoadingScreenShowsARandomTip()
	{
		NewGame();
		GameObject tip = Objects("LoadingTip", typeof(TextMesh), typeof(HintRandomScript));
		Assert.Matches(@"^Hint ([0-9]|10): observe everything around you\.$", tip.GetComponent<TextMesh>().text);
		Assert.Equal(1f / 1.3f, tip.transform.localScale.x, 4);
	}

	// Tab and the arrows move the focus over the scene's elements and the game bar, Return acts on
	// the focused element; '4' reads the open sub-goals and the completion; in the audio game Ctrl
	// describes the scene.
	[Fact]
	public void AccessibilityByKeys()
	{
		NewGame();
		List<string> focused = new List<string>();
		for (int i = 0; i < 12; i++)
		{
			Keys(KeyCode.Tab);
			focused.Add(((MonoBehaviour)AccessibilityManager.Self.GetFocus()).name);
		}
		Assert.Contains("mapIcon", focused);
		Assert.DoesNotContain("headerHandler", focused);
		Assert.DoesNotContain("backIcon", focused);
		while (((MonoBehaviour)AccessibilityManager.Self.GetFocus()).name != "menuIcon")
			Keys(KeyCode.Tab);
		Keys(KeyCode.Return);
		Assert.IsType<AdventureView_Default_State_Pause>(ViewState);
		ClickOn("GUIPauseContainerButtonResume");

		string said = Printed(() => { Type("4"); Seconds(6); });
		Assert.Contains("[audio] subgoal_01", said);
		Assert.DoesNotContain("[audio] complet", said);   // the 10-second pause after the sub-goals
		Assert.Matches(@"\[audio\] complet\n\[audio\] number_0\n\[audio\] percent", Printed(() => Seconds(10)));

		AdventureConfig.Self.modes.Add(AdventureConfig.MODE_ACCESSIBILITY);
		Assert.Contains("[audio] 1100", Printed(() => { Keys(KeyCode.LeftControl); Frames(5); }));
		Type("o");   // opens the typed-command input
		Seconds(1);
		Assert.Contains("[audio] alfabeto_B", Printed(() => { Type("ob"); Frames(5); }));
	}

	// Scroll mode pans the camera after the character within the scene's bounds; the arrows follow
	// the focused element and a mouse move goes back to the character; rotate mode tilts within
	// its bounds.
	[Fact]
	public void CameraModesFollowWithinTheSceneBounds()
	{
		OnLoad("AMCARC01", () =>
		{
			CameraScrollBounds bounds = Objects("AMCARC01/Bounds", typeof(CameraScrollBounds)).GetComponent<CameraScrollBounds>();
			bounds.min = new Vector2(-2, -1);
			bounds.max = new Vector2(2, 1);
		});
		OnLoad("AMCARC05", () =>
		{
			CameraRotateBounds bounds = Objects("AMCARC05/Bounds", typeof(CameraRotateBounds)).GetComponent<CameraRotateBounds>();
			bounds.min = -10;
			bounds.max = 20;
		});
		NewGame();
		Assert.Equal(CameraManager.MODES.SCROLL, CameraManager.Self.mode);
		GameObject character = (Adventure.current.view.GetElementByID("EYMERICH") as AdventureElementView).gameObject;
		character.transform.position = new Vector3(10, 5, 0);
		Seconds(5);
		Assert.Equal(2f, Camera.main.transform.position.x, 1);
		Assert.Equal(1f, Camera.main.transform.position.y, 1);

		do Keys(KeyCode.Tab);
		while (AccessibilityManager.Self.GetFocus().GetType() != typeof(AccessibileSelectableElement));
		Assert.IsType<CameraState_FollowSelectedElement>(CameraManager.Self.StateManager.Current);
		Assert.Equal(((MonoBehaviour)AccessibilityManager.Self.GetFocus()).gameObject, CameraManager.Self.targetGameObject);
		EnginePlayer.MoveMouse(300, 300);
		Frames(2);
		Assert.IsType<CameraState_FollowCharacter>(CameraManager.Self.StateManager.Current);

		ClickOn("characterChangerIcon");
		Seconds(3);
		Assert.Equal(CameraManager.MODES.ROTATE, CameraManager.Self.mode);
		character = (Adventure.current.view.GetElementByID("CHARACTER_Guardia") as AdventureElementView).gameObject;
		character.transform.position = Camera.main.transform.position + new Vector3(0, 100, 1);
		Frames(2);
		Assert.Equal(Mathf.Sin(20 * Mathf.Deg2Rad), Camera.main.transform.forward.y, 2);
	}
}
