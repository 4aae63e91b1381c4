/*
 * Default camera state, entered when the manager initializes. Each update it finds the controlled
 * character's GameObject and gives its position first to CameraManager.UpdateTarget, then to any
 * CameraAreaBinder. Any missing link (adventure, view, character logic, character view or
 * GameObject) ends that frame's update without moving the camera.
 */
using UnityEngine;

using PelveTec.States;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class CameraState_FollowCharacter : CameraState
	{
		private float _cameraForwardWorldProj;

		public CameraState_FollowCharacter(CameraManager parentManager) : base(parentManager) {}
		
		override public void Initialize()
		{
			base.Initialize();
		}
		
		override public void Update()
		{
			base.Update();
			
			if(Adventure.current == null) { return; }
			if(Adventure.current.view == null) { return; }
			
			AdventureCharacterLogic currentCharacterLogic = AdventureLogicUtils.Self.currentCharacterElement;
			if(currentCharacterLogic == null) { return; }
			
			AdventureCharacterView currentCharacterView = Adventure.current.view.GetElementByID(currentCharacterLogic.Def.ID) as AdventureCharacterView;
			if(currentCharacterView == null) { return; }
			
			GameObject characterGameObject	  = currentCharacterView.gameObject;
			if(characterGameObject == null) { return; }
			
			// Unlike the binder's own Update, which casts from one unit higher, this passes the
			// character's position unchanged.
			Vector3 position = characterGameObject.transform.position;
			
			// The manager is updated first, so its targetPosition is current when the binder aims
			// the area camera.
			_parentManager.UpdateTarget(characterGameObject, position);
			
			UpdateCameraAreaBinderIfExists(position);
		}
	}
}
