/*
 * Makes a scene object focusable for accessibility: it registers with the focus manager whenever
 * enabled and reports its position projected by the main camera. The OK key forwards to the
 * element view's Click.
 */
using UnityEngine;

public class AccessibileSelectableElement : AccessibleScript {

	public string accessibilityLayer = PelveTec.AdventureEngine.AdventureViewNames.ACCESSIBILITYLAYER_SCENE;

	// Use this for initialization
	public override void Start () {
		base.Start ();
		layer = accessibilityLayer;
	}

	public void OnEnable(){
		AddToFocusManager ();
	}

	// Update is called once per frame
	public override void Update () {
		base.Update ();
	}

	public override Vector2 ScreenCoordinates {
		get {
			try{
				if (!enabled){
					return Vector3.zero;
				}

				if (gameObject == null){
					return Vector2.zero;
				}

				Vector3 targetWorldPos = gameObject.transform.position;

				// The collider's bounds centre is preferred over the transform origin when a
				// collider exists.
				if(gameObject.collider != null){
					targetWorldPos = gameObject.collider.bounds.center;
				}
			
				// The depth component is dropped when this Vector3 converts to the Vector2 return
				// type.
				Vector3 target = Camera.main.WorldToScreenPoint(targetWorldPos);

				return  target;
			}catch(System.Exception e){
				// On any failure the script removes itself from the object before logging.
				GameObject.Destroy(this);
				Debug.Log("error = " + e);
			}
			
			return Vector2.zero;
		}
	}

	public override void OnAccessibilityKeyOk() {
		base.OnAccessibilityKeyOk ();
		AdventureElementViewBehaviour ae = 
			gameObject.GetComponent<AdventureElementViewBehaviour> ();
		if (ae != null) {
			ae.Click ();
		}
	}
}
