/*
 * Keeps the view in a text-input mode that takes no scene input and returns to the main state on
 * Escape, a left-button release, Tab, left Control or left Shift.
 */
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureView_Default_State_InputText : AdventureView_Default_State
    {
		#region implemented abstract members of IState
		
		public override void Initialize ()
		{
			base.Initialize();
        }
		
		public override void Update ()
		{
			base.Update ();

            // Any one of these inputs ends the mode, and because ManageInput is empty nothing else
            // reacts in the meantime.
            if(Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonUp(0) || Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.LeftShift))
            {
                CommonBackToMainState();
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

		}
		
		#endregion
	}
}
