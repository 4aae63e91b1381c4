/*
 * Chooses which of several scene cameras is active from where the player's character stands, and
 * aims that camera. Each Inspector entry ties an area object on the CameraArea layer to a camera
 * and a set of linked objects, and Start indexes the entries by their area object. Every frame,
 * Update casts a ray down from one unit above the character. The area it hits selects its entry:
 * that camera and its linked objects are enabled, and all the others are disabled. The selected
 * camera is then turned toward the camera manager's target, with an optional yaw clamp and a pull
 * toward attractor objects. CameraState also calls SelectByPosition directly.
 */
using UnityEngine;
using System.Collections.Generic;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

public class CameraAreaBinder : MonoBehaviour
{
    [System.Serializable()]
    public class CameraArea
    {
        public string name;
        public Camera camera;
        public GameObject area;
        public GameObject[] linkedGameObjects;
        public bool enableRotationYawClamp = false;
        /// <summary>
        /// Minimum (x) and maximum (y) for the Euler yaw, which Unity reports between 0 and 360, so
        /// a range such as (90, 180) works as written.
        /// </summary>
        public Vector2 rotationYawClamp;
        public bool enableAttractors = false;
        public GameObject[] attractors;
        public GameObject[] objectToShow;
        public GameObject[] objectToHide;
    }

    // Unity Inspector exposed:
    public CameraArea[] cameraAreas;
    // ---

    protected CameraArea _selectedCameraArea = null;
	/// <summary>
	/// Stands at the selected camera's position. Calling LookAt on it yields the wanted rotation
	/// without turning the real camera halfway through the calculation.
	/// </summary>
	protected GameObject _dummyCamera = null;

    /// <summary>
    /// Keyed by area GameObject; if two entries share an area, the later one wins.
    /// </summary>
    protected Dictionary<GameObject, CameraArea> _binds = new Dictionary<GameObject, CameraArea>();

	protected AdventureCharacterView currentCharacterViewImpl = null;
	
	/// <summary>
	/// Static, so the mask is computed once and shared by every binder. A layer index of 8 would
	/// give the mask 1 &lt;&lt; 8 = 256.
	/// </summary>
	protected static int CAMERAAREALAYER = -1;
	
	/// <summary>
	/// Starts at 10, already above the 0.5-second threshold that Update checks, so selection runs
	/// from the first frame.
	/// </summary>
	protected float delay = 10;
	
	private const bool ENABLE_PORTALS = false;

    /// <summary>
    /// Start calls Update once the dummy and the binds exist, so a camera can be chosen right away.
    /// </summary>
    void Start()
    {
        // If the camera has no camera areas attached, we have nothing to do
        if (cameraAreas.Length <= 0) return;

		if(CAMERAAREALAYER == -1) CAMERAAREALAYER = 1 << LayerMask.NameToLayer("CameraArea");

        // Creating dummy to compute rotation and avoid LookAt usage to reduce some twitching
        _dummyCamera = new GameObject("_DUMMYCAMERA");

        // Building the dict to have binds between 3D objects and behaviours
        foreach (CameraArea cameraArea in cameraAreas)
            _binds[cameraArea.area] = cameraArea;

        // Trying to determine what camera we should select first
        Update();
    }

    void Update()
	{
		// If the camera has no camera areas attached, we have nothing to do
        if (cameraAreas.Length <= 0) return;
		
		delay += Time.deltaTime;
		
		if(delay < 0.5f) return;
		
		if(Adventure.current == null) { return; }
		if(Adventure.current.view == null) { return; }
		
		// Looks up the view of the controlled character by its definition ID.
		IAdventureElementView viewElment = Adventure.current.view.GetElementByID(AdventureLogicUtils.Self.currentCharacterElement.Def.ID);
		currentCharacterViewImpl = (AdventureCharacterView)viewElment;

		if(currentCharacterViewImpl == null)
		{
			return;
		}
		
		// In accessibility mode the binder's own Update does not select by position.
		if(! AdventureConfig.AccessibilityToggle)
		{
			Vector3 originPosition = currentCharacterViewImpl.gameObject.transform.position + Vector3.up;
			SelectByPosition( originPosition );
		}
    }

    public void SelectByPosition(Vector3 pos)
    {
		// In NoGfx mode nothing is selected or rotated.
		if(AdventureConfig.NoGfxToggle) return;
		
		// This will fail if we have portals crossing the area, 
		// we should check every point within the character's bounding box
		Ray rayOrigin = new Ray(pos, Vector3.down);
        RaycastHit hit = new RaycastHit();
		
		// SELECT
        if (Physics.Raycast(rayOrigin, out hit, 10f, CAMERAAREALAYER))
        {
            if (hit.transform == null)
                return;

            if (_binds.ContainsKey(hit.transform.gameObject))
				SelectCameraArea(_binds[hit.transform.gameObject]);
        }
		
		
        // Determine the point where the camera should look at (rotation only)
        Vector3 realTargetPosition = CameraManager.Self.targetPosition; //By default, we look at our character

        if (currentCharacterViewImpl != null)
        {
            // Only while the camera target is the controlled character: a child found recursively
            // under the name in its LookAtTargetName variable becomes the aim point in place of
            // the raw target position.
            if (CameraManager.Self.targetGameObject != null
                && CameraManager.Self.targetGameObject == currentCharacterViewImpl.gameObject)
            {
                string lookAtTargetName = AdventureLogicUtils.Self.currentCharacterElement.variables.GetString("LookAtTargetName", string.Empty);

                if (!string.IsNullOrEmpty(lookAtTargetName))
                {
                    // Yeah, it's a customizable thing, we may export it into the AC for customization...
                    Transform lookAtTargetTransformChild = GameObjectUtils.GetChildsByNameRecursive(lookAtTargetName, currentCharacterViewImpl.gameObject.transform);

                    if (lookAtTargetTransformChild != null)
                    {
                        realTargetPosition = lookAtTargetTransformChild.transform.position;
                    }
                }
            }
        }

        // Until some area has been selected, no camera is rotated.
        if (_selectedCameraArea != null)
        {
            // We compute the LookAt rotation that would apply over a fictional camera,
            // we then clamp it if rotationYawClamp is enabled, then we multiply 
            // (slerp) this quaternion by any attractor, and we apply this quaternion 
            // to the main camera
            _dummyCamera.transform.LookAt(realTargetPosition);
            Vector3 clampedRotation = _dummyCamera.transform.rotation.eulerAngles;
            if (_selectedCameraArea.enableRotationYawClamp)
            {
                clampedRotation = new Vector3(clampedRotation.x,
                    Mathf.Clamp(clampedRotation.y, _selectedCameraArea.rotationYawClamp.x, _selectedCameraArea.rotationYawClamp.y),
                    clampedRotation.z);
            }
            if (_selectedCameraArea.enableAttractors)
            {
                foreach (GameObject attractor in _selectedCameraArea.attractors)
                {
                    _dummyCamera.transform.LookAt(attractor.transform.position);
                    float distanceToAttractor = (realTargetPosition - attractor.transform.position).sqrMagnitude;
                    // Each attractor blends the rotation toward facing it, with t = 0.5 / d²,
                    // where d is the distance from the target to the attractor. At d = 1, t is
                    // 0.5; at d = 5, t is 0.02. Slerp clamps t at 1, so a target closer than about
                    // 0.71 turns fully toward the attractor. Attractors are applied in order, each
                    // starting from the previous result.
                    clampedRotation = Quaternion.Slerp(Quaternion.Euler(clampedRotation), _dummyCamera.transform.rotation, (0.01f * (50.0f / distanceToAttractor))).eulerAngles;
                }
            }
            _selectedCameraArea.camera.transform.rotation = Quaternion.Euler(clampedRotation);
        }
    }

    /// <summary>
    /// The cameras and post-processing are switched only when the area actually changes. Selecting
    /// the same area again just moves the dummy back to the camera's position.
    /// </summary>
    protected void SelectCameraArea(CameraArea selectedCameraArea)
    {
        if (_selectedCameraArea != selectedCameraArea)
        {
            Debug.Log("---->CAMERA:" + selectedCameraArea);
			
			// Change postprocess (to apply to the new camera)
			PlatformManager.Self.SetUpPostProcessOfCamera(selectedCameraArea.camera);
			foreach (CameraArea cameraArea in cameraAreas)
			{
            	if (cameraArea == selectedCameraArea)
				{
            		cameraArea.camera.gameObject.SetActiveRecursively(true);
            		ToggleLinkedGameObjects(cameraArea, true);
            	}
            	else
				{
					cameraArea.camera.gameObject.SetActiveRecursively(false);
            		ToggleLinkedGameObjects(cameraArea, false);
				}
        	}
        }

        _selectedCameraArea = selectedCameraArea;

        // Keeps the dummy at the real camera's viewpoint, so the angles computed from it are
        // correct for that camera.
        _dummyCamera.transform.position = _selectedCameraArea.camera.transform.position;
    }
	
	protected void ToggleLinkedGameObjects(CameraArea selectedCameraArea, bool toggle)
	{
	    // Null entries in linkedGameObjects are skipped.
	    foreach (var go in selectedCameraArea.linkedGameObjects)
	    {
	        if (go != null)
	            go.SetActiveRecursively(toggle);
	    }
	}
}
