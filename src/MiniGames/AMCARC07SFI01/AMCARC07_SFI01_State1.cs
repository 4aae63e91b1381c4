/*
 * Turns the main camera toward this lesson's book and back, then returns the state machine to the
 * lesson's standard state. Initialize stores the starting rotation, and mode 1 of UpdateCamera
 * eases back to it. Mode 0 eases a separate unclamped rotation toward the book and applies only
 * its clamped yaw.
 */
using UnityEngine;
using PelveTec.States;


namespace MiniGames.AMCARC07SFI01
{
	/// <summary>
	/// Shows which book to use
	/// Also zooms and points (3 second) camera to the correct book we need
	/// </summary>
	public class AMCARC07_SFI01_State1: AMCARC07_SFI01_BaseState1
	{
		//For storing this only once
		//Same for for all
		protected Quaternion _cameraOriginalRotation; //Of Camera
		/// <summary>
		/// Holds the eased look-at rotation before clamping, so the easing keeps moving even while
		/// the yaw that is applied sits at a limit.
		/// </summary>
		protected Quaternion _cameraUnclampedRotation;

		//------------------
		//Constructors
		//------------------
		
		#region Constructors
		
		public AMCARC07_SFI01_State1(AMCARC07_SFI01 parent_, string bookName): base(parent_, bookName){}
		
		#endregion
		
		
		public override void Initialize()
		{
			base.Initialize();
			
			_cameraOriginalRotation = Camera.main.transform.rotation;
			_cameraUnclampedRotation = Camera.main.transform.rotation;
		}
		
		
		//This gets called about 3 secs
		//mode tells whether to zoom in or back to original position
		//0 = To Zoom In
		//1 = To Out
		protected override void UpdateCamera(int mode)
		{
			switch(mode)
			{
			case 0:
					Quaternion q2 = Quaternion.LookRotation(_bookGameObjectRef.transform.position - Camera.main.transform.position);
					_cameraUnclampedRotation = Quaternion.Slerp(_cameraUnclampedRotation, q2, 5 * Time.deltaTime);
					// Yaw is kept between 108 and 140 degrees, so an eased yaw of 160 shows as
					// 140.
					Camera.main.transform.rotation = Quaternion.Euler(Camera.main.transform.rotation.eulerAngles.x, Mathf.Clamp(_cameraUnclampedRotation.eulerAngles.y, 108f, 140f), Camera.main.transform.rotation.eulerAngles.z);
				break;
			case 1:
					Camera.main.transform.rotation = Quaternion.Slerp(Camera.main.transform.rotation, _cameraOriginalRotation, 5 * Time.deltaTime);
				break;
			}
		}
		protected override void BackToStandardState()
		{
			_stateManager.Change( new AMCARC07_SFI01_State0(_parent) );
		}
		
	}
}
