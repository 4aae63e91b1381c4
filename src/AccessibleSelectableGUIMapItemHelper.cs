/*
 * Sizes an attached EvilGuiComponent to match the object's renderer as seen by the camera on the
 * object named GuiCamera, then registers hEnter for "onMouseEnter". Start caches the input manager
 * cast to InputManagerPC; that cast throws if the manager is another type.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class AccessibleSelectableGUIMapItemHelper : MonoBehaviour {

	protected EvilGuiComponent guiComponent;
	protected InputManagerPC impc;
	// Use this for initialization
	public void Start () {

		impc = (InputManagerPC)Adventure.current.ui.inputManager;
	}
	
	// Update is called once per frame
	public void Update () {
	}

	protected void GetGUIComponent(){
		// The body runs only while no component is cached, so bounds are computed once; if none is
		// attached, the next call tries again.
		if (guiComponent == null){
			
			guiComponent = gameObject.GetComponent<EvilGuiComponent>();

			if (guiComponent == null){
			
				return;
			}


			// calculate bounds!!!

			Camera cameraGUI = GameObject.Find ("GuiCamera").camera;

			Bounds originalBounds = gameObject.renderer.bounds;

			// Uses bounds x and z as the two screen axes and the negated y position as depth, so
			// the object's footprint is projected through the GUI camera.
			Vector3 bottomLeft = new Vector3(
								originalBounds.center.x - (originalBounds.size.x/2), 
								originalBounds.center.z - (originalBounds.size.z/2),
									-gameObject.transform.position.y);

			Vector3 topRight = new Vector3(
								originalBounds.center.x + (originalBounds.size.x/2), 
								originalBounds.center.z + (originalBounds.size.z/2),
								-gameObject.transform.position.y);

			Vector3 screenBottomLeft = cameraGUI.WorldToScreenPoint(bottomLeft);

			Vector3 screenTopRight = cameraGUI.WorldToScreenPoint(topRight);

			Drawing.DrawRay(bottomLeft, Vector3.up * 100);
			Drawing.DrawRay(topRight, Vector3.up * 100);

			// x and y come from the projected bottom-left corner; w and h are the projected corner
			// differences, truncated to int.
			guiComponent.x = (int)screenBottomLeft.x;
			guiComponent.y = (int)screenBottomLeft.y;
			guiComponent.w = (int)(screenTopRight.x - screenBottomLeft.x);
			guiComponent.h = (int)(screenTopRight.y - screenBottomLeft.y);

			guiComponent.registerDelegate("onMouseEnter", hEnter);
		}
	}

	public void hEnter(Vector3 coords, EvilGuiComponent cmp){
	}
}
