/*
 * The game's flow across its parts, each from its start: the main states (menu, intro with its
 * video or the video's audio replacement, game, back to the menu), AutoStart, the demo limits
 * (demo end, god's help budget, cheat word) and their lifting by a purchase, the end screens,
 * the logic test tool, the test log, the bug report, and the boot scenes that chain to the next.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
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

	// What the game printed (its log, texts, sounds, scenes), in all or while an action ran.
	string Printed { get { return _printed.ToString(); } }

	string Output(System.Action action)
	{
		int from = _printed.GetStringBuilder().Length;
		action();
		return Printed.Substring(from);
	}

	// The boot object of a new game as AutoStart starts it (at the next frame).
	static EntryPoint AutoStart()
	{
		EntryPoint entry = Boot<EntryPoint>("_Main");
		entry.AutoStart = true;
		return entry;
	}

	// Clicks the middle of a GUI piece.
	static void ClickGui(string name)
	{
		EvilGuiComponent piece = Gui(name);
		Click(piece.rx + piece.w / 2, piece.ry + piece.h / 2);
	}

	// Clicks where an object of the scene shows.
	static void ClickAt(GameObject target)
	{
		Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
		Click(point.x, point.y);
	}

	// A line typed on the command line (a first key opens it), then Return.
	static void TypeCommand(string line)
	{
		Type(line.Substring(0, 1));
		Frames(2);
		Type(line);
		Frames(2);
		Keys(KeyCode.Return);
	}

	static string CharacterPlace { get { return AdventureLogicUtils.Self.currentCharacterElement.parent.Def.ID; } }

	static void AddSteps(float share)
	{
		AdventureLogicUtils.Self.AddPoints((share * AdventureDefStaticAnalyzer.current.GetTotalPoints()).ToString(CultureInfo.InvariantCulture));
	}

	[Fact]
	public void MenuPlayRunsTheIntroIntoANewGameAndThePauseMenuExitsToTheMenu()
	{
		Boot<EntryPoint>("_Main");
		Seconds(1);
		Adventure adventure = EntryPoint.Self.currentAdventure;
		Assert.IsType<AdventureMainState_Menu>(adventure.StateManager.Current);
		Assert.IsType<MainMenuState_MainMenuV4>(MainMenu.instance.currentState);

		Keys(KeyCode.Return);
		Assert.IsType<MainMenuState_GameModeV4>(MainMenu.instance.currentState);
		ClickAt(GameObject.Find("GameModePlayPlaceHolder"));
		Seconds(2);
		Assert.IsType<AdventureMainState_GameIntro>(adventure.StateManager.Current);
		Assert.NotNull(Gui("Title03"));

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
	public void AutoStartStartsANewGameInTheFirstSceneInTheInspectorsLanguages()
	{
		EntryPoint entry = AutoStart();
		entry.startLanguageText = "ita";
		entry.startLanguageDubbing = "ita";
		Seconds(2);

		Assert.IsType<AdventureMainState_Game>(Adventure.current.StateManager.Current);
		Assert.IsType<AdventureView_Default_State_Navigation>((Adventure.current.view as AdventureView).StateManager.Current);
		Assert.Equal("SCENE_AMCARC01", CharacterPlace);
		Assert.Equal("ita", LanguageModes.GetTextLangID());
		Assert.Equal("ita", LanguageModes.currentDubbing.GetLangID());
	}

	[Fact]
	public void AudioGameNewGamePlaysTheIntroVideosAudioReplacementUntilItEndsThenStartsTheGame()
	{
		OnLoad("_Main", () => Boot<EntryPoint>("_Main"));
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

	// An unlockable demo: at 15 % of the steps the character goes to DEMO_END, whose screen stays;
	// bought through the unlock button, the saved game leaves it and the limit is gone.
	[Fact]
	public void ADemoEndsAtFifteenPercentOfTheStepsUntilTheFullVersionIsBought()
	{
		SubVersioningDef.Self.Select("GOOGLEPLAY_DEMO");
		NewGame();
		AddSteps(0.145f);
		Seconds(2);
		Assert.Equal("SCENE_AMCARC01", CharacterPlace);
		AddSteps(0.01f);
		Seconds(3);
		Assert.Equal("DEMO_END", CharacterPlace);
		Assert.Equal("DEMO_END", Application.loadedLevelName);
		Assert.StartsWith("The demo ends here.", ((EvilGuiLabel)Gui("DEMO_ENDTalkMainLabel0")).text);
		Click(500, 300);
		Seconds(5);
		Assert.Equal("DEMO_END", CharacterPlace);
		Assert.Null(Gui("DEMO_ENDTalkMainLabel0"));

		Keys(KeyCode.Escape);
		ClickGui("GUIPauseContainerButton" + ResourcesManager.Self.GetText("eng", "MENU_Exit"));
		Seconds(2);
		Assert.IsType<MainMenuState_MainMenuV4>(MainMenu.instance.currentState);
		try
		{
			Billing.paid = true;
			GameObject unlock = Objects("UnlockButton", typeof(BoxCollider), typeof(IAPUnlockButton));
			unlock.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 5;
			ClickAt(unlock);
			Seconds(1);
		}
		finally
		{
			Billing.paid = false;
		}
		Assert.True(AdventureInAppPurchase.FullVersionPuchased);
		Assert.False(AdventureConfig.Self.IsDemoVersion());

		ClickAt(GameObject.Find("ContinuePlaceHolder"));
		Seconds(6);
		Assert.IsType<AdventureMainState_Game>(Adventure.current.StateManager.Current);
		Assert.Equal("SCENE_AMCARC01", CharacterPlace);
		Assert.Equal(15, AdventureLogicUtils.Self.GetStepsPercentage());
	}

	// A demo's god's help: five, each after the cooldown; once spent, only the "wrong" sound. The
	// cheat word is only a word the game doesn't understand.
	[Fact]
	public void ADemosGodsHelpIsFiveWithTheCooldownOnceSpentOnlySaysWrongAndTheCheatWordDoesNothing()
	{
		SubVersioningDef.Self.Select("PC_DEMO");
		Adventure adventure = NewGame();
		Assert.Equal(5, AdventureMainState_Game.GetNumberOfGodHelp());
		Assert.Contains("[audio] wrong", Output(() => Keys(KeyCode.LeftShift)));
		Seconds(AdventureMainState_Game.COOLDOWNMAX);
		Assert.Contains("[audio] MI", Output(() => Keys(KeyCode.LeftShift)));
		Assert.Equal(4, AdventureMainState_Game.GetNumberOfGodHelp());

		PlayerPrefs.SetInt("GOD_HELP_MAX", 0);
		Seconds(AdventureMainState_Game.COOLDOWNMAX);
		Assert.Contains("[audio] wrong", Output(() => Keys(KeyCode.LeftShift)));
		Seconds(1);
		Assert.IsType<AdventureMainState_Game>(adventure.StateManager.Current);
		Assert.False(MainMenuState.LANDING_STATE_INAPPPURCHASE);

		Assert.Contains("[audio] rgn", Output(() => { TypeCommand("bidibibodibibu"); Seconds(3); }));
		Assert.Equal("SCENE_AMCARC01", CharacterPlace);
	}

	// The last scene's end animation, then the end screen with the completion figures; a click
	// returns to the menu.
	[Fact]
	public void TheLastSceneEndsInTheEndScreenWithTheCompletionFiguresThenTheMenu()
	{
		Adventure adventure = NewGame();
		AdventureLogicUtils.Self.AddPoints("3");
		AdventureLogicUtils.Self.currentCharacterElement.commandManager.AddCommandFromScript("AdventureCommand_ChangeSceneLogic", "SCENE_AMVILL10");
		Seconds(3);
		Assert.Equal("AMVILL10", Application.loadedLevelName);

		Seconds(11);
		Assert.Equal("BetaEnd", Application.loadedLevelName);
		Seconds(3);
		Assert.Equal("Adventure completed at", GameObject.Find("TextAdventureCompletedAt").GetComponent<TextMesh>().text);
		Assert.Equal("30%", GameObject.Find("Text01").GetComponent<TextMesh>().text);
		Assert.Equal("30", GameObject.Find("TextP01").GetComponent<TextMesh>().text);
		Assert.Equal("The end. Thank you for playing.", GameObject.Find("EndGameText").GetComponent<TextMesh>().text);
		Assert.Null(GameObject.Find("100"));
		Assert.True(GameObject.Find("foglia29").renderer.enabled);
		Assert.False(GameObject.Find("foglia30").renderer.enabled);

		Click(500, 300);
		Seconds(1);
		Assert.IsType<AdventureMainState_Menu>(adventure.StateManager.Current);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	// The logic test tool (its scene holds the menu's objects): the logic from the data; Space
	// prints the next actions, N brings EYMERICH2 one scene nearer to EYMERICH, and its button
	// builds the default view of the logic.
	[Fact]
	public void LogicTesterAnalysesOnSpaceMovesTheSecondCharacterOnNAndBuildsTheViewFromItsButton()
	{
		Boot<LogicTester>("LOGICtester");
		Frames(2);
		AdventureElementLogic second = LogicTester.current.logic.GetElementByID("EYMERICH2");
		Assert.Equal("SCENE_AMCARC05", second.parent.Def.ID);

		Assert.Contains("next action: SOURCE[ITEM_AMCARC01_Quadro>WALL>", Output(() => Keys(KeyCode.Space)));
		Keys(KeyCode.N);
		Seconds(1);
		Assert.Equal("SCENE_AMCARC01", second.parent.Def.ID);

		Assert.Null(LogicTester.current.view);
		Click(Screen.width - 100, Screen.height - 38);
		Seconds(2);
		Assert.IsType<AdventureView_Default>(LogicTester.current.view);
		Assert.Equal("AMCARC01", Application.loadedLevelName);
	}

	// DebugTest's switches write the game log next to the data folder (the player's working
	// folder), named by this install's id: each game with its states, actions and end info; the
	// log analyzer finds it there.
	[Fact]
	public void DebugTestWritesTheGameLogNextToTheDataFolderUnderTheInstallsId()
	{
		string folder = Path.GetDirectoryName(Application.dataPath), cwd = Directory.GetCurrentDirectory();
		string log = Path.Combine(folder, "log_" + SecurityUtils.GetUserUniqueID() + ".xml");
		Directory.SetCurrentDirectory(folder);
		try
		{
			DebugTest debug = Boot<DebugTest>();
			debug.ResetLog = debug.UpdateLog = debug.AddAction = debug.SegnalaBug = true;
			Frames(1);
			debug.CreateLog = debug.AddAction = true;
			Frames(1);

			XmlDocument doc = new XmlDocument();
			doc.Load(log);
			Assert.Equal("PC", doc.DocumentElement.GetAttribute("deviceModel"));
			Assert.Equal(2, doc.DocumentElement.ChildNodes.Count);
			XmlElement first = (XmlElement)doc.DocumentElement.FirstChild, second = (XmlElement)doc.DocumentElement.LastChild;
			Assert.Equal("eng", first.GetAttribute("LANG_DUB"));
			Assert.Equal("stato_prova", first["Stati"]["Stato"].GetAttribute("NewObjStatus"));
			Assert.Equal(new[] { "prendi", "BUG!!!" }, first["Azioni"].ChildNodes.Cast<XmlElement>().Select(a => a.GetAttribute("action")));
			Assert.Equal("aiuto un bug bruttisssssimo!!!!", first["Azioni"].LastChild.InnerText);
			Assert.NotNull(first["Infofine"]);
			Assert.Equal(0, second["Stati"].ChildNodes.Count);
			Assert.Equal(1, second["Azioni"].ChildNodes.Count);

			LogAnalyzer analyzer = Boot<LogAnalyzer>();
			Assert.True(analyzer.ReadLogFile(Path.GetFileNameWithoutExtension(log)));
			Assert.False(analyzer.ReadLogFile("log_elsewhere"));
		}
		finally
		{
			Directory.SetCurrentDirectory(cwd);
			File.Delete(log);
		}
	}

	// The game bar's bug icon pauses the game and opens the bug report's text area, which closes
	// when the game resumes.
	[Fact]
	public void TheBugIconPausesTheGameAndOpensTheBugReportUntilTheGameResumes()
	{
		NewGame();
		ClickGui("bugIcon");
		Frames(1);
		Assert.True(AdventureMainState_Game.paused);
		Assert.IsType<AdventureView_Default_State_Pause>((Adventure.current.view as AdventureView).StateManager.Current);
		Assert.NotNull(GameObject.Find("BugReporterGameObject").GetComponent<BugReporterScript>());
		Seconds(1);

		ClickGui("GUIPauseContainerButton" + ResourcesManager.Self.GetText("eng", "MENU_Resume"));
		Frames(2);
		Assert.False(AdventureMainState_Game.paused);
		Assert.Null(GameObject.Find("BugReporterGameObject"));
	}

	// The boot scenes: the cover goes on to the launcher at a click, the logos each show with its
	// sound for their time and then the game's scene loads, the prefetch loads the intro video.
	[Fact]
	public void CoverLogosAndPrefetchLoadTheirNextScenes()
	{
		Boot<CoverScript>();
		Frames(2);
		Assert.Equal("", Application.loadedLevelName);
		Click(500, 300);
		Assert.Equal("BetaLauncher", Application.loadedLevelName);

		IntroLogoScript logos = Boot<IntroLogoScript>();
		logos.logos = new[] { new Texture2D(720, 576), new Texture2D(720, 576) };
		logos.timePoints = new[] { 1f, 2f };
		logos.audios = new[] { Resources.Load("Audio/Sfx/jingleBell") as AudioClip };
		Assert.Contains("[audio] jingleBell", Output(() => Frames(2)));
		Assert.Same(logos.logos[0], logos.currentTexture);
		Seconds(1);
		Assert.Same(logos.logos[1], logos.currentTexture);
		Assert.Equal("BetaLauncher", Application.loadedLevelName);
		Seconds(1);
		Assert.Equal("_Main", Application.loadedLevelName);

		Boot<PrefetchSceneScript>();
		Seconds(0.5f);
		Assert.Equal("IntroVideo", Application.loadedLevelName);
	}

	// The expansion-file start on Android: with the main file missing, a click fetches it; once
	// it is there the intro video loads.
	[Fact]
	public void DownloadObbLoadsTheIntroVideoOnceTheMainExpansionFileIsThere()
	{
		string folder = Path.Combine(Path.GetTempPath(), "obb-" + System.Environment.ProcessId);
		Directory.CreateDirectory(folder);
		System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
		try
		{
			EnginePlayer.SetPlatform(RuntimePlatform.Android);
			DownloadObbExample download = Boot<DownloadObbExample>();
			download.unzipBar = Objects("UnzipBar", typeof(MeshRenderer));
			download.unzipBarRenderer = download.unzipBar.renderer;
			Frames(2);
			Assert.Equal(DownloadObbExample.DOBBStates.DOWNLOAD, download.state);
			Assert.Contains("START DOWNLOAD", Output(() => Click(500, 300)));
			Seconds(1);
			Assert.Equal("", Application.loadedLevelName);

			File.WriteAllText(Path.Combine(folder, "main.1.eymerich.obb"), string.Empty);
			Seconds(1);
			Assert.Equal("IntroVideo", Application.loadedLevelName);
		}
		finally
		{
			System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
			Directory.Delete(folder, true);
		}
	}

	// The cheat word typed on the command line takes the character into the dream.
	[Fact]
	public void TheTypedCheatWordTakesTheCharacterIntoTheDream()
	{
		NewGame();
		TypeCommand("bidibibodibibu");
		Seconds(3);
		Assert.Equal("SCENE_AMDREAM01", CharacterPlace);
		Assert.Equal("AMDREAM01", Application.loadedLevelName);
	}
}
