/*
 * Base class for camera states. It keeps the owning CameraManager and lets a state pass a position
 * on to the scene's CameraAreaBinder. The binder is searched for lazily, at most ten times. A call
 * that searches returns without selecting, so when a binder exists, the first selection happens on
 * the following call. If ten calls find nothing, later calls do nothing.
 */
using UnityEngine;

using PelveTec.States;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class CameraState : State
	{
		protected CameraManager _parentManager;
		private CameraAreaBinder _cameraAreaBinder;
		private int numberofTryToFindCameraBinder = 0;
		
		public CameraState(CameraManager parentManager)
		{
			this._parentManager = parentManager;
		}
		
		public void UpdateCameraAreaBinderIfExists(Vector3 position)
		{
			if(_cameraAreaBinder == null)
			{
				if(numberofTryToFindCameraBinder < 10) {
					_cameraAreaBinder = UnityEngine.Object.FindObjectOfType(typeof(CameraAreaBinder)) as CameraAreaBinder;
					numberofTryToFindCameraBinder++;
				}
				return;
			}
			_cameraAreaBinder.SelectByPosition(position);
		}
	}
}
