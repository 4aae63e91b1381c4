/*
 * Pauses the adventure. Initialize leaves only the pause accessibility layer active, hides the
 * selection marker and the action icons, and pauses every command manager's commands.
 */
using UnityEngine;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.Accessibiliy;

namespace PelveTec.AdventureEngine.ViewModes.Default {
	public class AdventureView_Default_State_Disable : AdventureView_Default_State {
		public override void Initialize () {
			base.Initialize ();
			AccessibilityManager.Active=true;
			AccessibilityManager.Self.ResetActiveLayers();
			AccessibilityManager.Self.AddActiveLayer(AdventureViewNames.ACCESSIBILITYLAYER_PAUSE);
			
			Adventure.current.ui.GetGUISelectedElement().Hide();

			GUIMousePointer.Self.SetActionIcon (null);
			GUIMousePointer.Self.SetMultipleActionIcon (false);

			foreach(AdventureElementLogic logic in Adventure.current.logic.elementsByID.Values) {
				if(logic is AdventureCommandManagerLogic)
					((AdventureCommandManagerLogic)logic).PauseAllCommands();
			}
		}
		
		
		public override void Update () {
			base.Update();

		
		}
		
		public override void Destroy () {
			// Commands resume before the base teardown, which is the reverse of the order used in
			// Initialize.
			foreach(AdventureElementLogic logic in Adventure.current.logic.elementsByID.Values) {
				if(logic is AdventureCommandManagerLogic)
					((AdventureCommandManagerLogic)logic).ResumeAllCommands();
			}
			base.Destroy();
		}

		
		
		public override void ManageInput()
		{
			
		}

	}
}
