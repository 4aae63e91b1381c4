/*
 * Runs the automation commands, the steps that play the game in the player's place: a command
 * joins the running list when it starts and leaves it, raising its OnEnd, when it stops. The first
 * read of instance also makes a game object, kept across scene loads, whose script updates and
 * draws the commands every frame. isBusy holds while commands run or a common sequence is under
 * way; a sequence is a chain of commands, each started when the one before ends, and its end
 * callback runs when the last one ends. Destroying the running commands without callbacks also
 * drops any sequence they belong to.
 */
using System.Collections.Generic;
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

public class AutomationCommandsManager
{
	protected static AutomationCommandsManager _instance;
	protected static GameObject _updater;

	protected List<AutomationCommand> _commands = new List<AutomationCommand>();
	/// <summary>
	/// Set while a common sequence runs, also between its commands.
	/// </summary>
	protected bool _forceBusy = false;

	public static AutomationCommandsManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AutomationCommandsManager();
			}
			if (_updater == null)
			{
				_updater = new GameObject("_AUTOMATIONCOMMANDSMANAGER");
				GameObject.DontDestroyOnLoad(_updater);
				_updater.AddComponent<MiniGameCommandsManagerScript>();
			}
			return _instance;
		}
	}

	public bool isBusy
	{
		get { return _forceBusy || _commands.Count > 0; }
	}

	public void Run(AutomationCommand command)
	{
		if (!_commands.Contains(command))
		{
			_commands.Add(command);
		}
	}

	public void Stop(AutomationCommand command)
	{
		if (_commands.Remove(command))
		{
			command.Destroy();
		}
	}

	public void Update()
	{
		foreach (AutomationCommand command in _commands.ToArray())
		{
			if (_commands.Contains(command))
			{
				command.Update();
			}
		}
	}

	public void Draw()
	{
		foreach (AutomationCommand command in _commands.ToArray())
		{
			command.Draw();
		}
	}

	/// <summary>
	/// Lets a new step start even if a sequence never reached its end.
	/// </summary>
	public void DisabelForceBusy()
	{
		_forceBusy = false;
	}

	public void DestroyAllRunningCommandsWithoutCallbacks()
	{
		AutomationCommand[] commands = _commands.ToArray();
		_commands.Clear();
		_forceBusy = false;

		foreach (AutomationCommand command in commands)
		{
			command.ClearObservers();
			command.Destroy();
		}
	}

	/// <summary>
	/// Points at the item in the inventory, drags it, points at the element targetID (its view, or
	/// selects its logic when it has none) and drops it there, which fires the use-on action.
	/// </summary>
	public void CommonDragItemFromInventory(IAdventureElementView itemView, string targetID)
	{
		AdventureView_Default view = Adventure.current.view as AdventureView_Default;
		if (view == null || itemView == null || itemView.logic == null)
		{
			return;
		}
		AdventureElementLogic item = itemView.logic;

		_forceBusy = true;
		Then(MoveMouseTo(itemView), delegate()
		{
			AdventureView_Default_State_DraggingItems dragging = view.ChangeState<AdventureView_Default_State_DraggingItems>();
			dragging.currentDraggingItem = item;
			dragging.currentDraggingMode = AdventureView_Default_State_DraggingItems.MODE.AUTO;

			IAdventureElementView target = view.GetElementByID(targetID);
			if (target == null)
			{
				AdventureElementLogic targetLogic = Adventure.current.logic.GetElementByID(targetID);
				AdventureViewSelectionManager.Self.Select(targetLogic != null ? targetLogic : item);
			}

			Then(MoveMouseTo(target), delegate()
			{
				// In the modes that drop by themselves the drop may already have happened.
				if (view.StateManager.Current == dragging)
				{
					dragging.Drop();
				}
				Then(new AutomationTimer(1f), delegate() { EndSequence(null); });
			});
		});
	}

	/// <summary>
	/// Points at the element and clicks it, then points at and clicks the action of the given
	/// index among those the current character sees in its ring; when the element has a single
	/// action the click fires it and there is no ring.
	/// </summary>
	public void CommonClickOnViewElementAndClickOnAction(AdventureElementViewBehaviour viewElement, int actionIndex, Adventure.GenericDelegateVOID endCallback)
	{
		if (viewElement == null || viewElement.logic == null)
		{
			if (endCallback != null)
			{
				endCallback();
			}
			return;
		}

		_forceBusy = true;
		Then(MoveMouseTo(viewElement), delegate()
		{
			Then(new AutomationClickOnAdventureElementView(viewElement), delegate()
			{
				ActionLogic action = GetActionOfRing(viewElement.logic, actionIndex);
				if (action == null || Adventure.current.ui.GetGUIActions() == null)
				{
					EndSequence(endCallback);
					return;
				}

				Then(new AutomationMoveMouseTo(viewElement.logic, action.actionID), delegate()
				{
					Then(new AutomationClickOnAction(action.actionID), delegate() { EndSequence(endCallback); });
				});
			});
		});
	}

	/// <summary>
	/// Runs next when the command ends, or at once when it is missing or has already stopped.
	/// </summary>
	protected void Then(AutomationCommand command, AutomationCommand.AutomationCommandEvent next)
	{
		if (command != null && _commands.Contains(command))
		{
			command.SetOnEnd(next);
		}
		else
		{
			next();
		}
	}

	protected void EndSequence(Adventure.GenericDelegateVOID endCallback)
	{
		_forceBusy = false;
		if (endCallback != null)
		{
			endCallback();
		}
	}

	protected AutomationCommand MoveMouseTo(IAdventureElementView elementView)
	{
		AdventureElementViewBehaviour behaviour = elementView as AdventureElementViewBehaviour;
		if (behaviour != null && behaviour.selectableScript == null)
		{
			AdventureViewSelectionManager.Self.Select(behaviour.logic);
			return null;
		}
		return AutomationMoveMouseTo.Create(elementView);
	}

	protected ActionLogic GetActionOfRing(AdventureElementLogic element, int actionIndex)
	{
		List<ActionLogic> actions = element.actions.GetAllActionForSourceWithoutHidden(AdventureLogicUtils.Self.currentCharacterElement.Def.ID);
		if (actionIndex < 0 || actionIndex >= actions.Count)
		{
			return null;
		}
		return actions[actionIndex];
	}
}
