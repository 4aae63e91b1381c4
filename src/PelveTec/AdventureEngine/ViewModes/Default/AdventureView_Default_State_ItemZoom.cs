/*
 * Shows a zoomed item until the player dismisses it, then returns to the previous state. Escape
 * works at once, while a held left button, Return or Space only work after one second.
 */
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureView_Default_State_ItemZoom : AdventureView_Default_State
	{
		#region implemented abstract members of IState
		
		public override void Initialize ()
		{
			base.Initialize();
		}
		
		public override void Update ()
		{
			base.Update ();
			
            if(Input.GetKeyUp(KeyCode.Escape))
            {
                CommonBackToPrevious();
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
            // The inner if has no braces of its own and is only reached once time passes one
            // second, so input during the first second is ignored.
            if(time > 1f)
            if (Input.GetMouseButton(0) || Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Space))
            {
                CommonBackToPrevious();
            }
        }
		
		#endregion
	}
}
