/*
 * Runs the view while the inventory is open, with only the inventory accessibility layer active.
 * Initialize plays the spoken inventory guide once per user, and Update replays it on the 0
 * accessibility key. ManageInput closes the inventory on Escape, on three touches under
 * accessibility, or on a short click without accessibility.
 */
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.Accessibiliy;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureView_Default_State_InventoryNavigation : AdventureView_Default_State
	{
        protected AdventureElementLogic _overElementLogic;
		protected Vector3 _lastMousePosition = Vector3.zero;
		protected Vector3 _deltaMouse = Vector3.zero;

		#region implemented abstract members of IState
		
		public override void Initialize ()
		{
			base.Initialize ();

			AccessibilityManager.Self.ResetActiveLayers();
			AccessibilityManager.Self.AddActiveLayer(AdventureViewNames.ACCESSIBILITYLAYER_INVENTORY);
            
            // The user variable defaults to "false", and setting it to "true" right after means
            // the delayed guide only plays the first time this state opens for that user.
            if(AdventureLogicUtils.Self.currentUserElement.variables.GetString("AccessibilityHelpListened_inventory", "false") == "false")
            {


                // A 0.75-second tween used only as a timer before the guide plays.
                Easing.easeFloat(0f, 1f, 0.75f, EasingType.Linear)
                .setOnEasingComplete(()=>{
					
                    PlayHelp();
                });

                AdventureLogicUtils.Self.currentUserElement.variables.SetString("AccessibilityHelpListened_inventory", "true");
            }
            else
            {
                
            }
        }
		
		public override void Update ()
		{
			base.Update ();

            ManageAccessibilityTouches();
            AccessibilityManager.Self.SetFocusToFirstOfCurrentLayerIfCurrentFocusIsOutCurrentLayer();

            if(AdventureAccessibility.OnKeyUp_0())
            {
                PlayHelp();
            }
        }
		
		public override void Destroy ()
		{
			base.Destroy ();
		}

		protected override void PlayHelp ()
		{
			// Plays nothing without accessibility or while a mini-game is running.
			if(AdventureConfig.AccessibilityToggle && MiniGame.current == null)
			{
                SentenceReader.Self.PlaySentence("_guide_inventory_mobile");
			}
		}

		#endregion 

		#region implemented abstract members of AdventureView_Default_State
		
		public override void ManageInput ()
        {
            // Also leaves when the inventory GUI no longer exists, hiding it first only if it is
            // still present.
            if (Input.GetKeyUp(KeyCode.Escape) || Adventure.current.ui.GetGUIInventory() == null)
            {
                if (Adventure.current.ui.GetGUIInventory() != null)
                {
                    Adventure.current.ui.GetGUIInventory().Hide();
                }
                CommonBackToNavigation();
			}
            if (AdventureConfig.AccessibilityToggle)
            {
                if (Input.touches.Length >= 3)
                {
                    CommonBackToMainState();
                }
            }
            else if (time>1f && !AdventureConfig.AccessibilityToggle && Input.GetMouseButtonUp(0) && _deltaMouse.magnitude<10f)
			{
                CommonBackToMainState();
				_deltaMouse = Vector3.zero;
			}

			// The press frame also counts as held, so _deltaMouse restarts at zero with each new
			// press.
			if(Input.GetMouseButtonDown(0))
			{
				_lastMousePosition = Input.mousePosition;
			}
			if(Input.GetMouseButton(0))
			{
				_deltaMouse = Input.mousePosition - _lastMousePosition;
			}
        }
		
		#endregion
	}
}
