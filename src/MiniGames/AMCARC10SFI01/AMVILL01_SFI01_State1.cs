/*
 * Enables the OsservaCadavereDettaglio objects and wraps them as OBSERVE elements routed to
 * OnBottoneClick, recording which details have been observed. The minigame finishes when
 * OsservaCadavereDettaglio7 is clicked with every other required flag set. Hotspot 2 backs out
 * instead: it removes all nine views, fades PlaneCadavere back in and returns to a new
 * AMVILL01_SFI01_State0. Finishing takes two steps: a 2-second AutomationTimer calls DelayedEnd,
 * and only after that does Update call Success on a click, Space or Return. OnNextSolutionStep
 * replays the winning sequence from AMVILL01_SFI01_osservaCadavereDettaglioList.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using static PelveTec.AdventureEngine.ActionLogic;
using PelveTec.States;

namespace MiniGames.AMCARC10SFI01
{
	public class AMVILL01_SFI01_State1 : AMVILL01_SFI01_BaseState
	{
		private GameObject _incrostazione;
		private GameObject _incrostazioneProva;
		/// <summary>
		/// One flag per detail: 3 and 3b share _3, and 6 and 6b share _6. _2 is set only by the
		/// back-out click and is not part of the win check.
		/// </summary>
		private bool _cadavereOsservato_1 = false;
		private bool _cadavereOsservato_2 = false;
		private bool _cadavereOsservato_3 = false;
		private bool _cadavereOsservato_4 = false;
		private bool _cadavereOsservato_5 = false;
		private bool _cadavereOsservato_6 = false;
		private bool _cadavereOsservato_7 = false;
		/// <summary>
		/// Set by DelayedEnd; while it is false, Update ignores input.
		/// </summary>
		private bool _minigameEnded = false;
		/// <summary>
		/// Next index into AMVILL01_SFI01_osservaCadavereDettaglioList for OnNextSolutionStep.
		/// </summary>
		private int _counter = 0;
		
		public AMVILL01_SFI01_State1(AMVILL01_SFI01 parent_) : base(parent_)
		{
		}

		public override void Initialize()
		{
			base.Initialize();
			
			// GameObject.Find returns only active objects, so each of these names must be active
			// when this state starts.
			GameObject.Find ("OsservaCadavereDettaglio1").collider.enabled = true;
			GameObject.Find ("OsservaCadavereDettaglio2").collider.enabled = true;
			GameObject.Find ("OsservaCadavereDettaglio3").collider.enabled = true;
			GameObject.Find ("OsservaCadavereDettaglio3b").collider.enabled = true;
			GameObject.Find ("OsservaCadavereDettaglio4").collider.enabled = true;
			GameObject.Find ("OsservaCadavereDettaglio5").collider.enabled = true;
			GameObject.Find ("OsservaCadavereDettaglio6").collider.enabled = true;
			GameObject.Find ("OsservaCadavereDettaglio6b").collider.enabled = true;
			GameObject.Find ("OsservaCadavereDettaglio7").collider.enabled = true;
			
			
			_parent.AMVILL01_SFI01_osservaCadavereDettaglio1 =
				MiniGamesUtils.CreateNewActiveViewElementOnGameObject
					("OsservaCadavereDettaglio1", "OBSERVE", new ActionEvent(_parent.OnBottoneClick));						
			_parent.AMVILL01_SFI01_osservaCadavereDettaglio2 =
				MiniGamesUtils.CreateNewActiveViewElementOnGameObject
					("OsservaCadavereDettaglio2", "OBSERVE", new ActionEvent(_parent.OnBottoneClick));						
			_parent.AMVILL01_SFI01_osservaCadavereDettaglio3 =
				MiniGamesUtils.CreateNewActiveViewElementOnGameObject
					("OsservaCadavereDettaglio3", "OBSERVE", new ActionEvent(_parent.OnBottoneClick));
			_parent.AMVILL01_SFI01_osservaCadavereDettaglio3b =
				MiniGamesUtils.CreateNewActiveViewElementOnGameObject
					("OsservaCadavereDettaglio3b", "OBSERVE", new ActionEvent(_parent.OnBottoneClick));
			_parent.AMVILL01_SFI01_osservaCadavereDettaglio4 =
				MiniGamesUtils.CreateNewActiveViewElementOnGameObject
					("OsservaCadavereDettaglio4", "OBSERVE", new ActionEvent(_parent.OnBottoneClick));
			_parent.AMVILL01_SFI01_osservaCadavereDettaglio5 =
				MiniGamesUtils.CreateNewActiveViewElementOnGameObject
					("OsservaCadavereDettaglio5", "OBSERVE", new ActionEvent(_parent.OnBottoneClick));
			_parent.AMVILL01_SFI01_osservaCadavereDettaglio6 =
				MiniGamesUtils.CreateNewActiveViewElementOnGameObject
					("OsservaCadavereDettaglio6", "OBSERVE", new ActionEvent(_parent.OnBottoneClick));
			_parent.AMVILL01_SFI01_osservaCadavereDettaglio6b =
				MiniGamesUtils.CreateNewActiveViewElementOnGameObject
					("OsservaCadavereDettaglio6b", "OBSERVE", new ActionEvent(_parent.OnBottoneClick));
			_parent.AMVILL01_SFI01_osservaCadavereDettaglio7 =
				MiniGamesUtils.CreateNewActiveViewElementOnGameObject
					("OsservaCadavereDettaglio7", "OBSERVE", new ActionEvent(_parent.OnBottoneClick));
						
			
			
			
			
			
			// Winning order: 7 first, which sets _cadavereOsservato_7 and shows text 1421. Then 1,
			// 3, 4, 5 and 6, and then 7 again, which now passes the all-flags check. Hotspot 2 is
			// left out because it leaves the state, and 3b and 6b are left out because they repeat
			// 3 and 6.
			_parent.AMVILL01_SFI01_osservaCadavereDettaglioList = 
				new IAdventureElementView[] {_parent.AMVILL01_SFI01_osservaCadavereDettaglio7,					
											_parent.AMVILL01_SFI01_osservaCadavereDettaglio1,
											_parent.AMVILL01_SFI01_osservaCadavereDettaglio3,
											_parent.AMVILL01_SFI01_osservaCadavereDettaglio4,
											_parent.AMVILL01_SFI01_osservaCadavereDettaglio5,
											_parent.AMVILL01_SFI01_osservaCadavereDettaglio6,
											_parent.AMVILL01_SFI01_osservaCadavereDettaglio7
											};
		}
		public override void Update()
		{
			base.Update();
			
			// Input counts only after DelayedEnd. Space and Return act on key release, the mouse
			// button on press.
			if (_minigameEnded) {
				if(Input.GetMouseButtonDown(0) || 
					Input.GetKeyUp(KeyCode.Space) ||
					Input.GetKeyUp(KeyCode.Return))
				{
					_parent.Success();
				}
			}
			
		}

		/// <summary>
		/// Called from the AutomationTimer set in the success branch, 2 seconds after text 1422
		/// starts.
		/// </summary>
		public void DelayedEnd()
		{			
			_minigameEnded = true;			
		}

				
		public override void OnBottoneClick(ActionLogic action)
		{			
			//Managing the logic of the minigame
			if (action.parent.parentElement == _parent.AMVILL01_SFI01_osservaCadavereDettaglio1.logic)
			{
				//show observe text
				_parent.Talk("1305", "1305", null);
				_cadavereOsservato_1 = true;
			}
			else if (action.parent.parentElement == _parent.AMVILL01_SFI01_osservaCadavereDettaglio2.logic)
			{
				// Back-out path: disables all nine colliders and destroys their views, then fades
				// the plane back in and returns to State0, which faded it out.
				GameObject.Find ("OsservaCadavereDettaglio1").collider.enabled = false;
				GameObject.Find ("OsservaCadavereDettaglio2").collider.enabled = false;
				GameObject.Find ("OsservaCadavereDettaglio3").collider.enabled = false;
				GameObject.Find ("OsservaCadavereDettaglio3b").collider.enabled = false;
				GameObject.Find ("OsservaCadavereDettaglio4").collider.enabled = false;
				GameObject.Find ("OsservaCadavereDettaglio5").collider.enabled = false;
				GameObject.Find ("OsservaCadavereDettaglio6").collider.enabled = false;
				GameObject.Find ("OsservaCadavereDettaglio6b").collider.enabled = false;
				GameObject.Find ("OsservaCadavereDettaglio7").collider.enabled = false;

				
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMVILL01_SFI01_osservaCadavereDettaglio1, false);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMVILL01_SFI01_osservaCadavereDettaglio2, false);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMVILL01_SFI01_osservaCadavereDettaglio3, false);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMVILL01_SFI01_osservaCadavereDettaglio3b, false);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMVILL01_SFI01_osservaCadavereDettaglio4, false);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMVILL01_SFI01_osservaCadavereDettaglio5, false);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMVILL01_SFI01_osservaCadavereDettaglio6, false);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMVILL01_SFI01_osservaCadavereDettaglio6b, false);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMVILL01_SFI01_osservaCadavereDettaglio7, false);
				
				
				
				GameObject sceneFadeObject = UnityEngine.GameObject.Find("PlaneCadavere");
				sceneFadeObject.GetComponent<FadeObject>().FadeIn(2.5f);

				// The new State0 recreates the overview hotspots. Because the parent's
				// AMVILL01_SFI01_infocadavere_1 is still true, hotspot 1 is usable at once.
				_stateManager.Change(new AMVILL01_SFI01_State0(_parent));

				_cadavereOsservato_2 = true;
			}
			else if (action.parent.parentElement == _parent.AMVILL01_SFI01_osservaCadavereDettaglio3.logic ||
						action.parent.parentElement == _parent.AMVILL01_SFI01_osservaCadavereDettaglio3b.logic)
			{
				//show observe text
				_parent.Talk("1039", "1039", null);
				
				_cadavereOsservato_3 = true;
			}
			else if (action.parent.parentElement == _parent.AMVILL01_SFI01_osservaCadavereDettaglio4.logic)
			{
				//show observe text
				_parent.Talk("1040", "1040", null);
				
				_cadavereOsservato_4 = true;
			}
			else if (action.parent.parentElement == _parent.AMVILL01_SFI01_osservaCadavereDettaglio5.logic)
			{
				
				//show observe text
				_parent.Talk("1306", "1306", null);
				
				_cadavereOsservato_5 = true;
			}
			else if (action.parent.parentElement == _parent.AMVILL01_SFI01_osservaCadavereDettaglio6.logic ||
						action.parent.parentElement == _parent.AMVILL01_SFI01_osservaCadavereDettaglio6b.logic)
			{				
				//show observe text
				_parent.Talk("1307", "1307", null);
				
				_cadavereOsservato_6 = true;
			}
			else if (action.parent.parentElement == _parent.AMVILL01_SFI01_osservaCadavereDettaglio7.logic)
			{				
				// The check needs _cadavereOsservato_7, which only the else branch below sets, so
				// 7 must be clicked once before it can finish. Example: clicking 1, 3, 4, 5, 6 and
				// then 7 gives text 1421, and a second click on 7 runs this block.
				if (_cadavereOsservato_1 == true && 
					_cadavereOsservato_3 == true && 
					_cadavereOsservato_4 == true &&
					_cadavereOsservato_5 == true &&
					_cadavereOsservato_6 == true &&
					_cadavereOsservato_7 == true
					)
				{		
					// Shows and animates OrecchioGrande alongside text 1422.
					GameObject orecchioGrande = GameObject.Find("OrecchioGrande");
					
					orecchioGrande.animation.Play();
					orecchioGrande.renderer.enabled = true;
					
					_parent.Talk("1422", "1422", null);
					

					// After 2 seconds the timer calls DelayedEnd, which arms Update's input check.
					AutomationTimer timer = new AutomationTimer(2);
					timer.SetOnEnd(new AutomationCommand.AutomationCommandEvent(() =>
					                                                            {
							DelayedEnd();
					}));						
				}
				else 
				{
					//show observe text
					_parent.Talk("1421", "1421", null);
					// Marks 7 as seen even while other details are missing. After that, a click on
					// 7 depends only on 1, 3, 4, 5 and 6.
					_cadavereOsservato_7 = true;
				}
			}
		}		
		
		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();
			
			
			// Once the counter reaches the list length of seven, further calls do only the base
			// step.
			if ( _counter >= _parent.AMVILL01_SFI01_osservaCadavereDettaglioList.Length)
				return;
			
			MiniGamesUtils.AutomationClickOnViewElementAction(_parent.AMVILL01_SFI01_osservaCadavereDettaglioList[_counter], 0);
			_counter++;
		}		
	}
}
