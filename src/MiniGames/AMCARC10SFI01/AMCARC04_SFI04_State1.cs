/*
 * Second step of the AMCARC04_SFI04 puzzle. It creates click elements on Colonnin01 and the six
 * Floreale objects but handles only the column here. Clicking the column plays the screw sound,
 * swaps ColonninaO for Colonnin01, removes the column element and moves to State2, which judges
 * the floral elements that stay registered.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

namespace MiniGames.AMCARC10SFI01
{
    public class AMCARC04_SFI04_State1 : AMCARC04_SFI04_BaseState
    {	
		
	    public AMCARC04_SFI04_State1(AMCARC04_SFI04 parent_) : base(parent_)
        {
	    }

        override public void Initialize() 
        {
			Debug.Log("AMCARC04_SFI04_State1");
            base.Initialize();
            
			 
			// The floral elements are created now even though clicks on them do nothing in this
			// state; State2 compares against these fields and needs them set.
			_parent.AMCARC04_SFI04_colonnina1 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Colonnin01", "PRESS", _parent.OnBottoneClick);
			_parent.AMCARC04_SFI04_rosone1 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Floreale1_", "PRESS", _parent.OnBottoneClick);
			_parent.AMCARC04_SFI04_rosone2 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Floreale2_", "PRESS", _parent.OnBottoneClick);
			_parent.AMCARC04_SFI04_rosone3 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Floreale3_", "PRESS", _parent.OnBottoneClick);
			_parent.AMCARC04_SFI04_rosone4 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Floreale4_", "PRESS", _parent.OnBottoneClick);
			_parent.AMCARC04_SFI04_rosone5 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Floreale5_", "PRESS", _parent.OnBottoneClick);
			_parent.AMCARC04_SFI04_rosone6 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Floreale6_", "PRESS", _parent.OnBottoneClick);

		}
			
		override public void Update() {
			base.Update();
        }
		
		public override void OnBottoneClick(ActionLogic action)
        { 
            // Any other click, including one on a floral element, falls through and does nothing.
            if(action.parent.parentElement == _parent.AMCARC04_SFI04_colonnina1.logic)
            {
				_parent.PlaySound("Screw", "AMCARC04_SFI02");
				_parent.ShowButton(GameObject.Find("ColonninaO"), false);
				_parent.ShowButton(GameObject.Find("Colonnin01"), true);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_colonnina1);
				
				_stateManager.Change(new AMCARC04_SFI04_State2(_parent));
            }
		}
		
		override public void OnNextSolutionStep()
        {
			// Automated solving clicks the column, the only choice that advances this state.
			MiniGamesUtils.AutomationClickOnViewElementAction(_parent.AMCARC04_SFI04_colonnina1, 0);
		}

        
    }
}
