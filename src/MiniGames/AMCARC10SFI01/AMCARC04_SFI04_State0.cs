/*
 * First step of the AMCARC04_SFI04 puzzle. Pinnacolo1 becomes clickable, and clicking it plays a
 * line and a rock sound, swaps Pinnacolo1 for PinnacoloA and SferaPinna, removes the click element
 * and moves to State1. When the 0.55 timer ends, the six Floreale objects fade in for the next
 * step.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

namespace MiniGames.AMCARC10SFI01
{
	public class AMCARC04_SFI04_State0 : AMCARC04_SFI04_BaseState
    {	

	    public AMCARC04_SFI04_State0(AMCARC04_SFI04 parent_) : base(parent_)
        {
	    }

        override public void Initialize() 
        {
			Debug.Log("AMCARC04_SFI04_State0");
	        base.Initialize();
			_parent.AMCARC04_SFI04_pinnacolo = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Pinnacolo1", "PRESS", _parent.OnBottoneClick);	
			GameObject.Find("Pinnacolo1").collider.enabled = true;

		}
			
		override public void Update() {
			base.Update();
			// Draws a debug ray each frame from (0,0,-10) toward the mouse point 20 units from the
			// camera, using a Color with all channels zero.
			Drawing.DrawRay(new Vector3(0,0,-10),
			Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,20)),new Color());
	
        }
		public override void OnBottoneClick(ActionLogic action)
        { 
			Debug.Log("Click on" + action.ToString());
            if(action.parent.parentElement == _parent.AMCARC04_SFI04_pinnacolo.logic)
            {
				_parent.Talk("1884", "1884");
				_parent.PlayRockSound();
				_parent.ShowButton(GameObject.Find("Pinnacolo1"), false);
				_parent.ShowButton(GameObject.Find("PinnacoloA"), true);
				_parent.ShowButton(GameObject.Find("SferaPinna"), true);
				// The timer ends after the change to State1 below, so the florals appear while
				// State1 is already current.
				new AutomationTimer(0.55f).SetOnEnd(delegate 
					{
						ActivateButtons();
						
	                });
				
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_pinnacolo);
				
				_stateManager.Change(new AMCARC04_SFI04_State1(_parent));
            }
		}
		
		override public void OnNextSolutionStep()
        {
			MiniGamesUtils.AutomationClickOnViewElementAction(_parent.AMCARC04_SFI04_pinnacolo, 0);
			    
		}
		
		public void ActivateButtons()
		{
			_parent.PlayRockSound();
			_parent.ShowButton(GameObject.Find("Floreale1_"), true);
			_parent.ShowButton(GameObject.Find("Floreale2_"), true);
			_parent.ShowButton(GameObject.Find("Floreale3_"), true);
			_parent.ShowButton(GameObject.Find("Floreale4_"), true);
			_parent.ShowButton(GameObject.Find("Floreale5_"), true);
			_parent.ShowButton(GameObject.Find("Floreale6_"), true);
		}
    }
}
