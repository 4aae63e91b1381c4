/*
 * Runs the view while a mini-game is the scene, with only the mini-game accessibility layer
 * active. Update handles pausing, interactive-novel steps, re-enabling the UI and click analytics.
 * ManageInput focuses the hovered element and forwards a click to it. Drop passes the dropped item
 * IDs to the current character's inventory.
 */
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using UnityEngine.EventSystems;
using PelveTec.Accessibiliy;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureView_Default_State_MiniGame : AdventureView_Default_State
	{
        protected AdventureElementLogic _overElementLogic;

		#region implemented abstract members of IState
		
		public override void Initialize ()
		{
			base.Initialize ();
            // Records this type in the base class's _lastMainStateType field.
            _lastMainStateType = this.GetType();

            AccessibilityManager.Active = true;
            AccessibilityManager.Self.ResetActiveLayers();
            AccessibilityManager.Self.AddActiveLayer(AdventureViewNames.ACCESSIBILITYLAYER_MINIGAME);
        }
		
		public override void Update ()
		{
			base.Update ();

            ManageAccessibilityTouches();

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // A scene can opt out of pausing by setting DontPauseInThisScene to "true"; any
                // other value, including the "false" default, lets Escape pause.
                if (AdventureLogicUtils.Self.currentSceneElement.variables.GetString("DontPauseInThisScene", "false") != "true")
                {
                    AdventureMainState_Game.Pause();
                }
            }

            if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
            {
                AdventureMainState_Game.MakeOneStepOfInteractiveNovel();
            }

            // Turns the UI back on once the state has run for half a second, if it is disabled.
            if (time > 0.5f && Adventure.current.ui != null && !Adventure.current.ui.enabled)
            {
                Adventure.current.ui.enabled = true;
            }



            if(Input.GetMouseButtonUp(0))
            {
                AdventureAnalytics.Self.SceneMouseClick();
            }
        }
		
		public override void Destroy ()
		{
			base.Destroy ();
		}
		
		#endregion 
		
		#region implemented abstract members of AdventureView_Default_State
		
		public override void ManageInput ()
		{
            _overElementLogic = null;
            AdventureElementViewBehaviour overElementViewBehaviour = null;

            GameObject over = Adventure.current.ui.inputManager.GetOver();
            if(over != null)
            {
                overElementViewBehaviour = over.GetComponent<AdventureElementViewBehaviour>();
                if (overElementViewBehaviour != null)
                {
                    _overElementLogic = overElementViewBehaviour.logic;
                    AccessibilityManager.Self.SetFocus(overElementViewBehaviour.selectableScript);
                }
            }

            // A click is only passed on when an element is under the pointer; clicks on empty
            // space do nothing here.
            if (Click() && overElementViewBehaviour != null)
            {
                overElementViewBehaviour.Click();
                return;
			}
        }
		
		#endregion

		/// <summary>
		/// Receives the dragged item's ID and the target's ID, in the order DropDo in the dragging
		/// state passes them.
		/// </summary>
		public override void Drop (string elementAID, string elementBID)
		{
			AdventureLogicUtils.Self.currentCharacterElement.inventory.DispatchDrop(elementAID, elementBID);
			Debug.Log("STATE DROP"+elementAID+"  "+elementBID);
		}
	}
}
