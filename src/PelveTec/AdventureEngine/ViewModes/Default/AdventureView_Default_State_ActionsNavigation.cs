/*
 * State of the default view while an element's action ring is open. Only the actions layer is
 * active for accessibility, so tab and ok move among and fire the ring's buttons. The state goes
 * back to the one it came from as soon as the ring is gone (an action was fired or the ring
 * closed), or closes the ring itself on Escape, three fingers in accessibility mode, or a click
 * that is not on the interface.
 */
using UnityEngine;
using PelveTec.Accessibiliy;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureView_Default_State_ActionsNavigation : AdventureView_Default_State
	{
		public override void Initialize()
		{
			base.Initialize();

			AccessibilityManager.Active = true;
			AccessibilityManager.Self.ResetActiveLayers();
			AccessibilityManager.Self.AddActiveLayer(AdventureViewNames.ACCESSIBILITYLAYER_ACTIONS);
		}

		public override void Update()
		{
			base.Update();

			ManageAccessibilityTouches();

			if (Adventure.current.ui.GetGUIActions() == null)
			{
				CommonBackToPrevious();
				return;
			}

			if (Input.GetKeyUp(KeyCode.Escape) || (AdventureConfig.AccessibilityToggle && Input.touches.Length >= 3))
			{
				CloseActions();
			}
		}

		public override void ManageInput()
		{
			if (time > 0.15f && Click() && !EvilGui.isOver)
			{
				CloseActions();
			}
		}

		protected void CloseActions()
		{
			Adventure.current.ui.DestroyGUIActions();
			CommonBackToPrevious();
		}
	}
}
