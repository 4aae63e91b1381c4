/*
 * Base class for main-menu screens driven by the state machine. Initialize creates an element
 * manager, routes its swipes to ManageSwipe, and lets subclasses add elements through
 * CreateElements and the Add helpers. Each Update advances the elements, glides the camera toward
 * a scene object named after the subclass, zooms out during the first two seconds, and sends
 * Escape to hClickOnBack. Destroy removes the registered elements.
 */
using System;
using UnityEngine;
using PelveTec.States;

public class MainMenuState : State
{
	public static bool LANDING_STATE_INAPPPURCHASE = false;
	
	protected MainMenuActiveElementManager _elementManager;
	public MainMenuActiveElementManager elementMananger { get { return _elementManager; } }

	protected float _time;
	protected AudioClip _tempSfx;
	
	protected GameObject _cameraTarget;
	
	// INIT -----------------------------------------------------
	
	public override void Initialize()
	{

		base.Initialize ();

		_elementManager = new MainMenuActiveElementManager();
		_elementManager.OnSwipe += hSwipe;

		CreateElements ();

		// Starts zoomed in at 6, and Update then eases the size toward 10.
		Camera.main.orthographicSize = 6;
		
		AdventureAnalytics.Self.LogMainMenu ( this.GetType().Name );
	}
	
	// UPDATE ----------------------------------------------------
	
	public override void Update()
	{
		_time += Time.deltaTime;
		
		// Camera.main can be null, and returning early keeps the rest of Update from dereferencing
		// it.
		if ( Camera.main == null )
			return;
		
		base.Update ();
		
		_elementManager.Update();
		LerpToCameraTarget();
		
		if ( Camera.main == null )
			return;
		
		// Each frame closes 2·dt of the gap to 10, so at 60 fps the first frame from 6 adds
		// (10-6)·2/60 ≈ 0.13.
		if ( _time < 2f )
			Camera.main.orthographicSize += ((10f - Camera.main.orthographicSize) * 2f) * Time.deltaTime;

		if ( Input.GetKeyUp( KeyCode.Escape ) ) {
			hClickOnBack(null);	
		}
	}

	// EXIT ---------------------------------------------------
	
	public override void Destroy()
	{
		base.Destroy();
		
		_elementManager.DestroyActiveElements();
	}
	
	// MENU STATE ----------------------------------------------------
	
	public virtual void CreateElements()
	{
	}

	public virtual void updateLanguage()
	{
	}
	
	//Override this function
	public virtual void pointerClick() {
		this._elementManager.pointerClick();
	}
	
	public void hSwipe(Vector2 delta)
	{
		ManageSwipe( delta );
	}
	
	protected virtual void ManageSwipe(Vector2 delta)
	{
		// Loads the clip on the first swipe and caches it for later swipes.
		if ( _tempSfx == null )
			_tempSfx = Resources.Load ("Audio/Whoosh1", typeof(AudioClip)) as AudioClip;
	}
	
	//--Events listeners----------------------
	
	public virtual void hClickOnBack(IMainMenuActiveElement sender)
	{
	}

	// HELPER METHODS ----------------------------
	
	public virtual MainMenuDefaultButton AddButton(MainMenuDefaultButton button)
	{
		// Registers the element so it is updated and destroyed with the state, and returns it so
		// the caller can chain OnClick.
		_elementManager.AddActiveElement( button );
		return button;
	}
	
	public virtual MainMenuKeyValueButton AddKeyValue(MainMenuKeyValueButton button)
	{
		_elementManager.AddActiveElement( button );
		return button;
	}
	
	public virtual MainMenuLoadButton AddLoadButton(MainMenuLoadButton button)
	{
		_elementManager.AddActiveElement( button );
		return button;
	}
	
	public virtual MainMenuRadioButton AddRadio(MainMenuRadioButton button)
	{
		_elementManager.AddActiveElement( button );
		return button;
	}
	
	public virtual MainMenuSlideBar AddSlide(MainMenuSlideBar button)
	{
		_elementManager.AddActiveElement( button );
		return button;
	}

	public virtual MainMenuIAPButton AddButton(MainMenuIAPButton button)
	{
		_elementManager.AddActiveElement( button );
		return button;
	}

	public virtual MainMenuIAPButtonV4 AddButton(MainMenuIAPButtonV4 button)
	{
		_elementManager.AddActiveElement( button );
		return button;
	}
	
	public virtual MainMenuIAPButtonV4Amazon AddButton(MainMenuIAPButtonV4Amazon button)
	{
		_elementManager.AddActiveElement( button );
		return button;
	}
	
	public virtual MainMenuIAPButtonV4GooglePlay AddButton(MainMenuIAPButtonV4GooglePlay button)
	{
		_elementManager.AddActiveElement( button );
		return button;
	}

	protected void LerpToCameraTarget() {
		if ( Camera.main == null )
			return;
		if ( this._cameraTarget == null ) {
			
			// For example, MainMenuState_Docs looks up "CameraTarget_Docs", and "V4" is also
			// removed from the name. The lookup repeats every frame until an object is found.
			string targetName = "CameraTarget_" + this.GetType().Name.Replace("MainMenuState_", string.Empty);
			targetName = targetName.Replace("V4", string.Empty);
			this._cameraTarget = GameObject.Find(targetName);
		}
		if ( this._cameraTarget != null ) {
			// Moves 5·dt of the remaining distance each frame, an easing approach that slows as it
			// nears the target.
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, this._cameraTarget.transform.position, 5f * Time.deltaTime);
		}
	}
}
