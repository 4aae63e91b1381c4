/*
 * The game's logic from a new game on the shipped data: variables that scripts change, points,
 * steps, play time and the progress percentage; the adventure commands (open and its variants,
 * push, kick, crush, dance, empty, anim-stop) with their views, events, max times and queue;
 * texts, dubbing and languages; dialogue sentence selection and typed answers; the script form
 * (ZS) of element definitions translated and run, from a new game in the cell.
 */
using System.Collections.Generic;
using System.Linq;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.AdventureEngine.ViewModes.Default.View;
using PelveTec.Events;
using PelveTec.XMLScript;
using UnityEngine;
using Xunit;

public class LogicTests : Play
{
	// The painting hangs where the character stands: its actions take no walk.
	static new Adventure NewGame()
	{
		OnLoad("AMCARC01", () => Objects("AMCARC01/_PlaceHolder_ITEM_AMCARC01_Quadro").transform.position = new Vector3(-4, -2, 6));
		return Play.NewGame();
	}

	static void ToTheCourtyard()
	{
		Character.commandManager.AddCommandFromScript("AdventureCommand_ChangeSceneLogic", "SCENE_AMCARC05");
		Seconds(4);
		Assert.Equal("AMCARC05", Application.loadedLevelName);
	}

	static AdventureCharacterLogic Character { get { return AdventureLogicUtils.Self.currentCharacterElement; } }
	static object ViewState { get { return ((AdventureView_Default)Adventure.current.view).StateManager.Current; } }
	static float Variable(string id, string name) { return Element(id).variables.GetFloat(name); }

	// A condition put first in the element's current state script (the state is entered again).
	static void AddCondition(string elementID, string expression, string onTrue, params ScriptConditionDef[] nested)
	{
		AdventureElementLogic element = Element(elementID);
		element.Def.ByID[element.CurrentStateID].Script.Conditions.Insert(0, new ScriptConditionDef { Expression = expression, OnTrue = onTrue, Conditions = nested.ToList() });
		element.ChangeState(element.CurrentStateID);
	}

	// The element's script counts the begin and end events of the action.
	static void CountEvents(string elementID, string action)
	{
		AddCondition(elementID, "*.OnEvent(THIS_STATE,ACTION_" + action + "_BEGIN)", "THIS_VARIABLES.AddTo(" + action + "_Begun,1)");
		AddCondition(elementID, "*.OnEvent(THIS_STATE,ACTION_" + action + "_END)", "THIS_VARIABLES.AddTo(" + action + "_Ended,1)");
	}

	static void WaitFor<T>(float seconds)
	{
		for (int i = 0; i < seconds * FramesPerSecond && !(ViewState is T); i++)
			Frames(1);
		Assert.IsType<T>(ViewState);
	}

	// ---- 10. Variables, points, steps, play time, progress

	[Fact]
	public void ScriptsChangeVariablesByTheirOperationsAndTestThem()
	{
		NewGame();
		AddCondition("ITEM_AMCARC01_Quadro", "*.OnEvent(THIS_STATE,ACTION_OBSERVE_END)",
			"THIS_VARIABLES.Set(Looks,6);THIS_VARIABLES.Div(Looks,0);THIS_VARIABLES.Mul(Looks,0.5);THIS_VARIABLES.SubFrom(Looks,1);" +
			"THIS_VARIABLES.SetStringAsFloat(Half,2_5);THIS_VARIABLES.SetString(Seen,bishop);THIS_VARIABLES.AddToString(Seen,eyes);THIS_VARIABLES.AddToString(Seen,eye)",
			new ScriptConditionDef { Expression = "THIS_VARIABLES.IsEquals(Looks,2)", OnTrue = "THIS_VARIABLES.AddTo(Checks,1)" },
			new ScriptConditionDef { Expression = "THIS_VARIABLES.StringCompare(Seen,bishop|eyes)", OnTrue = "THIS_VARIABLES.AddTo(Checks,10)" },
			new ScriptConditionDef { Expression = "THIS_VARIABLES.IsLower(Missing,1)", OnTrue = "THIS_VARIABLES.AddTo(Checks,100)" },
			new ScriptConditionDef { Expression = "THIS_VARIABLES.IsGreater(Half,2.5)", OnTrue = "THIS_VARIABLES.AddTo(Checks,1000)" });
		Element("ITEM_AMCARC01_Quadro").actions.FireAction("OBSERVE", "EYMERICH");
		Seconds(2);

		AdventureElementLogic painting = Element("ITEM_AMCARC01_Quadro");
		Assert.Equal("SEEN", painting.CurrentStateID);
		Assert.Equal(2f, painting.variables.GetFloat("Looks"));
		Assert.Equal(2.5f, painting.variables.GetFloat("Half"));
		Assert.Equal("bishop|eyes", painting.variables.GetString("Seen"));
		Assert.Equal(111f, painting.variables.GetFloat("Checks"));
		Assert.False(painting.variables.HasVariable("Missing"));
	}

	[Fact]
	public void PointsAndStepsMakeTheProgressAndPlayTimeCountsOutsideThePause()
	{
		NewGame();
		int ups = 0, downs = 0;
		AdventureLogicUtils.Self.OnOnePointUp += () => ups++;
		AdventureLogicUtils.Self.OnOnePointDown += () => downs++;
		Element("ITEM_AMCARC01_Quadro").actions.FireAction("OBSERVE", "EYMERICH");
		Seconds(2);
		Assert.Equal(1f, AdventureLogicUtils.Self.GetPoints());
		Assert.Equal(10, AdventureLogicUtils.Self.GetPointsPercentage());
		Assert.Equal(10, AdventureLogicUtils.Self.GetStepsPercentage());
		Assert.Equal(1, ups);
		// the leaf goes up only when the whole percentage changes
		AdventureLogicUtils.Self.AddPoints("0.05");
		Assert.Equal(1, ups);
		AdventureLogicUtils.Self.AddPoints("0.95");
		Assert.Equal(2, ups);
		Assert.Equal(20, AdventureLogicUtils.Self.GetStepsPercentage());

		// a leaf lost takes 1 % of the total and a point, never below none, and leaves the steps
		AdventureLogicUtils.Self.RemovePercentagePoints(1);
		Assert.Equal(1, downs);
		Assert.Equal(0.9, AdventureLogicUtils.Self.GetPoints(), 4);
		AdventureLogicUtils.Self.RemovePercentagePoints(1);
		Assert.Equal(0f, AdventureLogicUtils.Self.GetPoints());
		Assert.Equal(20, AdventureLogicUtils.Self.GetStepsPercentage());
		AdventureLogicUtils.Self.AddPoints("200");
		Assert.Equal(100, AdventureLogicUtils.Self.GetPointsPercentage());

		AdventureUserLogic user = AdventureLogicUtils.Self.currentUserElement;
		float played = user.playTime;
		Seconds(6);
		Assert.InRange(user.playTime - played, 5f, 6f);
		Keys(KeyCode.Escape);
		Assert.True(AdventureMainState_Game.paused);
		played = user.playTime;
		Seconds(5);
		Assert.Equal(played, user.playTime);
		user.variables.SetFloat("PlayTime", 3725);
		Assert.Equal(62, AdventureLogicUtils.Self.GetTotalMinutes());
	}

	// ---- 11. Adventure commands

	// Each command walks the character to the element, plays the view's animation and writes its
	// begin and end events to the element's state. A crush on a character also stops the
	// character's animation (anim-stop) until that command's own end.
	[Theory]
	[InlineData("ITEM_AMCARC01_Baule", "OPEN", null)]
	[InlineData("ITEM_AMCARC01_Baule", "PULL", null)]
	[InlineData("ITEM_AMCARC01_Baule", "ABSOLVE", null)]
	[InlineData("ITEM_AMCARC01_Baule", "SLEEP", null)]
	[InlineData("ITEM_AMCARC01_Baule", "ROPE", null)]
	[InlineData("ITEM_AMCARC01_Baule", "PUSH", "Eymerich:pick1")]
	[InlineData("ITEM_AMCARC01_Baule", "KICK", "Eymerich:calcia")]
	[InlineData("ITEM_AMCARC01_Baule", "BREAK", "Eymerich:calcia")]
	[InlineData("ITEM_AMCARC01_Baule", "BREAK_NOT", null)]
	[InlineData("ITEM_AMCARC01_Baule", "CRUSH", "Eymerich:schiaccia")]
	[InlineData("CHARACTER_Guardia", "CRUSH", "Guardia:stopped")]
	[InlineData("CHARACTER_Guardia", "DANCE", "Guardia:balla")]
	public void EachCommandRunsToItsEndAndWritesItsEvents(string target, string action, string animation)
	{
		NewGame();
		if (target == "CHARACTER_Guardia")
			ToTheCourtyard();
		CountEvents(target, action);
		AddCondition(target, "*.OnEvent(THIS_STATE,ACTION__END)", "THIS_VARIABLES.AddTo(AnimStopEnded,1)");
		Element(target).actions.FireAction(action, "EYMERICH");

		HashSet<string> played = new HashSet<string>();
		for (int i = 0; i < 25 * FramesPerSecond && Variable(target, action + "_Ended") == 0; i++)
		{
			Frames(1);
			foreach (SkeletalAnimationManager character in UnityEngine.Object.FindObjectsOfType(typeof(SkeletalAnimationManager)))
				played.Add(character.name + ":" + (character.animation.enabled ? character.GetCurrentAnim() : "stopped"));
		}
		Assert.Equal(1f, Variable(target, action + "_Begun"));
		Assert.Equal(1f, Variable(target, action + "_Ended"));
		if (animation != null)
			Assert.Contains(animation, played);
		Seconds(15);
		Assert.Empty(Character.commandManager.childs);
		Assert.Empty(((AdventureCharacterLogic)Element("CHARACTER_Guardia")).commandManager.childs);
		Assert.Equal(target == "CHARACTER_Guardia" && action == "CRUSH" ? 1f : 0f, Variable(target, "AnimStopEnded"));
		Assert.True(GameObject.Find("Guardia") == null || GameObject.Find("Guardia").animation.enabled);
	}

	// Commands given while one runs wait for it; each ends at its max time; a ring action that
	// fails (_NOT) or a command stopped by the next walk writes no end; a scene change asked from a
	// script while a command runs is refused.
	[Fact]
	public void QueuedCommandsRunOneAfterTheOtherForTheirMaxTimeAndStoppedOnesWriteNoEnd()
	{
		NewGame();
		CountEvents("ITEM_AMCARC01_Quadro", "KICK");
		CountEvents("ITEM_AMCARC01_Quadro", "PUSH");
		CountEvents("ITEM_AMCARC01_Quadro", "CRUSH_NOT");
		CountEvents("ITEM_AMCARC01_Quadro", "OPEN");
		AdventureElementLogic painting = Element("ITEM_AMCARC01_Quadro");
		painting.actions.FireAction("KICK", "EYMERICH");
		painting.actions.FireAction("PUSH", "EYMERICH");
		Assert.Null(Character.commandManager.AddCommandFromScript("AdventureCommand_ChangeSceneLogic", "SCENE_AMCARC05"));
		Seconds(0.9f);
		Assert.Equal(new[] { 1f, 0f, 0f }, new[] { Variable(painting.Def.ID, "KICK_Begun"), Variable(painting.Def.ID, "KICK_Ended"), Variable(painting.Def.ID, "PUSH_Begun") });
		Seconds(0.3f);
		Assert.Equal(new[] { 1f, 1f, 0f }, new[] { Variable(painting.Def.ID, "KICK_Ended"), Variable(painting.Def.ID, "PUSH_Begun"), Variable(painting.Def.ID, "PUSH_Ended") });
		Seconds(1);
		Assert.Equal(1f, Variable(painting.Def.ID, "PUSH_Ended"));
		Assert.Empty(Character.commandManager.childs);

		painting.actions.FireAction("CRUSH_NOT", "EYMERICH");
		painting.actions.FireAction("OPEN", "EYMERICH");
		Seconds(0.5f);
		AdventureCommandManagerView.AddMoveToPoint(Character, new Vector3(-3, -2, 6));
		Seconds(3);
		Assert.Equal(new[] { 0f, 1f, 0f }, new[] { Variable(painting.Def.ID, "CRUSH_NOT_Ended"), Variable(painting.Def.ID, "OPEN_Begun"), Variable(painting.Def.ID, "OPEN_Ended") });
		Assert.Equal("SCENE_AMCARC01", Character.parent.Def.ID);
	}

	// ---- 13. Localization

	// The line said, then clicked away (a line without its own clip waits for the click).
	static string Said(string textID, string audioID)
	{
		Character.Talk(textID, audioID);
		WaitFor<AdventureView_Default_State_Talk>(1);
		string text = GUITalk.current._textLabels[0].text;
		Seconds(1.1f);
		Keys(KeyCode.Return);
		WaitFor<AdventureView_Default_State_Navigation>(1);
		return text;
	}

	static AudioClip Voice { get { return GameObject.Find("Eymerich").GetComponent<AudioSource>().clip; } }

	static AudioClip Dubbing(string lang, string clip)
	{
		return Resources.Load("Localizations/" + lang + "/Dubbing/Eymerich/" + clip) as AudioClip;
	}

	// A line by number or by name in the text language, the id itself where no text has it; the
	// clip from the dubbing language's folder, the one its text names where the audio id has none.
	[Fact]
	public void LinesTakeTheirTextAndDubbingFromTheLanguagesWithTheirFallbacks()
	{
		NewGame();
		Assert.Equal("The chest is locked.", Said("1005", "no_such_clip"));
		Assert.Same(Dubbing("eng", "1005"), Voice);
		Assert.Equal("Nothing to do for now.", Said("SUBGOAL_EMPTY", "1005"));
		Assert.Equal("NO_SUCH_LINE", Said("NO_SUCH_LINE", "1005"));
		Assert.Equal(string.Empty, ResourcesManager.Self.GetText("eng", 99999));
		Assert.Equal(string.Empty, ResourcesManager.Self.GetText("fra", 1005));

		LanguageModes.currentDubbing.SetLangID("ita");
		Assert.Equal("The chest is locked.", Said("1005", "1005"));
		Assert.Same(Dubbing("ita", "1005"), Voice);
		LanguageModes.currentDialogueText.SetLangID("ita");
		Assert.Equal("Il baule e chiuso a chiave.", Said("1005", "1005"));
		Assert.Equal("Usa baule", ResourcesManager.Self.GetActionDescription("ita", "ACTION_DRAG", "ITEM_AMCARC01_Baule"));
	}

	// ---- 14. Dialogues

	// The guard asks the watchword: the word typed (in the dubbing language, any of its synonyms)
	// picks the answer, and of the sentences the answer leads to, the first in priority whose
	// needed events have happened (the character's dialogue parameter is one) is said.
	[Fact]
	public void ATypedWatchwordAnswersTheGuardAndPicksTheSentenceByPriorityAndEvents()
	{
		NewGame();
		ToTheCourtyard();
		Element("CHARACTER_Guardia").variables.SetString("DialogueID", "DIALOGUE_GuardiaWatchword");
		AddCondition("CHARACTER_Guardia", "*.OnEvent(THIS_STATE,ACTION_TALK_SENTENCE_12)", "THIS_VARIABLES.AddTo(Passed,1)");
		foreach (string[] round in new[] { new[] { "", "Peace", "That is the watchword. Go in, father." }, new[] { "bishop", "pax", "The bishop's confessor may always pass." } })
		{
			Character.variables.SetString("DialogueParams", round[0]);
			Element("CHARACTER_Guardia").actions.FireAction("TALK", "EYMERICH");
			WaitFor<AdventureView_Default_State_Dialogue>(8);
			Seconds(1);
			Assert.Equal("The watchword, father?", GUITalk.current._textLabels[0].text);
			Assert.False(GUIDialogueTextCommandInput.current.hidden);
			Type(round[1]);
			Keys(KeyCode.Return);
			Frames(2);
			Assert.Equal(round[2], GUITalk.current._textLabels[0].text);
			Assert.True(GUIDialogueTextCommandInput.current.hidden);
			WaitFor<AdventureView_Default_State_Navigation>(4);
		}
		Assert.Equal(1f, Variable("CHARACTER_Guardia", "Passed"));
		Assert.Equal("GUARDING", Element("CHARACTER_Guardia").CurrentStateID);
	}

	// An answer shows once one of its words has happened as an event and the confidence the
	// dialogue gained reaches its need; a link without a sentence whose events have all happened
	// ends the dialogue.
	[Fact]
	public void AnswersNeedTheirWordsAndConfidenceAndSentencesTheirEvents()
	{
		Dialogue dialogue = new Dialogue { language = "ita" };
		Assert.True(dialogue.LoadDialogue("DIALOGUE_GuardiaWatchword"));
		Assert.Equal(2600, dialogue.StartDialogue().IDtext);
		dialogue.AddEvent("peace");
		Assert.Null(dialogue.GetVisibleAnswers());
		dialogue.AddEvent("PACE");
		dialogue.AddEvent("vescovo");
		Assert.Equal(new[] { 0 }, dialogue.GetVisibleAnswers());

		Assert.Equal(2605, dialogue.SelectSentence("S_wrong").IDtext);
		dialogue.SelectSentence("S_start");
		Assert.Equal(new[] { 0, 1 }, dialogue.GetVisibleAnswers());
		Assert.Equal(2604, dialogue.SelectSentence("S_pass").IDtext);
		dialogue.AddEvent("bishop");
		Assert.Equal(2603, dialogue.SelectSentence("S_pass").IDtext);
		Assert.Contains("PASSED", dialogue.GetEvents());
		Assert.Null(dialogue.SelectSentence("S_none"));
	}

	// ---- 15. The script form (ZS) of element definitions

	// A lamp: each use burns oil and lights it again; the lit state extends the unlit one (its use
	// condition is inherited), the lighting's nested condition burns it out when the oil is gone.
	const string Lamp = @"/* Una lucerna: l'olio finisce. */
ITEM[SPENTA]
VARIABLES
FLOAT[Olio:2]
STRING[Colore:rossa]
ENDVARIABLES
STATES
STATE[SPENTA]
IF[*.OnEvent(THIS_STATE,ACTION_USE_END)]
	THIS_VARIABLES.SubFrom(Olio,1);THIS_LOGIC.ChangeState(ACCESA)
ENDIF
ENDSTATE
STATE[ACCESA:SPENTA]
IF[*.OnEvent(THIS_STATE,START)]
	THIS_VARIABLES.AddTo(Accensioni,1)
	IF[THIS_VARIABLES.IsLower(Olio,1)]
		THIS_LOGIC.ChangeState(BRUCIATA)
	ENDIF
ENDIF
ENDSTATE
STATE[BRUCIATA]
ENDSTATE
ENDSTATES
ENDITEM
";

	[Fact]
	public void AScriptInZsFormIsTranslatedAndRunsWithInheritedStatesNestedConditionsAndVariables()
	{
		NewGame();
		// as the loader reads an element's definition file, and as Create adds a new element
		AdventureItemDef def = new XMLLoader().LoadFromString<AdventureItemDef>(ZS2XML.Translate(Lamp));
		def.ID = "ITEM_Lucerna";
		def.Initialize();
		Adventure.current.def.AddElementDef(def);
		AdventureElementLogic lamp = AdventureElementLogic.CreateFromDef(def);
		Adventure.current.logic.rootElement.AddChild(lamp);
		Adventure.current.logic.elementsByID[def.ID] = lamp;
		Assert.Equal(new[] { "SPENTA", "ACCESA", "BRUCIATA" }, def.States.Select(state => state.ID));
		Assert.Equal("rossa", lamp.variables.GetString("Colore"));

		IEventManager events = ApplicationManager.current.Services.Get<IEventManager>() as IEventManager;
		foreach (string expected in new[] { "ACCESA", "BRUCIATA" })
		{
			Frames(2);
			events.WriteEvent(lamp.StateManager.Current, "ACTION_USE_END");
			Frames(3);
			Assert.Equal(expected, lamp.CurrentStateID);
		}
		Assert.Equal(0f, lamp.variables.GetFloat("Olio"));
		Assert.Equal(2f, lamp.variables.GetFloat("Accensioni"));
	}
}
