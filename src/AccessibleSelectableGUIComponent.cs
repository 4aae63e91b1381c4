using UnityEngine;

public class AccessibleSelectableGUIComponent : AccessibileSelectableElement {

	protected EvilGuiComponent guiComponent;
	public string layerPreset = PelveTec.AdventureEngine.AdventureViewNames.ACCESSIBILITYLAYER_SCENE;

	// Use this for initialization
	public override void Start () {
		accessibilityLayer = layerPreset;
		base.Start();
		layer = accessibilityLayer;
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
	}

	/// <summary>
	/// returns coordinates depending on its Evil GUI Component.
	/// </summary>
	/// <value>
	/// x,y components on screen.
	/// </value>
	public override Vector2 ScreenCoordinates {
		get {
			try{
				if (!enabled){
					return Vector3.zero;
				}

				if (gameObject == null){
					return Vector2.zero;
				}
				GetGUIComponent();
				return new Vector2(guiComponent.rx + 48, guiComponent.ry + 48);
			}catch(System.Exception e){
				Debug.Log("error = " + e);
			}

			return Vector2.zero;
		}
	}

	/// <summary>
	/// performs the ok action from accessibility behaviours.
	/// </summary>
	public override void OnAccessibilityKeyOk() {
		base.OnAccessibilityKeyOk ();
	}

	protected void GetGUIComponent(){
		if (guiComponent == null){
			guiComponent = gameObject.GetComponent<EvilGuiComponent>();
		}
	}
}
