/*
 * Turns OsservaCadavere1 to 4 into OBSERVE elements whose clicks reach OnBottoneClick through the
 * parent minigame, and tracks which of hotspots 2, 3 and 4 have been observed. Once all three are
 * observed, the parent's AMVILL01_SFI01_infocadavere_1 flag is set and hotspot 1 becomes usable.
 * Clicking hotspot 1 removes the four hotspots, shows ScenaCadavereDettaglio, fades PlaneCadavere
 * out and switches to AMVILL01_SFI01_State1. OnNextSolutionStep replays the solution in the order
 * of AMVILL01_SFI01_osservaCadavereList.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using static PelveTec.AdventureEngine.ActionLogic;
using PelveTec.States;

namespace MiniGames.AMCARC10SFI01
{
	public class AMVILL01_SFI01_State0 : AMVILL01_SFI01_BaseState
	{
		/// <summary>
		/// These flags belong to this instance. A new State0 created on return from State1 starts
		/// with them all false, while the parent's AMVILL01_SFI01_infocadavere_1 keeps its value.
		/// </summary>
		private bool _cadavereOsservato_2 = false;
		private bool _cadavereOsservato_3 = false;
		private bool _cadavereOsservato_4 = false;
		/// <summary>
		/// Index of the next entry in AMVILL01_SFI01_osservaCadavereList that OnNextSolutionStep
		/// will click.
		/// </summary>
		private int _counter = 0;

		public AMVILL01_SFI01_State0(AMVILL01_SFI01 parent_) : base(parent_)
		{
		}

		public override void Initialize()
		{
			base.Initialize();


			// If the parent flag is already true, as after coming back from State1, hotspot 1's
			// collider is enabled at once without observing 2 to 4 again.
			if (_parent.AMVILL01_SFI01_infocadavere_1 == true) {
				GameObject.Find ("OsservaCadavere1").collider.enabled = true;
			}
			
			GameObject.Find ("OsservaCadavere2").collider.enabled = true;
			GameObject.Find ("OsservaCadavere3").collider.enabled = true;
			GameObject.Find ("OsservaCadavere4").collider.enabled = true;
			
			
			//create active view elements
			if (_parent.AMVILL01_SFI01_infocadavere_1 == true) {
				GameObject.Find ("OsservaCadavere1").collider.enabled = true;
				
			}
			
			// A view is created on hotspot 1 as well, so OnBottoneClick has a logic element to
			// compare against. Until the flag is true, clicks on hotspot 1 match no branch.
			_parent.AMVILL01_SFI01_osservaCadavere1 =
				MiniGamesUtils.CreateNewActiveViewElementOnGameObject
					("OsservaCadavere1", "OBSERVE", new ActionEvent(_parent.OnBottoneClick));						
			_parent.AMVILL01_SFI01_osservaCadavere2 =
				MiniGamesUtils.CreateNewActiveViewElementOnGameObject
					("OsservaCadavere2", "OBSERVE", new ActionEvent(_parent.OnBottoneClick));						
			_parent.AMVILL01_SFI01_osservaCadavere3 =
				MiniGamesUtils.CreateNewActiveViewElementOnGameObject
					("OsservaCadavere3", "OBSERVE", new ActionEvent(_parent.OnBottoneClick));
			_parent.AMVILL01_SFI01_osservaCadavere4 =
				MiniGamesUtils.CreateNewActiveViewElementOnGameObject
					("OsservaCadavere4", "OBSERVE", new ActionEvent(_parent.OnBottoneClick));
			
			// Solution order: hotspots 2, 3 and 4 first to set the flag, then hotspot 1 to move
			// on.
			_parent.AMVILL01_SFI01_osservaCadavereList = 
				new IAdventureElementView[] {
												_parent.AMVILL01_SFI01_osservaCadavere2,
												_parent.AMVILL01_SFI01_osservaCadavere3,
												_parent.AMVILL01_SFI01_osservaCadavere4,
												_parent.AMVILL01_SFI01_osservaCadavere1
											};
		}
		public override void Update()
		{
			base.Update();
		}

		public void ActivateInfo()
		{
			// Called after each click on 2, 3 or 4, this rebuilds the hotspot-1 view only once all
			// three flags are true.
			if (_cadavereOsservato_2 == true && 
				_cadavereOsservato_3 == true && 
				_cadavereOsservato_4 == true )
			{
				GameObject.Find("OsservaCadavere1").collider.enabled = true;
				GameObject.Find ("OsservaCadavere1").collider.enabled = true;
				_parent.AMVILL01_SFI01_osservaCadavere1 =
					MiniGamesUtils.CreateNewActiveViewElementOnGameObject
						("OsservaCadavere1", "OBSERVE", new ActionEvent(_parent.OnBottoneClick));

			}
		
		}
		
		
		public override void OnBottoneClick(ActionLogic action)
		{			
			// Hotspot 1 only acts once AMVILL01_SFI01_infocadavere_1 is true.
			if (action.parent.parentElement == _parent.AMVILL01_SFI01_osservaCadavere1.logic &&
				_parent.AMVILL01_SFI01_infocadavere_1 == true)
			{
				//show observe text
				_parent.Talk("1035", "1035", null);
		
				//erase view from live
				Debug.Log("Passa a scena dettaglio");
				// Destroys all four views and disables their colliders, so the overview hotspots
				// take no clicks while the detail scene is shown.
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMVILL01_SFI01_osservaCadavere1, false);
				GameObject.Find ("OsservaCadavere1").collider.enabled = false;
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMVILL01_SFI01_osservaCadavere2, false);
				GameObject.Find ("OsservaCadavere2").collider.enabled = false;
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMVILL01_SFI01_osservaCadavere3, false);
				GameObject.Find ("OsservaCadavere3").collider.enabled = false;
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMVILL01_SFI01_osservaCadavere4, false);
				GameObject.Find ("OsservaCadavere4").collider.enabled = false;
				
				//show corpo con ferite
				GameObject sceneObjectDettaglio = UnityEngine.GameObject.Find("ScenaCadavereDettaglio");
				if (sceneObjectDettaglio == null)
				{
					Debug.Log("ScenaCadavereDettaglio non trovata");
				}
				else
				{
					sceneObjectDettaglio.SetActiveRecursively(true);
				}
				

				GameObject sceneFadeObject = UnityEngine.GameObject.Find("PlaneCadavere");
				if (sceneFadeObject == null)
				{
					Debug.Log("ScenaCadavereDettaglio non trovata");
				}
				else
				{
					sceneFadeObject.GetComponent<FadeObject>().FadeOut(2.5f);
				}
				// The detail scene is activated before this change, so it is already active when
				// State1.Initialize runs its GameObject.Find lookups.
				_stateManager.Change(new AMVILL01_SFI01_State1(_parent));
			}
			else if (action.parent.parentElement == _parent.AMVILL01_SFI01_osservaCadavere2.logic)
			{
				//show observe text
				_parent.Talk("1036", "1036", null);
				_cadavereOsservato_2 = true;
				ActivateInfo();
			}
			else if (action.parent.parentElement == _parent.AMVILL01_SFI01_osservaCadavere3.logic)
			{
				//show observe text
				_parent.Talk("1037", "1037", null);
				
				_cadavereOsservato_3 = true;
				ActivateInfo();
				
			}
			else if (action.parent.parentElement == _parent.AMVILL01_SFI01_osservaCadavere4.logic)
			{
				//show observe text
				_parent.Talk("1304", "1304", null);
				
				_cadavereOsservato_4 = true;
				ActivateInfo();
			}

			// This check runs after the branches, so the click that observes the last of 2, 3 and
			// 4 sets the flag. ActivateInfo has already rebuilt hotspot 1 by then.
			if (_cadavereOsservato_2 == true && 
				_cadavereOsservato_3 == true && 
				_cadavereOsservato_4 == true )
			{
				_parent.AMVILL01_SFI01_infocadavere_1 = true;
			}
			
		}		
		
		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();
			Debug.Log(_counter + "  / " + _parent.AMVILL01_SFI01_osservaCadavereList.Length);
			Debug.Log ("AEV:" + _parent.AMVILL01_SFI01_osservaCadavereList[_counter]);
			// Each call clicks the next listed view with action index 0 and advances the counter
			// through the four entries.
			MiniGamesUtils.AutomationClickOnViewElementAction(_parent.AMVILL01_SFI01_osservaCadavereList[_counter], 0);
			_counter++;
		}		
	}
}
