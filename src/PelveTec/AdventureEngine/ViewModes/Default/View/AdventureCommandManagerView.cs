
/*
 * The view side of a command manager. It listens for actions fired by its logic, passes each one
 * to a new AdventureActionToCommandConverter, and creates a child view for each command that
 * appears under its logic. Its static helpers build what the converter needs: a distance-gated
 * move-to toward an action's target, a move-to toward a free point, and the
 * SourceID/ActionID/TargetID setup shared by action commands.
 */
using UnityEngine;
using System;
using System.Text;

namespace PelveTec.AdventureEngine.ViewModes.Default.View
{
	public class AdventureCommandManagerView : AdventureElementView
	{
		/// <summary>
		/// Set in Destroy, so any action that still arrives afterwards is logged and ignored.
		/// </summary>
		protected bool _destroyed = false;
		public AdventureCommandManagerView ()
		{
		}
		
		/// <summary>
		/// Returns null when no move-to is needed: the source has no view, the target is in an
		/// inventory or is a scene, or the views are within distance. With distance 0.1 and views
		/// 0.5 apart, a move-to is added; at 0.08 apart, nothing is.
		/// </summary>
		public static AdventureCommand_MoveToLogic AddMoveToCommandCheckingDistance(AdventureCommandManagerLogic cmdManagerLogic, ActionLogic action, float distance)
		{
			IAdventureElementView source = Adventure.current.view.GetElementByID(cmdManagerLogic.parent.Def.ID);
			if(source==null) return null;
			AdventureElementLogic targetElement = (AdventureElementLogic)action.parent.parentObject;
			if(targetElement!=null)
			{
				if(targetElement.parent is AdventureInventoryLogic || targetElement is AdventureSceneLogic) 
				{
					return null;
				}
			}
	
			float d = AdventureViewUtils.Self.GetDistanceBetweenTheViewsOfTwoLogicElementByID(action.sourceID, targetElement.Def.ID);
			if(d>distance) {
				AdventureCommand_MoveToLogic cmd = cmdManagerLogic.AddCommand<AdventureCommand_MoveToLogic>();
				cmd.variables.SetString("SourceID", action.sourceID);
				cmd.variables.SetString("ActionID", "MOVETO");
				cmd.variables.SetString("TargetID", targetElement.Def.ID);
				// In accessibility mode, move-tos with a threshold above 0.01 get the accessible
				// flag and a MaxTime of 2.
				if(AdventureConfig.AccessibilityToggle)
				{
					if(distance>0.01f)
					{
						cmd.variables.SetString("AccessibleVersion", "true");
						cmd.variables.SetFloat("MaxTime", 2f);
					}
				}
					
				return cmd;
			}
			return null;
		}
		
		

		/// <summary>
		/// Reuses the character's current move-to when it was made in the current scene and the new
		/// point is either near its old target or in a similar direction from the hero. Otherwise
		/// it stops all of that character's commands and starts a new move-to. Non-characters, and
		/// characters without a command manager, get null.
		/// </summary>
		public static AdventureCommand_MoveToLogic AddMoveToPoint(AdventureElementLogic logicElement, Vector3 point)
		{
			if(! (logicElement is AdventureCharacterLogic) ) return null;
			AdventureCharacterLogic chLogicElement = (AdventureCharacterLogic) logicElement;
			if(chLogicElement.commandManager==null)
			{
				UnityEngine.Debug.LogWarning("No command manager found for "+logicElement);
				return null;
			}
			
			AdventureCommand_MoveToLogic cmd  = chLogicElement.commandManager.HasCommandOfType<AdventureCommand_MoveToLogic>() as AdventureCommand_MoveToLogic;
			
			// se la scena è differente allora non mi interessa riusarlo e devo crearlo di nuovo
			if(cmd!=null && cmd.variables.GetString("SceneName", string.Empty) != AdventureLogicUtils.Self.currentSceneElement.Def.ID)
			{
				cmd = null;
			}
			
		
			
			if(cmd!=null)
			{
				
				bool differentEnough = false;
				Vector3 prevPoint = new Vector3(	cmd.variables.GetFloat("TargetPositionX", 0f  ) ,
												cmd.variables.GetFloat("TargetPositionY", 0f  ) ,
												cmd.variables.GetFloat("TargetPositionZ", 0f  ) );
				
				// Either test alone makes the command reusable. Example: hero at the origin, old
				// target (10,0,0). A new point (10,0,1) is under 50 away and about 6° off, so the
				// old command is updated. A new point (0,0,10) is about 14 away but 90° off, so a
				// new command is made.
				if( (prevPoint - point).magnitude <0.1f)
				{
					differentEnough = true;
				}
				// se è vicina allora non ha senso cambiare se l'angolo formato
				// tra la nuova direzioni di viaggio e la vecchia
				// è sensibilmente diverso
				
				if( (prevPoint - point).magnitude <50f)
				{
					Vector3 heroPos = AdventureViewUtils.Self.GetPositionOfLogicElementByID(AdventureLogicUtils.Self.currentCharacterElement.Def.ID);
					float angle = Mathf.Abs(Vector3.Angle( (prevPoint-heroPos), (point-heroPos)));
					if(angle < 80)
					{
						differentEnough = true;
					}
				}
				
				if(differentEnough)
				{
					cmd.variables.SetFloat("TargetPositionX", point.x);
					cmd.variables.SetFloat("TargetPositionY", point.y);
					cmd.variables.SetFloat("TargetPositionZ", point.z);
					
					// A reused command is notified of the change and gets feedback here. A new one
					// gets its feedback from hLogicChildsChange when its view is created.
					cmd.DispatchChanged();
					AdventureViewUtils.Self.CreateMobileCommandFeedback(cmd);
					return cmd;
				}
			}
			
			cmd = null;
			
			chLogicElement.commandManager.StopAllCommands();
			
			cmd = chLogicElement.commandManager.AddCommand<AdventureCommand_MoveToLogic>();
				
			cmd.variables.SetString("SourceID", chLogicElement.Def.ID);
			cmd.variables.SetString("ActionID", "MOVETO");
			cmd.variables.SetFloat("TargetPositionX", point.x);
			cmd.variables.SetFloat("TargetPositionY", point.y);
			cmd.variables.SetFloat("TargetPositionZ", point.z);
			
			// This scene ID is what later calls compare before reusing the command.
			cmd.variables.SetString("SceneName", AdventureLogicUtils.Self.currentSceneElement.Def.ID);
			
			return cmd;
		}
		
		/// <summary>
		/// Copies the action's source, its action ID and the ID of the action's parent element onto
		/// the command.
		/// </summary>
		public static void SetUpCommandWithCommonParams(AdventureCommandLogic cmd, ActionLogic action)
		{
			AdventureElementLogic targetElement = (AdventureElementLogic)action.parent.parentObject;
			cmd.variables.SetString("SourceID", action.sourceID);
			cmd.variables.SetString("ActionID", action.actionID);
			cmd.variables.SetString("TargetID", targetElement.Def.ID);
		}
		
		
		public AdventureCommandManagerLogic commandManagerLogic { get { return (AdventureCommandManagerLogic)this.logic; } }
		
		public override void Initialize ()
		{
			base.Initialize ();
			// Subscribed here and removed in Destroy, so a destroyed view stops converting
			// actions.
			commandManagerLogic.OnActionFired+= new AdventureCommandManagerLogic.AdventureCommandManagerEvent(hActionFired);
			CreateChildsView();
		}
		
		public override void Destroy ()
		{
			_destroyed = true;
			commandManagerLogic.OnActionFired-= new AdventureCommandManagerLogic.AdventureCommandManagerEvent(hActionFired);
			base.Destroy ();
		}
		
		
		/**
		 * OVERRIDE
		 */
		
		/**
		 *  reimplemented from base class in order to create the view
		 * 
		 */
		public override void hLogicChildsChange (AdventureElementLogic elementLogic, object args)
		{
			base.hLogicChildsChange (elementLogic, args);
			AdventureCommandLogic cmdLogic = (AdventureCommandLogic)args;
			// Only commands owned directly by this manager that have no view yet get one, so
			// repeated notifications create no duplicates.
			if(cmdLogic.parent==commandManagerLogic
				&& Adventure.current.view.GetElementByID(cmdLogic.Def.ID)==null)
			{
				AdventureView_Default defView = (AdventureView_Default)Adventure.current.view;
				AdventureElementView view = defView.CreateElementViewFromLogic(cmdLogic);
				if(view!=null)
				{
					AddChild(view);
				}
				AdventureViewUtils.Self.CreateMobileCommandFeedback(cmdLogic);
			}
		}
		
		
		
		public void hActionFired(AdventureCommandManagerLogic source, object args)
		{
			if(_destroyed) 
			{
				UnityEngine.Debug.Log("ERRORE");
				return;
			}
			AdventureActionToCommandConverter conv = new AdventureActionToCommandConverter(this);
			conv.Convert((ActionLogic)args);
			ActionLogic action = ((ActionLogic)args);
		}
		
		
		
	}
}
