/*
 * The god's help and auto-solve step: it plays the next action of the story in the player's place
 * through automation commands. A step asked for (AdventureMainState_Game.oneStepOfInteractiveNovel)
 * waits until the view is in navigation with no automation running, asks the static analyser for
 * the conditions that lead to the next states, and plays the first one it can in the current
 * scene: a use-on event (ACTION_<ITEMID>_USEON...) drags the item from the inventory onto the
 * element, an action event (ACTION_<ACTIONID>_END...) clicks the element and that action of its
 * ring. When the next action is only in another scene, the character takes the first link toward
 * it, by the link's own action when it has one. The step ends when its automation ends. In a mini-game a step is the mini-game's own next
 * solution step; in accessibility mode mini-games take those steps by themselves whenever no
 * automation runs. Leaving a mini-game in which the god's help was used costs a leaf, one
 * percentage point of the progress.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.XMLScript;

public static class InteractiveNovel
{
	/// <summary>
	/// Use-on event: ItemID, the ActionID USEON and, in ActionElementID, the optional "_SOURCEID"
	/// with what closes the call (")" and ";").
	/// </summary>
	public static Regex dragRegex = new Regex(@"ACTION_(?<ItemID>[^,;\s\(\)]+?)_(?<ActionID>USEON)(?<ActionElementID>(_[^,;\s\(\)]+)?\)?;?)");

	/// <summary>
	/// Action event: ACTION_<ACTIONID>_BEGIN, _END or _SENTENCE_<N>, with the optional "_SOURCEID".
	/// </summary>
	private static Regex actionRegex = new Regex(@"ACTION_(?<ActionID>[A-Z]+(_[A-Z]+)*?)_(BEGIN|END|SENTENCE_[0-9]+)(?<ActionElementID>(_[^,;\s\(\)]+)?)");

	private static bool _stepRunning = false;
	/// <summary>
	/// Mini-game in which the god's help was last used.
	/// </summary>
	private static MiniGame _leafMiniGame;

	public static void Begin()
	{
		if (Adventure.current == null || Adventure.current.logic == null || !(Adventure.current.view is AdventureView_Default))
		{
			return;
		}
		AutomationCommandsManager automation = AutomationCommandsManager.instance;

		if (MiniGame.current != null)
		{
			if (automation.isBusy)
			{
				return;
			}
			if (AdventureMainState_Game.oneStepOfInteractiveNovel)
			{
				AdventureMainState_Game.oneStepOfInteractiveNovel = false;
				_leafMiniGame = MiniGame.current;
				MiniGame.current.OnNextSolutionStep();
			}
			else if (AdventureConfig.AccessibilityToggle)
			{
				MiniGame.current.OnNextSolutionStep();
			}
			return;
		}

		if (!AdventureMainState_Game.oneStepOfInteractiveNovel)
		{
			return;
		}

		if (_stepRunning)
		{
			if (!automation.isBusy)
			{
				_stepRunning = false;
				AdventureMainState_Game.oneStepOfInteractiveNovel = false;
			}
			return;
		}

		AdventureView_Default view = (AdventureView_Default)Adventure.current.view;
		if (automation.isBusy || !(view.StateManager.Current is AdventureView_Default_State_Navigation))
		{
			return;
		}

		_stepRunning = PlayNextAction();
		if (!_stepRunning)
		{
			AdventureMainState_Game.oneStepOfInteractiveNovel = false;
		}
	}

	public static void Reset()
	{
		_stepRunning = false;
		_leafMiniGame = null;
	}

	public static void SubOneLeaf()
	{
		if (_leafMiniGame == null || _leafMiniGame != MiniGame.current)
		{
			return;
		}
		_leafMiniGame = null;
		AdventureLogicUtils.Self.RemovePercentagePoints(1);
	}

	/// <summary>
	/// Drags itemID, held by sourceElement (the character), onto the element whose script waits
	/// for the condition. False when the item is not held or has no view to drag.
	/// </summary>
	public static bool AutomationDragItemOnElement(ScriptConditionToState condition, AdventureElementLogic sourceElement, string itemID)
	{
		AdventureCharacterLogic character = sourceElement as AdventureCharacterLogic;
		if (character == null || character.inventory == null || !character.inventory.HasChildRecursively(itemID))
		{
			return false;
		}
		AdventureElementLogic target = Adventure.current.logic.GetElementByID(condition.sourceObject.ID);
		if (target == null)
		{
			return false;
		}

		IGUIInventory inventory = Adventure.current.ui.GetGUIInventory();
		if (inventory != null)
		{
			inventory.Show();
		}
		IAdventureElementView itemView = Adventure.current.view.GetElementByID(itemID);
		if (itemView == null)
		{
			return false;
		}

		AutomationCommandsManager.instance.CommonDragItemFromInventory(itemView, target.Def.ID);
		return true;
	}

	private static bool PlayNextAction()
	{
		AdventureDefStaticAnalyzer.current.Analyze(Adventure.current);
		List<ScriptConditionToState> conditions = AdventureDefStaticAnalyzer.current.GetNextAction(
			AdventureDefStaticAnalyzer.current.GetListOfConditionsToNextStates()
		);
		if (conditions == null)
		{
			return false;
		}

		AdventureCharacterLogic character = AdventureLogicUtils.Self.currentCharacterElement;
		AdventureSceneLogic currentScene = AdventureLogicUtils.Self.currentSceneElement;
		AdventureSceneLogic otherScene = null;

		foreach (ScriptConditionToState condition in conditions)
		{
			AdventureElementLogic element = Adventure.current.logic.GetElementByID(condition.sourceObject.ID);
			if (element == null)
			{
				continue;
			}
			AdventureSceneLogic scene = AdventureLogicUtils.Self.FindFirstParentOfType<AdventureSceneLogic>(element);
			if (scene == null)
			{
				continue;
			}
			if (scene != currentScene)
			{
				if (otherScene == null)
				{
					otherScene = scene;
				}
				continue;
			}
			if (PlayCondition(condition, element, character))
			{
				return true;
			}
		}

		if (otherScene == null || currentScene == null)
		{
			return false;
		}
		ScriptConditionToScene link = AdventureDefScenesPathAnalyzer.current.GetNextLinkToScene(currentScene.Def.ID, otherScene.Def.ID);
		if (link == null)
		{
			return false;
		}
		// The link is played as the player would, by the action its condition waits for (a door's
		// GO); a link with no such action takes the character there directly.
		AdventureElementLogic linkElement = link.sourceObject == null ? null : Adventure.current.logic.GetElementByID(link.sourceObject.ID);
		if (linkElement != null && link.sourceCondition != null && PlayAction(link.sourceCondition.Expression, linkElement, character))
		{
			return true;
		}
		character.commandManager.StopAllCommands();
		character.commandManager.AddCommandFromScript("AdventureCommand_ChangeSceneLogic", link.targetScene.ID);
		// Keeps the step running while the character leaves the scene.
		new AutomationTimer(1f);
		return true;
	}

	private static bool PlayCondition(ScriptConditionToState condition, AdventureElementLogic element, AdventureCharacterLogic character)
	{
		string expression = condition.sourceCondition.Expression;

		Match drag = dragRegex.Match(expression);
		if (drag.Success)
		{
			if (!IsDoneBy(drag.Groups["ActionElementID"].Value, character))
			{
				return false;
			}
			return AutomationDragItemOnElement(condition, character, drag.Groups["ItemID"].Value);
		}

		return PlayAction(expression, element, character);
	}

	/// <summary>
	/// Clicks the element and, in its ring, the action whose event the expression waits for.
	/// </summary>
	private static bool PlayAction(string expression, AdventureElementLogic element, AdventureCharacterLogic character)
	{
		Match action = actionRegex.Match(expression);
		if (!action.Success || !IsDoneBy(action.Groups["ActionElementID"].Value, character))
		{
			return false;
		}

		List<ActionLogic> ring = element.actions.GetAllActionForSourceWithoutHidden(character.Def.ID);
		int actionIndex = ring.FindIndex(delegate(ActionLogic a) { return a.actionID == action.Groups["ActionID"].Value; });
		if (actionIndex < 0)
		{
			return false;
		}

		GameObject elementGameObject = AdventureViewUtils.Self.GetGameObjectOfLogicElementByID(element.Def.ID);
		AdventureElementViewBehaviour viewBehaviour = elementGameObject == null ? null : elementGameObject.GetComponent<AdventureElementViewBehaviour>();
		if (viewBehaviour == null)
		{
			return false;
		}

		AutomationCommandsManager.instance.CommonClickOnViewElementAndClickOnAction(viewBehaviour, actionIndex, null);
		return true;
	}

	/// <summary>
	/// An event with no source ("" or ")") is done by anyone; "_EYMERICH)" only by EYMERICH.
	/// </summary>
	private static bool IsDoneBy(string actionElementID, AdventureCharacterLogic character)
	{
		string sourceID = actionElementID.TrimEnd(';').TrimEnd(')').Trim();
		if (sourceID.StartsWith("_"))
		{
			sourceID = sourceID.Substring(1);
		}
		return sourceID == string.Empty || sourceID == character.Def.ID;
	}
}
