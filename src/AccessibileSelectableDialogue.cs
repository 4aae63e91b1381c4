/*
 * Makes a dialogue GUI element focusable on the dialogue accessibility layer. Its focus point is
 * the EvilGuiComponent's rx and ry, each shifted by 48.
 */
using UnityEngine;

public class AccessibileSelectableDialogue : AccessibleScript {

	public string accessibilityLayer = PelveTec.AdventureEngine.AdventureViewNames.ACCESSIBILITYLAYER_DIALOGUE;
	
	// Use this for initialization
	public override void Start () {
		base.Start ();
		layer = accessibilityLayer;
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
				EvilGuiComponent cmp = gameObject.GetComponent<EvilGuiComponent>();

				// Without an EvilGuiComponent the script removes itself from the object and
				// reports zero, so later reads do not keep failing.
				if (cmp == null){
					GameObject.Destroy(this);
					return Vector2.zero;
				}

				return new Vector2(cmp.rx + 48, cmp.ry + 48);
			}catch(System.Exception e){
				Debug.Log("error = " + e);
			}
			
			return Vector2.zero;
		}
	}
}
