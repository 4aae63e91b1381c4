/*
 * Provides the states that drive the puzzle. State0 forwards each frame to UpdateState_0 and runs
 * an auto-solution that places one piece per solution step. State1 and State2 fade the final
 * phrase in and out, and Solved reports success and leaves on a click or key. Each state keeps the
 * puzzle object it was built with and moves on by asking a state manager to change state.
 */
using UnityEngine;
using PelveTec.States;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;

namespace MiniGames.AMCARC02SFI02{
	public class AMCARC02_SFI02_BaseState : MiniGameState{
		protected AMCARC02_SFI02 _parent;
		public AMCARC02_SFI02_BaseState(AMCARC02_SFI02 parent_){	_parent =parent_;	}
}
		
	public class AMCARC02_SFI02_State0 : AMCARC02_SFI02_BaseState
	{
		protected AMCARC02_SFI02_AUTOSOLUTION _autoSolutionStates;	protected bool _autoSolutionFlag;
		/// <summary>
		/// Pieces are handled in order from 1; _autoSolutionPezzuolaID is the next one the
		/// auto-solution will place.
		/// </summary>
		protected IAdventureElementView _autoSolutionDraggingInventoryItem;		protected GameObject _autoSolutionLastPezzuolaGO;	protected Vector3 _autoSolutionDropTarget = new Vector3 (-0.4413827f, 2.56033f, 10.66036f);	protected int _autoSolutionPezzuolaID = 1;
		protected float slowUpdate;
		protected bool _alreadyExit;
		private Vector2 centerTarget = new Vector2(Screen.width/2, Screen.height/2);
		private float waitTime;


		protected enum AMCARC02_SFI02_AUTOSOLUTION{	
			OFF = 0, OPEN_INVENTORY = 1, CHOOSE_AND_DRAG_PEZZUOLA = 2, DROP_PEZZUOLA = 3, WAIT = 4
		}


		public AMCARC02_SFI02_State0 (AMCARC02_SFI02 parent_) : base(parent_){}
		public override void Initialize (){
			base.Initialize ();


		}
		
		public override void Update (){
			base.Update ();
			_parent.UpdateState_0 ();
			UpdateAutoSolution();
		}


		public override void OnNextSolutionStep ()
		{	base.OnNextSolutionStep ();
			// If any piece 1 to 7 is neither in the inventory nor on the board, the puzzle is
			// left, only once, instead of being solved.
			if(!AreAllPezzuoleInInventoryOrOnWindow()){
				if(!_alreadyExit){
					_parent.Exit();
				}	
				_alreadyExit = true;
				return;
			}
			// Each solution step moves the auto-solution one stage forward, except that WAIT is
			// not advanced by a call; from OFF it starts a new cycle at OPEN_INVENTORY.
			if(_autoSolutionStates != AMCARC02_SFI02_AUTOSOLUTION.WAIT) _autoSolutionStates ++;			if(_autoSolutionStates == AMCARC02_SFI02_AUTOSOLUTION.OFF){				_autoSolutionStates = AMCARC02_SFI02_AUTOSOLUTION.WAIT;			}		}
		private bool AreAllPezzuoleInInventoryOrOnWindow(){
			for(int i = 1; i < 8; i++){
				if(!IsPezzuolaInInventoryOrOnWindow("ITEM_Pezzuola"+i)){					UnityEngine.Debug.Log("ITEM_Pezzuola"+i+" NOT TAKEN");
					return false;
				}			}
			return true;
		}

		/// <summary>
		/// True only when the element's parent is the minigame element or the inventory.
		/// </summary>
		private bool IsPezzuolaInInventoryOrOnWindow(string id){
			AdventureElementLogic element = Adventure.current.logic.GetElementByID(id);
			if(element == null){				return false;
			}
			AdventureElementLogic parent = element.parent;
			if(parent == null){				return false;
			}
			if(parent.Def.ID == "MINIGAME_AMCARC02_SFI02"){
				return true;
			}
			if(parent.Def.ID == "EYMERICH_INVENTORY"){
				return true; 
			}
			return false;
		}

		/// <summary>
		/// One cycle places one piece: show the inventory, drag piece N from it or reuse its quad
		/// already on the board, put it on its own slot, then switch OFF and target piece N+1 until
		/// the next solution step.
		/// </summary>
		public void UpdateAutoSolution(){			UnityEngine.Debug.Log("-AUTOSOLUTION PEZZUOLA-->"+_autoSolutionPezzuolaID+" STATE:"+_autoSolutionStates);			if( _autoSolutionStates == AMCARC02_SFI02_AUTOSOLUTION.OFF ){
				return;
			}
			// AUTOSOLUTION MECHANISM	
			switch (_autoSolutionStates) {			case AMCARC02_SFI02_AUTOSOLUTION.OPEN_INVENTORY:				
				GUIInventory.current.Show();		
				
				// Waits over one second before dragging, or ten seconds for piece 2 when the
				// accessibility option is on.
				int timingorario = 1;
				if(AdventureConfig.AccessibilityToggle && _autoSolutionPezzuolaID == 2){
					timingorario = 10;
				}			
				if(waitTime > timingorario){
					waitTime = 0;				
					_autoSolutionStates = AMCARC02_SFI02_AUTOSOLUTION.CHOOSE_AND_DRAG_PEZZUOLA;
				}				
				waitTime += Time.deltaTime;				
				break;			case AMCARC02_SFI02_AUTOSOLUTION.CHOOSE_AND_DRAG_PEZZUOLA:
				if(_autoSolutionDraggingInventoryItem == null) {					IAdventureElementView item = Adventure.current.view.GetElementByID("ITEM_Pezzuola" + _autoSolutionPezzuolaID);					_autoSolutionDraggingInventoryItem = item;
					// Without a view item for piece N, the quad already on the board is used; past
					// piece 7 the auto-solution stops and the end fade begins.
					if(item != null) {
						// DropItem builds the quad and returns it for the drop stage.
						AutomationCommandsManager.instance.CommonDragItemFromInventory(item,"EXIT");											_autoSolutionLastPezzuolaGO = _parent.DropItem(_autoSolutionDraggingInventoryItem.logic.Def.ID);						_autoSolutionStates = AMCARC02_SFI02_AUTOSOLUTION.DROP_PEZZUOLA;
					}					else {						if(_autoSolutionPezzuolaID < 8) {							_autoSolutionLastPezzuolaGO = GameObject.Find("Pezzuola" + _autoSolutionPezzuolaID);							_autoSolutionStates = AMCARC02_SFI02_AUTOSOLUTION.DROP_PEZZUOLA;						}						else {							_autoSolutionStates = AMCARC02_SFI02_AUTOSOLUTION.OFF;							_parent.StateManager.Change(new AMCARC02_SFI02_State1(_parent));
						}					}				}				break;
			case AMCARC02_SFI02_AUTOSOLUTION.DROP_PEZZUOLA:				
				if(_autoSolutionLastPezzuolaGO != null){					_parent.PutPezzuolaGOOnRightSlot(_autoSolutionLastPezzuolaGO);				}
				_autoSolutionDraggingInventoryItem = null;				_autoSolutionStates = AMCARC02_SFI02_AUTOSOLUTION.OFF;
				_autoSolutionPezzuolaID ++;
				break;
			// WAIT pauses one second, then restarts at OPEN_INVENTORY.
			case AMCARC02_SFI02_AUTOSOLUTION.WAIT:
				if(waitTime > 1){
					waitTime = 0;
					_autoSolutionStates = AMCARC02_SFI02_AUTOSOLUTION.OPEN_INVENTORY;				
				}
				waitTime += Time.deltaTime;				
				break;			}
		}
	}
	
	public class AMCARC02_SFI02_State1 : AMCARC02_SFI02_BaseState
	{
		public AMCARC02_SFI02_State1 (AMCARC02_SFI02 parent_) : base(parent_){}
		public override void Initialize (){
			base.Initialize ();

			
		}
		
		public override void Update (){
			base.Update ();


			_parent.UpdateState_1 ();
		}
	}
	public class AMCARC02_SFI02_State2 : AMCARC02_SFI02_BaseState
	{
		public AMCARC02_SFI02_State2 (AMCARC02_SFI02 parent_) : base(parent_){}
		public override void Initialize (){
			base.Initialize ();

			// The closing line starts as the phrase begins fading out.
			_parent.Talk("794", "AMCARC02_SFI02_diag01");
		}
		
		public override void Update (){
			base.Update ();
			_parent.UpdateState_2 ();
		}
	}
	public class AMCARC02_SFI02_Solved : AMCARC02_SFI02_BaseState{

		public AMCARC02_SFI02_Solved(AMCARC02_SFI02 parent_) : base(parent_){}
		
		public override void Initialize (){
			base.Initialize ();


			_parent.SuccessWithoutExit();
		}
		
		public override void Update(){
			base.Update ();
			
			// Clicks and keys are ignored while the adventure view is paused; otherwise a click,
			// Space or Return leaves the solved puzzle.
			if((Adventure.current.view as PelveTec.AdventureEngine.ViewModes.Default.AdventureView_Default).StateManager.Current is PelveTec.AdventureEngine.ViewModes.Default.AdventureView_Default_State_Pause){
				
			} else {
				if(Input.GetMouseButtonDown(0) || Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Return)){
					
					_parent.Exit();
				}
			}
		}
}
}
