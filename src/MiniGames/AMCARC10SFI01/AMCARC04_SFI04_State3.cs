/*
 * Fourth step of the AMCARC04_SFI04 puzzle, choosing among the BottoneO03 to BottoneO09 elements
 * that State2 created; this state makes no elements of its own. BottoneO08 is the right one: it
 * fades out, all seven button elements are removed, State4 follows, and the decor swaps when the
 * 0.5 timer ends. BottoneO07 and BottoneO09 are ignored. Any other click removes the button
 * elements and calls the parent's Reset.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

namespace MiniGames.AMCARC10SFI01
{
    public class AMCARC04_SFI04_State3 : AMCARC04_SFI04_BaseState
    {	
		
	    public AMCARC04_SFI04_State3(AMCARC04_SFI04 parent_) : base(parent_)
        {
	    }

        override public void Initialize() 
        {
			Debug.Log("AMCARC04_SFI04_State3");
            base.Initialize();
		}
			
		override public void Update() {
			base.Update();
        }
		
		public override void OnBottoneClick(ActionLogic action)
        { 
            // Relies on the bottone fields set in State2; reading logic on an unset one throws.
            if(action.parent.parentElement == _parent.AMCARC04_SFI04_bottone8.logic)
            {
				_parent.PlayRockSound();
	            
				_parent.ShowButton(GameObject.Find("BottoneO08"), false);
				
			
				
				//avvia timer animazioni buttone e floreali
				new AutomationTimer(0.5f).SetOnEnd(delegate 
					{
						ActivateButtons();
				});
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottone3);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottone4);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottone5);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottone6);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottone7);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottone8);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottone9);	
				
				_stateManager.Change(new AMCARC04_SFI04_State4(_parent));
				
				
            }
			else	
			if(action.parent.parentElement == _parent.AMCARC04_SFI04_bottone7.logic ||
				action.parent.parentElement == _parent.AMCARC04_SFI04_bottone9.logic)
			{
				//non fare nulla se si clicca su un bottone sbagliato
			}
			else
			{
				// Reached by BottoneO03 to BottoneO06 and by any other element still routed to
				// this handler.
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottone3);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottone4);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottone5);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottone6);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottone7);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottone8);
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottone9);	
				_parent.Reset();	
			}
        }   
		
		/// <summary>
		/// Replaces DecoroAl01 with the two DecoroAlSx pieces while LevaDecoro stays hidden. It
		/// runs from the timer, after State4 is already current.
		/// </summary>
		public void ActivateButtons()
		{
			_parent.PlayRockSound();
			_parent.ShowButton(GameObject.Find("DecoroAl01"), false);
			_parent.ShowButton(GameObject.Find("DecoroAlSx01"), true);
			_parent.ShowButton(GameObject.Find("DecoroAlSx02"), true);
			_parent.ShowButton(GameObject.Find("LevaDecoro"), false);
		}
		
		override public void OnNextSolutionStep()
        {
			// Automated solving clicks BottoneO08.
			MiniGamesUtils.AutomationClickOnViewElementAction(_parent.AMCARC04_SFI04_bottone8, 0);
		}
    }
}
