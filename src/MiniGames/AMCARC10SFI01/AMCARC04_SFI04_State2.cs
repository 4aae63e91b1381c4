/*
 * Third step of the AMCARC04_SFI04 puzzle, choosing among the six floral elements made in State1.
 * Floreale5_ is the right one: it fades out, the BottoneO03 to BottoneO09 buttons fade in when the
 * 0.5 timer ends, every floral element is removed, and State3 follows. Floreale4_ and Floreale6_
 * are ignored. Any other click removes the floral elements and calls the parent's Reset, which
 * starts again from State0.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

namespace MiniGames.AMCARC10SFI01
{
    public class AMCARC04_SFI04_State2 : AMCARC04_SFI04_BaseState
    {	
		
	    public AMCARC04_SFI04_State2(AMCARC04_SFI04 parent_) : base(parent_)
        {
	    }

        override public void Initialize() 
        {
			Debug.Log("AMCARC04_SFI04_State2");
            base.Initialize();

			// The button elements for State3 are created now, while the buttons are still faded
			// out, and they route to this state's handler too until State3 takes over.
			_parent.AMCARC04_SFI04_bottone3 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("BottoneO03", "PRESS", _parent.OnBottoneClick);
			_parent.AMCARC04_SFI04_bottone4 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("BottoneO04", "PRESS", _parent.OnBottoneClick);
			_parent.AMCARC04_SFI04_bottone5 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("BottoneO05", "PRESS", _parent.OnBottoneClick);
			_parent.AMCARC04_SFI04_bottone6 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("BottoneO06", "PRESS", _parent.OnBottoneClick);
			_parent.AMCARC04_SFI04_bottone7 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("BottoneO07", "PRESS", _parent.OnBottoneClick);
			_parent.AMCARC04_SFI04_bottone8 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("BottoneO08", "PRESS", _parent.OnBottoneClick);
			_parent.AMCARC04_SFI04_bottone9 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("BottoneO09", "PRESS", _parent.OnBottoneClick);
		}
			
		override public void Update() {
			base.Update();
        }
		
		public override void OnBottoneClick(ActionLogic action)
        { 
            // The fields read here were set by State1; reading logic on an unset one throws.
            if(action.parent.parentElement == _parent.AMCARC04_SFI04_rosone5.logic)
            {
				_parent.PlayRockSound();
								
				//avvia timer animazioni buttone e floreali
				new AutomationTimer(0.5f).SetOnEnd(delegate 
					{
						ActivateButtons();
				});
				
				_parent.ShowButton(GameObject.Find("Floreale5_"), false);
				
				// All six floral elements are removed so none of them can be clicked in State3.
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_rosone1);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_rosone2);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_rosone3);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_rosone4);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_rosone5);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_rosone6);
					
				_stateManager.Change(new AMCARC04_SFI04_State3(_parent));
            }
			else
			if(action.parent.parentElement == _parent.AMCARC04_SFI04_rosone4.logic || 
				action.parent.parentElement == _parent.AMCARC04_SFI04_rosone6.logic)
			{
				//non fare nulla se si clicca su un floreale sbagliato
			}
			else
			{
				// This branch also catches Floreale1_ to Floreale3_ and any BottoneO element
				// created in Initialize, since they all share the same handler.
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_rosone1);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_rosone2);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_rosone3);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_rosone4);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_rosone5);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_rosone6);
				
				_parent.Reset();	
			}
		}
		
		
		/// <summary>
		/// Runs from the timer, after the state has already changed to State3.
		/// </summary>
		public void ActivateButtons()
		{
			_parent.PlayRockSound();
			_parent.ShowButton(GameObject.Find("BottoneO03"), true);
			_parent.ShowButton(GameObject.Find("BottoneO04"), true);
			_parent.ShowButton(GameObject.Find("BottoneO05"), true);
			_parent.ShowButton(GameObject.Find("BottoneO06"), true);
			_parent.ShowButton(GameObject.Find("BottoneO07"), true);
			_parent.ShowButton(GameObject.Find("BottoneO08"), true);
			_parent.ShowButton(GameObject.Find("BottoneO09"), true);
		}
		
		override public void OnNextSolutionStep()
        {
			// Automated solving clicks Floreale5_, the one choice that advances this step.
			MiniGamesUtils.AutomationClickOnViewElementAction(_parent.AMCARC04_SFI04_rosone5, 0);
		}
    }
}
