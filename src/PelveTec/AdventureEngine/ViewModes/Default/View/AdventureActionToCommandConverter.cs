/*
 * Turns a fired action into commands on one command manager. Usually this is a move-to toward the
 * target followed by the command that carries out the action. AdventureCommandManagerView makes a
 * converter for each fired action and calls Convert once. A move-to is queued only when
 * AddMoveToCommandCheckingDistance finds the actor farther away than that case's threshold.
 * SetUpCommandWithCommonParams copies SourceID, ActionID and TargetID onto the main command. A few
 * cases switch view state or use another element's command manager instead.
 */
using UnityEngine;
using System;

namespace PelveTec.AdventureEngine.ViewModes.Default.View
{
	public class AdventureActionToCommandConverter
	{
		protected AdventureCommandManagerView commandManagerView;
		public AdventureActionToCommandConverter (AdventureCommandManagerView commanManagerView_)
		{
			commandManagerView = commanManagerView_;
		}
		
		/// <summary>
		/// Action IDs with no matching case add nothing. Where a move-to is queued, it is added
		/// before the command that performs the action.
		/// </summary>
		public void Convert(ActionLogic action)
		{
			// The action's parent's parentObject is the element being acted on; the cast throws if
			// it is some other type.
			AdventureElementLogic targetElement = (AdventureElementLogic)action.parent.parentObject;

			switch (action.actionID)
			{
			
				case "OBSERVE":
					// Observe-like actions use the tighter 0.05 threshold, so the actor walks up
					// unless the two views are already within 0.05.
					AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.05f);
					AdventureCommand_ObserveLogic cmdObserve = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_ObserveLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdObserve, action);	
					// qui viene aggiunto il comando vero e proprio
				break;
				
				case "OPEN":
					AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.05f);
					AdventureCommand_OpenLogic cmdOpen = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_OpenLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdOpen, action);	
					// qui viene aggiunto il comando vero e proprio
				break;
				
				// PULL reuses the open command. Its ActionID stays "PULL", so the begin and end
				// events written by the command view are named after PULL.
				case	"PULL":
					AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.05f);
					AdventureCommand_OpenLogic cmdPull = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_OpenLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdPull, action);	
					// qui viene aggiunto il comando vero e proprio
				break;
							
				case	"GO":
				case	"GO_MINIGAME":
				
					// Set when this manager belongs to the current character and the target is
					// under 1 away. In that case no move-to is queued, only the empty command.
					bool antiCheat = false;
					// antichouting
					// inoltre se siamo sia il character sia ciò a cui andiamo vicini, NON andare
					// provoca problemi perchè l' hero tenderà ad essere finito
					float distance = AdventureViewUtils.Self.GetDistanceBetweenTheViewsOfTwoLogicElementByID(action.sourceID, targetElement.Def.ID);
					if(commandManagerView.commandManagerLogic.parent==AdventureLogicUtils.Self.currentCharacterElement && distance<1f)
					{
						antiCheat = true;
					}
					
					AdventureCommand_MoveToLogic cmdMoveTo2 = null;
					
					if(!antiCheat)
					{
							// NextActionID "GO" goes onto the move-to only when one was added,
							// because the helper returns null when the actor is already within
							// 0.1.
							cmdMoveTo2 = AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.1f);
							if(cmdMoveTo2!=null) cmdMoveTo2.variables.SetString("NextActionID", "GO");
					}
					AdventureCommand_EmptyLogic cmdE = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_EmptyLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdE, action);
					// solo nel caso di eroe aumento il plop nella velocità del move to (effetto visivo)
					if(commandManagerView.commandManagerLogic.parent==AdventureLogicUtils.Self.currentCharacterElement)
					{
						// Scales the hero's move time with distance, clamped. A distance of 0.6
						// gives 0.2, raised to 0.5. A distance of 3 gives 1.0. A distance of 6
						// gives 2.0, cut to 1.5. When antiCheat skipped the move-to, cmdMoveTo2 is
						// null and nothing is set.
						float t = Mathf.Clamp(distance/3f, 0.5f, 1.5f);
						if(cmdMoveTo2!=null)cmdMoveTo2.variables.SetFloat("MaxTime", t);
					}
				
				break;
				
				// GO che si interruppe
				case	"GO_NOT":
				
					
					AdventureCommand_MoveToLogic cmdMoveTo = AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.1f);
					if(cmdMoveTo!=null) cmdMoveTo.variables.SetString("NextActionID", "GO");
					
					AdventureCommand_EmptyLogic cmdE2 = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_EmptyLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdE2, action);
			
					// in questo caso dobbiamo fingere che siano passati di poco, devo interromperlo
					// mi tocca interromperlo
					if(commandManagerView.commandManagerLogic.parent==AdventureLogicUtils.Self.currentCharacterElement)
					{
						// For the current character, the move-to just added gets MaxTime 0.5 and
						// is then aborted. Other actors' move-tos are left untouched.
						if(cmdMoveTo!=null) cmdMoveTo.variables.SetFloat("MaxTime", 0.5f);
						if(cmdMoveTo!=null) cmdMoveTo.Abort();
					}
					
				break;
				
				// GO che passava per caso e non aveva alcuna intensione di fermarsi
				case	"GO_LONG":
				
					// Same as GO_NOT without the abort: every actor's move-to keeps its default
					// timing.
					AdventureCommand_MoveToLogic cmdMoveTo3 = AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.1f);
					if(cmdMoveTo3!=null) cmdMoveTo3.variables.SetString("NextActionID", "GO");
					
					AdventureCommand_EmptyLogic cmdE3 = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_EmptyLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdE3, action);
				
				break;
				
				
				
				
				
				case	"TALK":
					AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.1f);
					AdventureCommand_TalkLogic cmdTalk = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_TalkLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdTalk, action);	
					// qui viene aggiunto il comando vero e proprio
				break;
				// parla ma non ha le battutte
				case	"TALK_NOT":
					// Talking without lines becomes a walk-up plus an observe command, while
					// ActionID stays "TALK_NOT" for events and for IsNegativeCommand.
					AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.1f);
					AdventureCommand_ObserveLogic cmdObserve3 = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_ObserveLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdObserve3, action);	
					// qui viene aggiunto il comando vero e proprio
				break;
				
				
				
				
				
				case	"TAKE":
					AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.1f);
					AdventureCommand_TakeLogic cmdTake = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_TakeLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdTake, action);	
					// qui viene aggiunto il comando vero e proprio
				break;
				case	"TAKE_NOT":
					// Same commands as TAKE. Only the ActionID differs, and its "NOT" is what
					// IsNegativeCommand in the command view checks.
					AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.1f);
					AdventureCommand_TakeLogic cmdTake2 = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_TakeLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdTake2, action);
				break;
				
				
				
				
				
				
				case	"USEON":
					AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.1f);
					AdventureCommand_UseOnLogic cmdUseOn = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_UseOnLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdUseOn, action);	
					
					// The first action parameter is the item being used. Concatenating it with an
					// empty string turns it into text, and a null parameter gives an empty string.
					cmdUseOn.variables.SetString("ItemID", ""+action.parameters[0]);
					
					// qui viene aggiunto il comando vero e proprio
				break;
				
				case	"KICK":
					AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.1f);
					AdventureCommand_KickLogic cmdKickDirect = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_KickLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdKickDirect, action);	
					
					// qui viene aggiunto il comando vero e proprio
				break;
				
				// BREAK shares the kick command; its ActionID keeps its events apart from KICK's.
				case	"BREAK":
					AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.1f);
					AdventureCommand_KickLogic cmdKick = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_KickLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdKick, action);	
					
					// qui viene aggiunto il comando vero e proprio
				break;
				
				case	"BREAK_NOT":
					AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.1f);
					AdventureCommand_EmptyLogic cmdEmpKick = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_EmptyLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdEmpKick, action);	
					
					// qui viene aggiunto il comando vero e proprio
				break;
				
				
				
				
				case	"PUSH":
					AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.1f);
					AdventureCommand_PushLogic cmdPush = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_PushLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdPush, action);	
					
					// qui viene aggiunto il comando vero e proprio
				break;
				
				
				
				
				case	"CRUSH":
					// Freezes the target's own animation. The anim-stop command goes on the target
					// element's manager with the target ID as both source and target, so
					// AdventureCommand_AnimStopView disables the target's animation until that
					// command ends or aborts.
					AdventureCommand_AnimStopLogic cmdAnimStop = AdventureLogicUtils.Self.AddCommandToElement<AdventureCommand_AnimStopLogic>(targetElement.Def.ID);
					if(cmdAnimStop!=null)
					{
						cmdAnimStop.variables.SetString("SourceID", targetElement.Def.ID);
						cmdAnimStop.variables.SetString("TargetID", targetElement.Def.ID);
					}
					
					// A threshold of 0.01 and a stopping distance of 0.001 bring the actor almost
					// onto the target. A threshold of 0.01 is also too small for the accessibility
					// settings, which need a threshold above 0.01.
					AdventureCommand_MoveToLogic cmdCrush = AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.01f);
					if(cmdCrush!=null)
					{
						cmdCrush.variables.SetFloat("StoppingDistance", 0.001f);
					}
					
					AdventureCommand_CrushLogic cmdCrus = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_CrushLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdCrus, action);	
					
					// qui viene aggiunto il comando vero e proprio
				break;
				
				
				case	"CRUSH_NOT":
					AdventureCommand_MoveToLogic cmdCrush2 = AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.1f);
					// A looser stopping distance than CRUSH, and the target's animation is not
					// frozen.
					if(cmdCrush2!=null) cmdCrush2.variables.SetFloat("StoppingDistance", 0.03f);
			
					AdventureCommand_CrushLogic cmdCrus2 = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_CrushLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdCrus2, action);	
					
					
					// in questo caso dobbiamo fingere che siano passati di poco, devo interromperlo
					if(commandManagerView.commandManagerLogic.parent==AdventureLogicUtils.Self.currentCharacterElement)
					{
						// Here the crush command itself, not the move-to, gets MaxTime 0.5 and is
						// aborted for the current character.
						if(cmdCrus2!=null)cmdCrus2.variables.SetFloat("MaxTime", 0.5f);
						if(cmdCrus2!=null)cmdCrus2.Abort();
					}
				break;
				
				
				
				
				
				case	"DRAG":
					// Dragging queues no commands. The view switches to its dragging state with
					// the target as the item and KEY mode, and the cast requires the current view
					// to be AdventureView_Default.
					AdventureView_Default scnview = ((AdventureView_Default)Adventure.current.view);
					AdventureView_Default_State_DraggingItems state = scnview.ChangeState<AdventureView_Default_State_DraggingItems>();
					state.currentDraggingItem = targetElement;
					state.currentDraggingMode = AdventureView_Default_State_DraggingItems.MODE.KEY ;
				break;
				
				
				
				
				
				case	"ABSOLVE":
					// ABSOLVE, SLEEP and ROPE all map onto the open command with the 0.05
					// threshold; only the copied ActionID differs.
					AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.05f);
					AdventureCommand_OpenLogic cmdAbsoolve = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_OpenLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdAbsoolve, action);	
					// qui viene aggiunto il comando vero e proprio
				break;
				
				case	"SLEEP":
					AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.05f);
					AdventureCommand_OpenLogic cmdSleep = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_OpenLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdSleep, action);	
					// qui viene aggiunto il comando vero e proprio
				break;
				
				case	"ROPE":
					AdventureCommandManagerView.AddMoveToCommandCheckingDistance(commandManagerView.commandManagerLogic, action, 0.05f);
					AdventureCommand_OpenLogic cmdRope = commandManagerView.commandManagerLogic.AddCommand<AdventureCommand_OpenLogic>();
					AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdRope, action);	
					// qui viene aggiunto il comando vero e proprio
				break;
				
				
				
				
				
				case	"DANCE":
					
					// il comando lo fa solo il character!!!
					if(targetElement is AdventureCharacterLogic)
					{
						AdventureCharacterLogic chara = (AdventureCharacterLogic)targetElement;
						if(chara.commandManager!=null)
						{
							// Unlike the other cases, the command goes to the target character's
							// own manager, and everything already queued there is stopped first.
							chara.commandManager.StopAllCommands();
							AdventureCommand_DanceLogic cmdDance = chara.commandManager.AddCommand<AdventureCommand_DanceLogic>();
							AdventureCommandManagerView.SetUpCommandWithCommonParams(cmdDance, action);
						}
					}
				break;
				
				
				
			}
			
			
			
			
		}
		
		
		
	}
}
