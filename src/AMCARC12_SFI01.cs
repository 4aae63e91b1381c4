/*
 * Sets up a scene with two interactive objects and wires each verb to a handler. Each handler
 * forwards the action to the current AMCARC12_SFI01_BaseState, which holds the actual logic.
 * DispatchEasterEggSuccess lets a state report the hidden success by writing an event on the
 * current scene element.
 */
using System.Collections.Generic;

using PelveTec.AdventureEngine;
using static PelveTec.AdventureEngine.ActionLogic;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.Events;
using PelveTec.States;
using UnityEngine;

public class AMCARC12_SFI01 : InteractiveBackGround
{
	public IAdventureElementView AMCARC12_SFI01_ghianda;
	
	public IAdventureElementView AMCARC12_SFI01_pietra;
	
	public AMCARC12_SFI01 ()
	{
	}
	
	public override void Initialize()
	{
		base.Initialize();
		
		
		// The state is set before the elements exist, so any action that fires already finds a
		// state of the type the handler casts expect.
		_stateManager.Change(new MiniGames.AMCARC10SFI01.AMCARC12_SFI01_State0(this));
		
		// Each dictionary maps a verb to the handler it triggers on that object.
		AMCARC12_SFI01_ghianda = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Ghianda", 
		                                                                          "Ghianda",
		                                                                          new Dictionary<string, ActionEvent>(){
																					  										{"TAKE", OnGhianda_Take}, 
				  		                                                                                                {"OBSERVE", OnGhianda_Observe}
		                                                                          										});

		AMCARC12_SFI01_pietra = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Pietra1", 
		                                                                          "Pietra1",
		                                                                          new Dictionary<string, ActionEvent>(){
																					  										{"PUSH", OnPietra_Push}
		                                                                          										});

	}
	
	public void OnGhianda_Take(ActionLogic action)
	{
		((MiniGames.AMCARC10SFI01.AMCARC12_SFI01_BaseState)_stateManager.Current).OnGhianda_Take(action);
	}
	
	public void OnGhianda_Observe(ActionLogic action)
	{
		((MiniGames.AMCARC10SFI01.AMCARC12_SFI01_BaseState)_stateManager.Current).OnGhianda_Observe(action);
	}
	
	public void OnPietra_Push(ActionLogic action)
	{
		((MiniGames.AMCARC10SFI01.AMCARC12_SFI01_BaseState)_stateManager.Current).OnPietra_Push(action);
		
		// Only the push handler calls Reset on the action's parent, and it does so after the state
		// has handled the push.
		action.parent.Reset();
	}
	
	public void OnPietra_Observe(ActionLogic action)
	{
		((MiniGames.AMCARC10SFI01.AMCARC12_SFI01_BaseState)_stateManager.Current).OnPietra_Observe(action);
	}

	public void DispatchEasterEggSuccess()
	{
        // The event manager is fetched from the application services on each call rather than
        // being cached.
        IEventManager logicManager = ApplicationManager.current.Services.Get<IEventManager>() as IEventManager;
        logicManager.WriteEvent(AdventureLogicUtils.Self.currentSceneElement, "EASTEREGGSCOIATTOLO");
	}
	
}
