/*
 * Gallery of eleven planes Opera_0 to Opera_10 set in a ring inside OpereEvangelisti.
 * CreateElements textures and scatters each plane outward, then fades in the edge arrows. After a
 * 1.1-second intro, Update turns horizontal drags into a decaying force that moves the static
 * offsetX, maps offsetX to selectedIndex, turns the ring toward that plane, and opens ExtraDetails
 * when a plane is tapped. Because both values are static, the selection survives leaving and
 * returning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PelveTec.AdventureEngine;

public class MainMenuState_Extra : MainMenuState
{

	protected GameObject opereContainer;
	protected List<GameObject> opere = new List<GameObject>();
	protected int nOpere = 11;
	private Vector3 opereScale = new Vector3(0.5709758f, 0.8992605f, 0.8465204f);
	protected static float offsetX;
	protected Vector3 mousePos;
	protected bool _dragging;
	protected IGUITalk guiTalk;
	protected bool _dragged;
	
	// SCREEN ELEMENTS ----------------------------
	

	private bool _disabled;
	private float time;
	private static int selectedIndex = 0;
	private int lastSelectedIndex;
	private float force;

	public override void CreateElements()
	{
		base.CreateElements();
		
		
		_disabled = false;
		
		AddButton( MainMenuDefaultButton.Create("Back", "[Back]", "ExtraBackPlaceHolder", 0.75f) ).OnClick += hClickOnBack;

		for (int i = 0; i < this.nOpere; i++) {

			GameObject page = GameObject.Find("Opera_" + i);
			 
			// Spreads the planes evenly, 360/11 ≈ 32.7 degrees apart around the Y axis.
			page.transform.localRotation = Quaternion.Euler(90, i * (360f/nOpere), 0);
			this.opere.Add(page);


			Texture t = ResourcesManager.Self.LoadGUICustomTexture("Opere/opera" + i);

			page.renderer.material.mainTexture = t;

			// Moving one unit along the local x axis and measuring the change gives the plane's
			// outward direction. The position is then restored so the easing starts from opos.
			Vector3 opos = page.transform.localPosition;
			page.transform.Translate(1,0,0);
			Vector3 delta = page.transform.localPosition - opos;
			page.transform.localPosition = opos;
			page.transform.localRotation = Quaternion.Euler(UnityEngine.Random.Range(0,360),UnityEngine.Random.Range(0,360),UnityEngine.Random.Range(0,360));

			
			page.transform.localScale = this.opereScale * 0.3f;
			
			Easing.easeFloat (0, 15, 1.3f, EasingType.Linear)
				.setOnEasingProgressFloat((es, val) => {
				
				// _disabled is set in Destroy, so an easing still running after the state ends
				// stops moving planes.
				if (page != null && !this._disabled)
					page.transform.localPosition = opos + delta * val;
				
			}).setOnEasingComplete(() => {

				if (!this._disabled) {

					GameObject btLeft = GameObject.Find("_btLeft");
					GameObject btRight = GameObject.Find("_btRight");

					Vector3 btLeftPos = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height / 2, 0));
					btLeftPos.z = -37.7271f;
					Vector3 btRightPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2, 0));
					btRightPos.z = -37.7271f;
					btLeft.transform.position = btLeftPos;
					btRight.transform.position = btRightPos;

					Easing.easeFloat (0, 1, 1.0f, EasingType.Linear)
						.setOnEasingProgressFloat((es, val) => {
						if (val > 0) {
							if (btLeft != null) {
								btLeft.renderer.enabled = true;
							}
							if (btRight != null) {
								btRight.renderer.enabled = true;
							}
						}
						if (btLeft != null) {
							btLeft.renderer.material.SetColor("_TintColor", new Color(1,1,1,val));
						}
						if (btRight != null) {
							btRight.renderer.material.SetColor("_TintColor", new Color(1,1,1,val));
						}
					});

				}
				
			});

		}

		opereContainer = GameObject.Find("OpereEvangelisti");

	}

	// UPDATE ------------------------------

	public override void Update()
	{
		
		base.Update();

		if (Input.GetMouseButtonDown (0)) {
			this.mousePos = Input.mousePosition;
		}

		if (Input.GetMouseButton (0)) {
			
			// mousePos is last frame's position, so dragging left adds positive force in
			// proportion to the per-frame movement.
			this.force += (this.mousePos - Input.mousePosition).x * Time.deltaTime * 30;
		}

		Debug.Log(this.force);

		MainMenuState_Extra.offsetX += this.force ;
		// C# % keeps the sign, so a negative offsetX stays negative and is handled below.
		MainMenuState_Extra.offsetX %= Screen.width;

		// Friction removes 40·dt of the force each frame, about two thirds at 60 fps.
		this.force += (0-this.force) * 40 * Time.deltaTime;

		this.time += Time.deltaTime;
		
		if (this.time > 1.1f) {
			
			// One screen width spans all planes, so with width 1100 and offsetX 250, x is 2.5 and
			// the index is 2.
			float x = MainMenuState_Extra.offsetX / Screen.width * this.nOpere;
			MainMenuState_Extra.selectedIndex = (int)x;
			
			// The cast truncates toward zero, so x between -1 and 0 still gives index 0. Only
			// lower values wrap to the last plane, and offsetX is reset to that plane's slot.
			if (MainMenuState_Extra.selectedIndex < 0) {
				MainMenuState_Extra.selectedIndex = nOpere - 1;
				MainMenuState_Extra.offsetX = Screen.width - 1F / this.nOpere * Screen.width;
			}
			
			int i = 0;
			foreach (GameObject page in this.opere) {
				
				// Computes the camera-facing rotation, restores the old one, then slerps toward
				// the target so the plane turns gradually.
				Quaternion q = page.transform.localRotation;
				
				page.transform.LookAt(Camera.main.transform.position);
				page.transform.Rotate(90, 0, 0);
				Quaternion resultR = page.transform.localRotation;
				
				page.transform.localRotation = q;
				
				
				page.transform.localRotation = Quaternion.Slerp(page.transform.localRotation, resultR, 5 * Time.deltaTime);
				
				
				// Planes at the horizontal screen centre get full scale, and planes at viewport x
				// 0 or 1 get half scale.
				float d = Camera.main.WorldToViewportPoint(page.transform.position).x - 0.5f;
				
				
				
				d = Mathf.Abs(d);
				
				page.transform.localScale = this.opereScale * (1 - d);
				
				i++;
			}

			if (this.lastSelectedIndex != MainMenuState_Extra.selectedIndex) {

				GameObject titleG = GameObject.Find("OpereTitle");
				TextMesh tm = titleG.GetComponent<TextMesh>();
				tm.text = ResourcesManager.Self.GetText(LanguageModes.GetTextLangID(), "operaTitle" + MainMenuState_Extra.selectedIndex);

			}
			
			// DRAG
			if (Input.GetMouseButtonDown(0)) {
				this._dragged = false;
				this._dragging = true;
				this.mousePosDown = Input.mousePosition;
			}
			
			if (this._dragging == true) {
				Debug.Log(Mathf.Abs((this.mousePosDown - Input.mousePosition).magnitude));
				// A press becomes a drag once the pointer moves more than 20 pixels from where it
				// went down. Releases that never cross that distance count as taps.
				if (Mathf.Abs((this.mousePosDown - Input.mousePosition).magnitude) > 20) {
					this._dragged = true;
				}
			}
			
			if (Input.GetMouseButtonUp(0)) {
				this._dragging = false;
				if (!this._dragged) {

					int selectedI = MainMenuState_Extra.selectedIndex;

					// On a tap, the plane under the pointer decides what opens, so "Opera_7" opens
					// detail 7 whatever the carousel's current selection is.
					GameObject over = Adventure.current.ui.inputManager.GetOver();
					if (over != null && over.name.Contains("Opera_")) {

						selectedI = int.Parse(over.name.Replace("Opera_",string.Empty));
						MainMenuState_ExtraDetails.selectedIndex = selectedI;
						this._stateManager.Change( new MainMenuState_ExtraDetails() );
						return;
						

					} 
				}
				// Releases within 128 pixels of an edge step the carousel by one plane's share of
				// the width. The right edge wraps to the last slot once offsetX drops to zero or
				// below.
				if (Input.mousePosition.x < 128) {
					MainMenuState_Extra.offsetX += 1F / this.nOpere * Screen.width;
				} 
				if (Input.mousePosition.x > Screen.width - 128) {
					MainMenuState_Extra.offsetX -= 1F / this.nOpere * Screen.width;
					if (MainMenuState_Extra.offsetX <= 0) {
						MainMenuState_Extra.offsetX = Screen.width - 1F / this.nOpere * Screen.width;
					}
				}
			}


			// Target angle is -(index·360/11)-90, so index 2 aims at about -155.5 degrees.
			this.opereContainer.transform.localRotation = Quaternion.Slerp(this.opereContainer.transform.localRotation, Quaternion.Euler(0, -MainMenuState_Extra.selectedIndex * (360f/nOpere)- 90, 0), 10 * Time.deltaTime );

		}

		this.lastSelectedIndex = MainMenuState_Extra.selectedIndex;
		this.mousePos = Input.mousePosition;
	}
	
	public override void Destroy() {
		this._disabled = true;

		foreach (GameObject page in this.opere) {
			// Resetting the planes to the container origin makes the next visit's scatter start
			// from zero again.
			page.transform.localPosition = Vector3.zero;
		}

		Adventure.current.ui.DestroyGUITalk();


		GameObject btLeft = GameObject.Find("_btLeft");
		GameObject btRight = GameObject.Find("_btRight");
		
		btLeft.renderer.enabled = false;
		btRight.renderer.enabled = false;

		base.Destroy();
	}

	private Vector3 mousePosDown = Vector3.zero;


	// EVENTS -------------------------------
	
	public override void hClickOnBack(IMainMenuActiveElement sender)
	{
		Debug.Log("Back");
		
		this._stateManager.Change( new MainMenuState_MainMenu() );
	}
	
	protected override void ManageSwipe(Vector2 delta)
	{
		base.ManageSwipe( delta );
	}
}
