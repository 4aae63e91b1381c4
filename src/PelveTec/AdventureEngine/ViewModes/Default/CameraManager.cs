/*
 * Camera singleton, built on first access through Self. Building it also registers it with the
 * application's process runner and starts it in the follow-character state. Each Update runs the
 * current camera state, which feeds the character's position into UpdateTarget. By mode, that pans
 * the main camera within the scroll bounds, tilts it within the rotation bounds, or, in area mode,
 * only stores the target for CameraAreaBinder. Reset must run after the rotation bounds are set
 * and while the main camera is in its starting pose, because the tilt limits are measured from
 * that pose. Destroy unregisters the manager and clears the instance.
 */
using UnityEngine;
using System;

using PelveTec;
using PelveTec.States;
using PelveTec.Processes;
using PelveTec.AdventureEngine.UIs.PC;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class CameraManager : Stateable, IProcess
	{
		public enum MODES { SCROLL, ROTATE, AREA }		
		
		public MODES mode;
		protected static CameraManager _instance;
		
		// Scroll
		public Vector2 scrollBoundsMin;
		/// <summary>
		/// The scroll bounds limit the target's projection onto the camera's right axis (x) and up
		/// axis (y), in world units.
		/// </summary>
		public Vector2 scrollBoundsMax;
		/// <summary>
		/// Rotation bounds in degrees; Reset turns them into the sine and cosine limits.
		/// </summary>
		public float rotationBoundsMin;
		public float rotationBoundsMax;
		
		/// <summary>
		/// The last target, which CameraAreaBinder reads to aim the active area camera.
		/// </summary>
		public Vector3 targetPosition;
		public GameObject targetGameObject;
		
		/// <summary>
		/// When false, UpdateTarget returns early, so the stored target keeps its old value.
		/// </summary>
		public bool enabled = true;
		
		// Rotation
		private Vector3 initialCameraUP = Vector3.zero;
		private Vector3 initialCameraFW = Vector3.zero;
		/// <summary>
		/// Precomputed by Reset and read by UpdateRotateTarget.
		/// </summary>
		private float minAbsAng;
		private float maxAbsAng;
		private float minAbsSin;
		private float maxAbsSin;
		private float minAbsCos;
		private float maxAbsCos;
		private float cameraHorAngle;
		
		
		public static CameraManager Self
		{
			get
			{
				if (_instance==null)
				{
					// Self is the only place that creates an instance; after Destroy, the next
					// access builds and initializes a new one.
					_instance = new CameraManager();
					_instance.Initialize();
				}
				return _instance;
				
			}
		}
		
		public Camera currentCamera{ get { return Camera.main; } }
		
		public bool ignorePause { get { return false; } }

		public override void Initialize() 
		{
			base.Initialize();
			
			ApplicationManager.current.Run(this);
			StateManager.Change(new CameraState_FollowCharacter(this));
		}

		public void Update()
		{
			// The current state's per-frame work runs before the aspect and NoGfx checks.
			StateManager.Current.Update();

			// Ensure that our camera always uses the aspect ratio script, but just once
			if(currentCamera == null) return;
			// An AspectRatioScript is added only when the fixed-aspect flag is on and the camera
			// has none yet, so a camera never gets two.
			if(AspectRatioScript.enableFixedAspectRation && currentCamera.gameObject.GetComponent<AspectRatioScript>()==null) currentCamera.gameObject.AddComponent<AspectRatioScript>();

			// A culling mask of 0 renders nothing. The nonzero check makes the blackout settings
			// apply only once, not on every frame.
			if(SubVersioningDef.CurrentVersion.NoGfx)
			{
				// Any other elements here
				if(currentCamera.cullingMask!=0)
				{
					currentCamera.cullingMask = 0;
					
					RenderSettings.ambientLight = Color.black;
					RenderSettings.fog = false;
					currentCamera.backgroundColor = Color.black;
				}
				
				if(EvilGui.instance().guiCamera != null && EvilGui.instance().guiCamera.cullingMask!=0)
					EvilGui.instance().guiCamera.cullingMask = 0;
			}
		}
		
		public void Destroy()
		{
			ApplicationManager.current.StopFromDestroy(this);
			_instance = null;
		}

		// Scroll
		public void UpdateTarget(GameObject _targetGameObject, Vector3 _targetPosition)
		{
			if(! enabled) return;
			
			switch (mode)
			{
				case MODES.SCROLL:
					UpdateScrollTarget(_targetPosition);
					break;
				
				case MODES.ROTATE:
					UpdateRotateTarget(_targetPosition);
					break;
				
				// We onlt need the target
				case MODES.AREA:
					break;
			}
			
			// The target is stored after the mode's update, in every mode.
			targetPosition = _targetPosition;
			targetGameObject = _targetGameObject;
		}
		public void UpdateScrollTarget (Vector3 _targetPosition) 
		{
			if (currentCamera == null)
				return;

	        // Camera attributes projections
	        Vector3 cameraForwardWorld = currentCamera.transform.forward;
	        Vector3 cameraRightWorld = currentCamera.transform.right;
			Vector3 cameraUpWorld = currentCamera.transform.up;
	
	        // The target supplies the right and up components, but the forward component comes
	        // from the camera's own position, so the camera keeps its depth along the view axis
	        // and only pans.
	        float cameraRightWorldProj = Vector3.Dot(_targetPosition, cameraRightWorld);
			float cameraUpWorldProj = Vector3.Dot(_targetPosition, cameraUpWorld);
	        float cameraForwardWorldProj = Vector3.Dot(currentCamera.transform.position, currentCamera.transform.forward);
	
	        // Target hitPosition projections
	        float hitPointRightWorldProj = cameraRightWorldProj;
			
			float hitPointUpWorldProj = cameraUpWorldProj;
	
	        // Example: with x bounds of [-5, 5], a right projection of 8 is clamped to 5.
	        hitPointRightWorldProj = Mathf.Min(hitPointRightWorldProj, Self.scrollBoundsMax.x);
	        hitPointRightWorldProj = Mathf.Max(hitPointRightWorldProj, Self.scrollBoundsMin.x);
			
	        hitPointUpWorldProj = Mathf.Min(hitPointUpWorldProj, Self.scrollBoundsMax.y);
	        hitPointUpWorldProj = Mathf.Max(hitPointUpWorldProj, Self.scrollBoundsMin.y);
	
	        // Pan Camera
	        Vector3 worldPos = cameraRightWorld * hitPointRightWorldProj
				+ cameraUpWorld * hitPointUpWorldProj
	            + cameraForwardWorld * cameraForwardWorldProj;
	
			// The blend factor is 2 × deltaTime, about 0.033 at 60 fps, so each frame closes
			// roughly 3% of the remaining gap, an easing approach.
			currentCamera.transform.position = Vector3.Lerp(currentCamera.transform.position, worldPos, (2.0f * (Time.deltaTime)));

			
	    }

		public void UpdateRotateTarget (Vector3 _targetPosition) 
		{
			if (currentCamera == null)
				return;

			Vector3 camPos = Camera.main.camera.transform.position;
			Vector3 camUp = Camera.main.camera.transform.up;
			camUp.Normalize();

			Vector3 targetDir = (_targetPosition)-(camPos); // required direction
			// Removing the component along the camera's right axis leaves only the up and forward
			// parts, so the camera tilts without turning sideways.
			targetDir = targetDir - ( currentCamera.transform.right * Vector3.Dot(currentCamera.transform.right,targetDir)); // make sure we only consider vup and viewDir component...
			float redOffLen = targetDir.magnitude;
			// The near-zero check skips the frame when the target lies straight along the right
			// axis, where normalizing would divide by zero.
			if (redOffLen > 0.00001f) {
				targetDir /= redOffLen;

				// Worked example: with rotationBoundsMax at 20, maxAbsSin is about 0.342. A
				// direction whose up component is 0.5, about 30°, is replaced by the direction
				// lying exactly at 20° from the initial forward.
				float proj  = Vector3.Dot(initialCameraUP, targetDir);
				if (proj > maxAbsSin) {
					targetDir = initialCameraFW*maxAbsCos + initialCameraUP*maxAbsSin;
				}
				if (proj < minAbsSin) {
					targetDir = initialCameraFW*minAbsCos + initialCameraUP*minAbsSin;
				}

			    currentCamera.transform.LookAt(targetDir+camPos,camUp);
			}
		}

		public void Reset() 
		{
			// Converts degrees to radians: 30 becomes π/6, about 0.524.
			minAbsAng = Mathf.PI * (rotationBoundsMin/180.0f);
			maxAbsAng = Mathf.PI * (rotationBoundsMax/180.0f);
			minAbsSin = Mathf.Sin(minAbsAng);
			maxAbsSin = Mathf.Sin(maxAbsAng);
			minAbsCos = Mathf.Cos(minAbsAng);
			maxAbsCos = Mathf.Cos(maxAbsAng);
			cameraHorAngle = Camera.mainCamera.camera.transform.rotation.eulerAngles.y;
			// Captures the current pose as the reference axes for later tilt limits.
			initialCameraUP = Camera.mainCamera.camera.transform.up;
			initialCameraFW = Camera.mainCamera.camera.transform.forward;
		}

	}
}
