using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine.ViewModes.Default;
using UnityEngine;
using Xunit;

public class InGameUiTestsB : Play
{
	static void ClickOn(string name)
	{
		EvilGuiComponent c = EvilGui.instance().getComponent(name);
		Click(c.rx + c.w / 2, c.ry + c.h / 2);
		Frames(1);
	}
	static object ViewState { get { return (Adventure.current.view as AdventureView).StateManager.Current; } }

	[Fact]
	public void PauseMenuSavesUnderATypedSlotNameResumesAndExitsWithAutosave()
	{
		Scenes.NewGame(Scenes.GameSkins);
		Scenes.OnLoad("MainMenu", Scenes.MainMenu);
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

	// The scene's console object (its inspector field set before Awake) and the FPS text the
	// script console shows.
	static void ConsoleObjects()
	{
		GameObject go = new GameObject("Console");
		go.active = false;
		go.AddComponent<Console>().showConsole = true;
		go.active = true;
		Objects("ZZ__FPSText", typeof(GUIText)).guiText.enabled = false;
		Objects("TempConsole", typeof(TempConsoleScript));
	}

	static string ConsoleText { get { return ((EvilGuiLabel)EvilGui.instance().getComponent("Label")).text; } }

	[Fact]
	public void ConsoleOpensOnTabAndAnswersTypedCommands()
	{
		Scenes.NewGame(Scenes.GameSkins);
		ConsoleObjects();
		Frames(1);
		Keys(KeyCode.Tab);
		Seconds(1);
		Type("loglevel warning");
		Frames(2);
		Keys(KeyCode.Return);
		Assert.Contains("Log level set to: Warning", ConsoleText);
		Assert.Equal(ConsoleLogLevel.Warning, Console.messageThresold);
		Type("help");
		Frames(2);
		Keys(KeyCode.Return);
		Assert.Contains("sysinfo:  Show system infos", ConsoleText);
		Type("bogus");
		Frames(2);
		Keys(KeyCode.Return);
		Assert.Contains("ERROR: Command <bogus> not found", ConsoleText);
		Type("clear");
		Frames(2);
		Keys(KeyCode.Return);
		Assert.DoesNotContain("help", ConsoleText);
		Keys(KeyCode.UpArrow);
		Assert.Equal("clear", ((EvilGuiText)EvilGui.instance().getComponent("CommandLine")).text);
	}

	[Fact]
	public void ScriptConsoleOpensOnAFourFingerHoldAndRunsCommandsWithAliases()
	{
		Scenes.NewGame(Scenes.GameSkins);
		ConsoleObjects();
		Touch(4, 3.2f);
		Assert.True(GameObject.Find("ZZ__FPSText").guiText.enabled);
		Click(Screen.width / 2, 16);
		Assert.IsType<AdventureView_Default_State_Pause>(ViewState);
		Click(10, 120);
		Type("LOGIC.SetStateOf(ITEM_AMCARC01_Chiave,IN_INVENTORY); ;{USER}.variables.SetFloat(Points,7)");
		Click(10, 48);
		Assert.Equal("IN_INVENTORY", Adventure.current.logic.GetElementByID("ITEM_AMCARC01_Chiave").CurrentStateID);
		Assert.Equal(7f, Adventure.current.logic.GetElementByID("USER").variables.GetFloat("Points"));
		Click(Screen.width / 2, 16);
		Frames(2);
		Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);
	}

	[Fact]
	public void Explore()
	{
		Scenes.NewGame(Scenes.GameSkins);
		Adventure.current.logic.GetElementByID("SCENE_AMCARC05").variables.SetString("SceneVisited", "true");
		ClickOn("mapIcon");
		Frames(2);
		System.Console.WriteLine("=== state " + ViewState + " focus " + PelveTec.Accessibiliy.AccessibilityManager.Self.GetFocus());
		Keys(KeyCode.Tab);
		System.Console.WriteLine("=== focus " + PelveTec.Accessibiliy.AccessibilityManager.Self.GetFocus() + PelveTec.Accessibiliy.AccessibilityManager.Self);
		Keys(KeyCode.Return);
		Seconds(3);
		System.Console.WriteLine("=== state " + ViewState + " scene " + AdventureLogicUtils.Self.currentSceneElement.Def.ID + " " + Application.loadedLevelName);
	}
}
