/*
 * The XML script engine and its static analysis on the shipped adventure (src/Resources/Logic):
 * a new game whose element scripts the ScriptManager ticks, as AdventureMainState_Game starts it.
 */
using System;
using System.IO;
using System.Linq;
using PelveTec.AdventureEngine;
using PelveTec.Events;
using PelveTec.XMLScript;
using Xunit;

/// <summary>
/// Each test here gets the fresh engine, PlayerPrefs and statics of the Play base constructor, then
/// a new game from this constructor.
/// </summary>
public class ScriptEngineTests : Play
{
	public ScriptEngineTests()
	{
		// NewGame boots _Main with AutoStart and runs two seconds of frames (60 at 30 per second),
		// so the first scene is in Navigation before any test body runs.
		NewGame();
	}

	// What an action's command view writes when the action ends.
	static void ActionEnds(string elementID, string eventName)
	{
		IEventManager events = ApplicationManager.current.Services.Get<IEventManager>() as IEventManager;
		// The event is written on the element's current state object, where the state's script
		// conditions listen for it.
		events.WriteEvent(Element(elementID).StateManager.Current, eventName);
		// One frame lets the ScriptManager tick, so the conditions have reacted before the test
		// asserts.
		Frames(1);
	}

	// Adds a condition to the element's current state script and re-enters the state.
	static void AddCondition(string elementID, string expression, string onTrue)
	{
		AdventureElementLogic element = Element(elementID);
		ScriptConditionDef condition = new ScriptConditionDef { Expression = expression, OnTrue = onTrue };
		// Inserting at index 0 puts the new condition ahead of the state's own ones; a second call
		// puts its condition ahead of the first.
		element.Def.ByID[element.CurrentStateID].Script.Conditions.Insert(0, condition);
		element.ChangeState(element.CurrentStateID);
	}

	[Fact]
	public void StartEventFiresTheConditionsOfTheFirstState()
	{
		Assert.NotNull(Element("ITEM_AMCARC01_Chiave").actions.GetActionByID("TAKE"));
	}

	[Fact]
	public void ActionEndMovesTheElementToItsNextStateAndCommandsChangeVariablesAndOtherStates()
	{
		// Taking the key moves it to IN_INVENTORY, and its script's AddPoints raises the player's
		// points from 0 to 1.
		ActionEnds("ITEM_AMCARC01_Chiave", "ACTION_TAKE_END");
		Assert.True(Element("ITEM_AMCARC01_Chiave").IsState("IN_INVENTORY"));
		Assert.Equal(1f, AdventureLogicUtils.Self.GetPoints());

		// Using the key on the chest changes three elements at once: the chest, the key and a
		// subgoal.
		ActionEnds("ITEM_AMCARC01_Baule", "ACTION_ITEM_AMCARC01_Chiave_USEON");
		Assert.True(Element("ITEM_AMCARC01_Baule").IsState("OPEN"));
		Assert.True(Element("ITEM_AMCARC01_Chiave").IsState("USED"));
		Assert.True(Element("SUBGOAL_01").IsState("OFF"));
	}

	[Fact]
	public void DelayFiresOnceAfterItsSeconds()
	{
		AddCondition("ITEM_AMCARC01_Quadro", "*.Delay(1)", "THIS_VARIABLES.AddTo(Looks,1)");
		// After 15 frames, half a second, the one-second delay has not fired, so Looks is still 0.
		Frames(FramesPerSecond / 2);
		Assert.Equal(0f, Element("ITEM_AMCARC01_Quadro").variables.GetFloat("Looks", 0));
		// After 75 frames in all (2.5 seconds) Looks is 1, not 2, so the delay fired once.
		Frames(2 * FramesPerSecond);
		Assert.Equal(1f, Element("ITEM_AMCARC01_Quadro").variables.GetFloat("Looks", 0));
	}

	[Fact]
	public void FailingExpressionAndUnknownObjectAreReportedAndTheFrameGoesOn()
	{
		AddCondition("ITEM_AMCARC01_Quadro", "THIS_LOGIC.NoSuchMethod()", "THIS_VARIABLES.AddTo(Looks,100)");
		AddCondition("ITEM_AMCARC01_Quadro", "{NOBODY}.IsState(X)", "THIS_VARIABLES.AddTo(Looks,100)");
		// Both bad conditions run on the OBSERVE end; each would add 100 to Looks, so a Looks of 0
		// shows that neither OnTrue ran, while the element still moves on to SEEN.
		string output = Printed(() => ActionEnds("ITEM_AMCARC01_Quadro", "ACTION_OBSERVE_END"));
		Assert.Contains("[XMLScript] can't find the object of '{NOBODY}.IsState(X)'", output);
		Assert.Contains("NoSuchMethod", output);
		Assert.True(Element("ITEM_AMCARC01_Quadro").IsState("SEEN"));
		Assert.Equal(0f, Element("ITEM_AMCARC01_Quadro").variables.GetFloat("Looks", 0));
	}

	[Fact]
	public void TotalPointsAreTheAddPointsOfAllScripts()
	{
		// Quadro 1, Chiave 1, Baule 2, Guardia 2, cell door 1, minigame 3.
		Assert.Equal(10f, AdventureDefStaticAnalyzer.current.GetTotalPoints());
		// A copy of the Quadro definition brings another AddPoints of 1, so the total goes from 10
		// to 11.
		AdventureElementLogic.Create<AdventureItemLogic>("ITEM_Copy", "ITEM_AMCARC01_Quadro");   // made at run time
		Assert.Equal(11f, AdventureDefStaticAnalyzer.current.GetTotalPoints());
	}

	[Fact]
	public void NextActionLeadsOutOfTheCurrentStates()
	{
		AdventureDefStaticAnalyzer analyzer = AdventureDefStaticAnalyzer.current;
		analyzer.Analyze(Adventure.current);
		var next = analyzer.GetNextAction(analyzer.GetListOfConditionsToNextStates());
		Assert.Contains(next, link => link.sourceObject.ID == "ITEM_AMCARC01_Quadro" && link.targetState.ID == "SEEN");

		ActionEnds("ITEM_AMCARC01_Quadro", "ACTION_OBSERVE_END");
		// Once the Quadro is in SEEN, no next action starts from it.
		next = analyzer.GetNextAction(analyzer.GetListOfConditionsToNextStates());
		Assert.DoesNotContain(next, link => link.sourceObject.ID == "ITEM_AMCARC01_Quadro");

		// an element analysed whole keeps the links of every state
		StaticAnalyzedStateScriptableObjectDef quadro = Element("ITEM_AMCARC01_Quadro").Def.StaticAnalysis;
		Element("ITEM_AMCARC01_Quadro").Def.ByID["SEEN"].Script.Conditions.Add(new ScriptConditionDef { Expression = "X", OnTrue = "THIS_LOGIC.ChangeState(WALL)" });
		// Re-analysing picks up the WALL condition added to SEEN, so the links then have source
		// states WALL and SEEN, in that order.
		quadro.AnalyzeMe();
		Assert.Equal(new[] { "WALL", "SEEN" }, quadro.linksToOtherStates.Select(link => link.sourceState.ID));
	}

	[Fact]
	public void ScenePathsFollowTheActiveDoors()
	{
		AdventureDefScenesPathAnalyzer paths = AdventureDefScenesPathAnalyzer.current;
		// From AMCARC01 the next link to AMCARC05 already targets AMCARC05, so one door joins the
		// two scenes.
		Assert.Equal("SCENE_AMCARC05", paths.GetNextLinkToScene("SCENE_AMCARC01", "SCENE_AMCARC05").targetScene.ID);
		Assert.True(paths.IsReachable("SCENE_AMCARC05", "SCENE_AMCARC01"));
		// The minigame scene can't be reached from AMCARC01 through the doors.
		Assert.False(paths.IsReachable("SCENE_AMCARC01", "MINIGAME_AMCARC12_SFI01"));
	}
}
