/*
 * Freezes the game while paused. Initialize activates only the pause accessibility layer, hides
 * the selected-element GUI, clears the pointer icons and pauses every command manager among the
 * logic elements. Destroy shows the GUI again and resumes those managers. Update returns to the
 * main state once the paused flag is cleared.
 */
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.Accessibiliy;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureView_Default_State_Pause : AdventureView_Default_State
	{
		#region implemented abstract members of IState

		public override void ManageInput ()
		{

		}

		public override void Initialize ()
		{
			base.Initialize ();

            AccessibilityManager.Active = true;
            AccessibilityManager.Self.ResetActiveLayers();
            AccessibilityManager.Self.AddActiveLayer(AdventureViewNames.ACCESSIBILITYLAYER_PAUSE);

            Adventure.current.ui.GetGUISelectedElement().Hide();
			GUIMousePointer.Self.SetActionIcon(null);
			GUIMousePointer.Self.SetMultipleActionIcon(false);

            // Only elements that are AdventureCommandManagerLogic are paused, and Destroy resumes
            // that same set before calling base.Destroy.
            foreach (var item in ((AdventureLogic)Adventure.current.logic).elementsByID.Values)
            {
                if(item is AdventureCommandManagerLogic)
                {
                    ((AdventureCommandManagerLogic)item).PauseAllCommands();
                }
            }
		}

		public override void Update ()
		{
			base.Update ();

            ManageAccessibilityTouches();

            if (!AdventureMainState_Game.paused)
            {
                CommonBackToMainState();
            }
		}

		public override void Destroy ()
		{
			Adventure.current.ui.GetGUISelectedElement().Show();

			foreach (var item in ((AdventureLogic)Adventure.current.logic).elementsByID.Values)
            {
                if(item is AdventureCommandManagerLogic)
                {
                    ((AdventureCommandManagerLogic)item).ResumeAllCommands();
                }
            }

			base.Destroy ();
		}

		#endregion
	}
}
