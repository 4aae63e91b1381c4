/*
 * Base view for a single command. It mirrors the command logic's lifecycle and turns it into named
 * script events on the element being acted on. Initialize subscribes to seven logic events and
 * Destroy removes them. The first start or update writes the begin events once, and a successful
 * end writes the end events. Subclasses override the handlers to add animation or view-state
 * changes, and can use NegativeGenericReaction and IsNegativeCommand for failed actions.
 */
using PelveTec.Events;
using PelveTec.XMLScript;
using UnityEngine;
using System;
using System.Text;

namespace PelveTec.AdventureEngine.ViewModes.Default.View
{
	public class AdventureCommandView : AdventureElementView
	{
		protected IEventManager _eventManager;
		/// <summary>
		/// Guards OnStart so the begin events are written once, even though start and every update
		/// both call it.
		/// </summary>
		protected bool _startEventAlreadyhappened = false;
		public AdventureCommandView ()
		{
		}
		
		public AdventureCommandLogic commandLogic {  get { return (AdventureCommandLogic)_logic; } }
		
		public override void Initialize ()
		{
			try
			{
				// When the current character's command starts, the view's current state goes back
				// to its main state, unless comingFromAmbientMap is non-empty. Any exception here,
				// such as a view state of another type, is swallowed and initialization continues.
				if(commandLogic.parentManager.parent==AdventureLogicUtils.Self.currentCharacterElement 
					&& AdventureLogicUtils.Self.currentCharacterElement.comingFromAmbientMap==string.Empty)
				{
				
				( (AdventureView_Default_State)  ((AdventureView_Default)Adventure.current.view).StateManager.Current ).CommonBackToMainState();
				}
			}
			catch(System.Exception)
			{
			}
			
			
			
			base.Initialize ();
			
			
			_eventManager = ApplicationManager.current.Services.Get<IEventManager>() as IEventManager;
			commandLogic.OnEnd += this.hLogicEnd;
			commandLogic.OnAbort += this.hLogicAbort;
			commandLogic.OnUpdate += this.hLogicUpdate;
			commandLogic.OnStart += this.hLogicStart;
			commandLogic.OnChange += this.hLogicChanged;
			commandLogic.OnPause += this.hLogicPause;
			commandLogic.OnResume += this.hLogicResume;
		}
		
		public override void Destroy ()
		{
			base.Destroy ();
			commandLogic.OnEnd -= this.hLogicEnd;
			commandLogic.OnAbort -= this.hLogicAbort;
			commandLogic.OnUpdate -= this.hLogicUpdate;
			commandLogic.OnStart -= this.hLogicStart;
			commandLogic.OnChange -= this.hLogicChanged;
			commandLogic.OnPause -= this.hLogicPause;
			commandLogic.OnResume -= this.hLogicResume;
		}
		
		
		// HANDLERS
		
		public virtual void hLogicStart(AdventureCommandLogic cmdlogic)
		{
			OnStart();
		}
		
		/// <summary>
		/// Updates also call OnStart, so the begin events still go out if an update is the first
		/// notification this view gets.
		/// </summary>
		public virtual void hLogicUpdate(AdventureCommandLogic cmdlogic)
		{
			OnStart();
		}
		
		public virtual void hLogicAbort(AdventureCommandLogic cmdlogic)
		{
			
		}
		
		public virtual void hLogicChanged(AdventureCommandLogic cmdlogic)
		{
			
		}
		
		public virtual void hLogicPause(AdventureCommandLogic cmdlogic)
		{
			
		}
		
		public virtual void hLogicResume(AdventureCommandLogic cmdlogic)
		{
			
		}
		
		protected virtual void OnStart()
		{
			if(_startEventAlreadyhappened) return;
			_startEventAlreadyhappened = true;
			// genera gli eventi associati
			// variabili di interesse
			string targetElementID = commandLogic.variables.GetString("TargetID","");
			string actionID = commandLogic.variables.GetString("ActionID","");
			string sourceElementID = commandLogic.variables.GetString("SourceID","");
			
			AdventureElementLogic targetElement = Adventure.current.logic.GetElementByID( targetElementID );
			// Without a target element, no begin events are written; the guard flag is already
			// set, so later calls don't retry.
			if(targetElement == null) return;
			
			
			// Example: actionID "OPEN" and source "hero" give the prefix followed by "OPEN_" and
			// the begin postfix, plus the same name with "_hero" appended for listeners interested
			// in one actor.
			string startEvent = AdventureViewNames.EVENT_ACTION_PREFIX+actionID+"_"+AdventureViewNames.EVENT_BEGIN_POSTFIX;
			string startEventCharaSpecific = startEvent+"_"+sourceElementID;
			
			
			object dispatcher = targetElement;
			// Events go to the target's current state object when there is one, otherwise to the
			// element itself.
			if(targetElement.StateManager.Current!=null) dispatcher = targetElement.StateManager.Current;
			
			_eventManager.WriteEvent( dispatcher, startEvent );
			_eventManager.WriteEvent( dispatcher, startEventCharaSpecific );
		}
		
		public virtual void hLogicEnd(AdventureCommandLogic cmdlogic)
		{
			// Commands whose logic does not report success write no end events.
			if(! cmdlogic.success) return;
			// genera gli eventi associati
			// variabili di interesse
			string targetElementID = commandLogic.variables.GetString("TargetID","");
			string actionID = commandLogic.variables.GetString("ActionID","");
			string sourceElementID = commandLogic.variables.GetString("SourceID","");
			
			AdventureElementLogic targetElement = Adventure.current.logic.GetElementByID( targetElementID );
			
			
			string endEvent = AdventureViewNames.EVENT_ACTION_PREFIX+actionID+"_"+AdventureViewNames.EVENT_END_POSTFIX;
			string endEventCharaSpecific = endEvent+"_"+sourceElementID;
			
			if(targetElement!=null)
			{
			object dispatcher = targetElement;
			if(targetElement.StateManager.Current!=null) dispatcher = targetElement.StateManager.Current;
			
			_eventManager.WriteEvent( dispatcher, endEvent );
			_eventManager.WriteEvent( dispatcher, endEventCharaSpecific );
			}
			else
			{
				// in questo caso magari il targetElement non è significativo, come per esempio nell ascrittura di una password
				AdventureElementLogic sourceElement = Adventure.current.logic.GetElementByID( sourceElementID );
				
				// With no target, only the generic end event is written, to the source or its
				// current state; the source-specific name is skipped.
				object dispatcher = sourceElement;
				if(sourceElement.StateManager.Current!=null) dispatcher = sourceElement.StateManager.Current;
			
				// però il source forse sì
				
				_eventManager.WriteEvent( dispatcher, endEvent );
			}
				
		}
		
		/// <summary>
		/// Returns true, after the owner character speaks a random generic line, when the target's
		/// state script has no condition containing the given text. Returns false for a null
		/// target, no current state, no script instance or a matching condition. The current state
		/// must be a StateScriptableObjectState, or the cast throws.
		/// </summary>
		public bool NegativeGenericReaction(AdventureElementLogic targetElement, string stringToSearchInExpression)
		{
			if(targetElement==null) return false;
			if(targetElement.StateManager.Current==null) return false;
			
			StateScriptableObjectState stateScriptable = (StateScriptableObjectState)targetElement.StateManager.Current;
			Script stateScript = stateScriptable.ScriptInstance;
			if(stateScript!=null)
			{
				foreach(ScriptConditionDef cond in stateScript.Def.Conditions)
				{
					if(cond.Expression.Contains(stringToSearchInExpression))
					{
						return false;
					}
				}
				UnityEngine.Debug.Log("RGN");	
				AdventureElementView char_v = Adventure.current.view.GetElementByID(commandLogic.ownerElement.Def.ID) as AdventureElementView;
				if(char_v is AdventureCharacterView)
				{
					int max = 4;
					// Integer Random.Range excludes the upper bound, so the line is rgn1, rgn2 or
					// rgn3.
					int nextRGN = UnityEngine.Random.Range(1, max);
					((AdventureCharacterView)char_v).Talk("rgn"+nextRGN, "rgn"+nextRGN);
				}
				return true;
				
			}
			return false;
		}
		
		
		protected bool IsNegativeCommand()
		{
			// True for action IDs containing "NOT", such as TAKE_NOT or GO_NOT.
			return  commandLogic.variables.GetString("ActionID", string.Empty).Contains("NOT");
		}
	}
}
