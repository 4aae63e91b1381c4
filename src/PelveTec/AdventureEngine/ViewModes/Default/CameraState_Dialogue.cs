/*
 * Camera state with no behaviour of its own beyond the base CameraState.
 */
using UnityEngine;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class CameraState_Dialogue : CameraState
	{
		public CameraState_Dialogue(CameraManager parentManager) : base(parentManager) {}
		
		
	}
}
