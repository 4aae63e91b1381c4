/*
 * Reports the left, right and middle mouse buttons through Unity's Input. OnPressing is true while
 * any of them is held, and OnDown and OnUp are true only on the frame a button goes down or up.
 */
using UnityEngine;

namespace PelveTec.Accessibiliy
{
	public class AccessibilityMouse
	{
		public AccessibilityMouse ()
		{			
		}

		public bool OnPressing()
		{
			if( Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2) )
			{
				return true;
			}
			return false;
		}
		
		public bool OnDown()
		{
			return (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2));
		}
		
		public bool OnUp()
		{
			return (
				Input.GetMouseButtonUp(0) ||
				Input.GetMouseButtonUp(1) ||
				Input.GetMouseButtonUp(2)
				);
		}
	}
}
