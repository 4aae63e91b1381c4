/*
 * Credits screen that switches on two lights and the child planes of CreditsPlaneContainer, and
 * eases the container to y=-25 over one second. Afterwards the container scrolls slowly on its own
 * or follows mouse drags, clamped between y=-28.299 and 100. Leaving switches the lights and
 * planes off again.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class MainMenuState_Credits : MainMenuState
{
	protected GameObject planesContainer;
	protected Vector3 mousePos;
	protected float offsetY;
	protected float extraY;

	// SCREEN ELEMENTS ----------------------------
	
	public override void CreateElements()
	{
		base.CreateElements();

		AddButton( MainMenuDefaultButton.Create("Back","[Back]", "CreditsBackPlaceHolder", 0.75f) ).OnClick += hClickOnBack;

		GameObject.Find ("CreditsLight1").light.enabled = true;
		GameObject.Find ("CreditsLight2").light.enabled = true;

		planesContainer = GameObject.Find ("CreditsPlaneContainer");

		foreach (Transform t in planesContainer.transform) {

			t.gameObject.active = true;
		}

		Easing.easeFloat (0, -25, 1, EasingType.InOutCubic)
				.setOnEasingProgressFloat((es, val) => {

			// The easing can outlive the state, so this check stops it writing to a destroyed
			// container.
			if (planesContainer == null) {
				return;
			}

			Vector3 pos = planesContainer.transform.localPosition;
			pos.y = val;
			planesContainer.transform.localPosition = pos;
			
		});


	}

	public override void Update(){

		base.Update ();

		planesContainer.transform.Translate (0, offsetY, 0);

		// offsetY loses a fifteenth of itself each frame, so a scroll impulse fades out instead of
		// stopping at once.
		offsetY += (0 - offsetY) / 15;

		Vector3 pos = planesContainer.transform.localPosition;
		pos.y = Mathf.Clamp (pos.y, -28.299f, 100);
		planesContainer.transform.localPosition = pos;

		// Auto-scroll adds dt/20 only while the button is up and the drag momentum extraY has
		// decayed below 0.5.
		if (!Input.GetMouseButton (0) && Mathf.Abs (extraY) < .5f) {
			offsetY += Time.deltaTime / 20;
		} else {
			if (Input.GetMouseButtonDown (0)) {
				mousePos = Input.mousePosition;
			}
			if (Input.GetMouseButton (0)) {

				// mousePos holds last frame's position (set at the end of Update), so this adds
				// the vertical drag since then, scaled by 1/2000.
				extraY += (( mousePos - Input.mousePosition).y/2000);
			}
		}
		offsetY -= extraY;
		extraY += (0 - extraY )/10;

		mousePos = Input.mousePosition;

	}
	public override void Destroy() {



		GameObject.Find ("CreditsLight1").light.enabled = false;
		GameObject.Find ("CreditsLight2").light.enabled = false;
		
		planesContainer = GameObject.Find ("CreditsPlaneContainer");
		
		foreach (Transform t in planesContainer.transform) {
			
			t.gameObject.active = false;
		}
		
		
		base.Destroy ();

	}


	// EVENTS -------------------------------
	
	public override void hClickOnBack(IMainMenuActiveElement sender)
	{
		Debug.Log("Back");
		
		_stateManager.Change (new MainMenuState_MainMenu());
	}

	protected override void ManageSwipe(Vector2 delta) {
		base.ManageSwipe (delta);
	}
}
