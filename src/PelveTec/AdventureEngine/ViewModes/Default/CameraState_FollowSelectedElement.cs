/*
 * Keeps the camera on whichever element the view selection manager has selected. Each update looks
 * up that element's view and hands its game object and position to the owning camera manager.
 * Unless the accessibility toggle is on, any mouse movement since the last frame switches to the
 * character-follow camera state.
 */
using PelveTec.AdventureEngine.ViewModes.Default.View;
using PelveTec.States;
using UnityEngine;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	/// <summary>
	/// PelveTec.AdventureEngine.ViewModes.Default.CameraState_FollowSelectedElement
	/// </summary>
	public class CameraState_FollowSelectedElement : CameraState

	{
		float _cameraForwardWorldProj;
		/// <summary>
		/// Static, so every instance shares it. Initialize reseeds it so that movement from before
		/// this state was entered does not cause an instant switch.
		/// </summary>
		static Vector3 _lastMousePos;
		public CameraState_FollowSelectedElement( CameraManager parentManager ) : base(parentManager)
		{
		}

		public override void Initialize()
		{
			base.Initialize ();
			_lastMousePos = Input.mousePosition;
		}

		public override void Update ()
		{
			base.Update ();
		
			AdventureElementLogic selectedEntity = AdventureViewSelectionManager.Self.selectedLogicElement;
			if(selectedEntity==null) return;
			AdventureElementView entityView = Adventure.current.view.GetElementByID(selectedEntity.Def.ID) as AdventureElementView;
			if(entityView==null) return;
			GameObject go = entityView.gameObject;
			
			if(go!=null)
			{
				Vector3 p = go.transform.position;
				_parentManager.UpdateTarget (go, p
					);
				UpdateCameraAreaBinderIfExists(p);
				UpdateCameraAreaBinderIfExists(p);
			}
			
			if(!AdventureConfig.AccessibilityToggle)
			{
				if( (_lastMousePos-( Input.mousePosition )).sqrMagnitude>0f	)
				{
					CameraManager.Self.StateManager.Change( new CameraState_FollowCharacter(CameraManager.Self) );
				}
			}
				
			_lastMousePos = Input.mousePosition;
		}
	}
}
