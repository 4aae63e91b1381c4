/*
 * The main-menu state builds the Play, Continue, Load and Options buttons, plus a shop button on
 * the Amazon and Google Play builds. Each button's click handler either swaps the state through
 * _stateManager or fades out and hands off to MainMenu. Update jumps to the purchase state when a
 * flag is set or a key combination is held. It also refreshes the demo-version text about once a
 * second. Swipe gestures map onto the same handlers as the buttons.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class MainMenuState_MainMenuV4 : MainMenuState {

	/// <summary>
	/// Seconds accumulated since the last demo-text refresh.
	/// </summary>
	protected float _updateFreq = 0f;
	/// <summary>
	/// Set once Play starts a fade, so later Play clicks and swipes do nothing in this state
	/// instance.
	/// </summary>
	bool disabled = false;
	public bool _iapBtDisabled = false;

	public MainMenuState_MainMenuV4 (){

	}

	public override void CreateElements ()
	{
		base.CreateElements ();
		AddButton (MainMenuDefaultButton.Create ("Play", "[Play]", "PlayPlaceHolder", 1, "MainMenuDefaultButton")).OnClick += hClickOnPlay;

		// Continue appears only when a last-game index has been saved.
		if (PlayerPrefs.HasKey (ResourcesManager.SAVESYSTEMKEYS_LASTGAMEINDEX)) {

			AddButton (MainMenuDefaultButton.Create ("Continue", "[Continue]", "ContinuePlaceHolder", 1, "MainMenuDefaultButton")).OnClick += hClickOnContinue;
			
		}

		AddButton (MainMenuDefaultButton.Create ("Load", "[Load]", "LoadPlaceHolder", 1, "MainMenuDefaultButton")).OnClick += hClickOnLoad;
		AddButton (MainMenuDefaultButton.Create ("Options", "[Options]", "OptionsPlaceHolder", 1, "MainMenuDefaultButton")).OnClick += hClickOnOptions;

		// A shop button is added only on a matching store build that lists in-app products.
		if (SubVersioningDef.IsAmazon && !string.IsNullOrEmpty (SubVersioningDef.CurrentVersion.InAppProducts)) {
			AddButton (MainMenuDefaultButton.Create ("IAP", "[Shop]", "IAPPlaceHolder", .7f, "IAPDefaultButton")).OnClick += hClickOnIAPAmazon;
		}

		if (SubVersioningDef.IsGooglePlay && !string.IsNullOrEmpty (SubVersioningDef.CurrentVersion.InAppProducts)) { 
			AddButton (MainMenuDefaultButton.Create ("IAP", "[Shop]", "IAPPlaceHolder", .7f, "IAPDefaultButton")).OnClick += hClickOnIAPGooglePlay;
		}

		// Play is selected by default whether or not Continue or the shop button were added.
		_elementManager.Select (_elementManager.GetElement ("Play"), false );

        EvilGui.instance().destroyGui("MINIGAMEBORDER");
		// Called here as well as in Update, so the demo text is correct before the first
		// one-second tick.
		SyncDemoVersion();
	}

	public override void Update() {
		base.Update();

		// Either the flag or holding I, A and P together switches to the purchase state. The flag
		// is cleared afterwards so the switch is not requested again.
		if(LANDING_STATE_INAPPPURCHASE || (Input.GetKey (KeyCode.I) && Input.GetKey (KeyCode.A) && Input.GetKey (KeyCode.P))) {
            _stateManager.Change(new MainMenuState_InAppPurchaseV4());
			LANDING_STATE_INAPPPURCHASE = false;
		}

		_updateFreq += Time.deltaTime;
		// The timer resets to zero rather than subtracting one, so at 60 frames per second the
		// refresh runs about every 60 frames.
		if( _updateFreq < 1 ) return;
		_updateFreq = 0;
		
		SyncDemoVersion();
	}

	public void SyncDemoVersion(){
		if ( GameObject.Find("DemoVersionText") != null ) {
			GameObject.Find("DemoVersionText").guiText.enabled = AdventureConfig.Self.IsDemoVersion();
		}
	}
	
	public void hClickOnPlay (IMainMenuActiveElement sender) {
		
		if( disabled ) return;
		
		Debug.Log( "PLAY" );

		// Easy mode always goes to game-mode selection; the tutorial check below applies only
		// otherwise.
		if (SubVersioningDef.CurrentVersion.EasyMode) {
	 		_stateManager.Change( new MainMenuState_GameModeV4() );
		} else {

			// The tutorial flag is a PlayerPrefs string that reads "false" when unset. Only the
			// exact value "true" skips the tutorial.
			if (PlayerPrefs.GetString ("TUTORIAL_VIEWED", "false") == "true") {
		AdventureMainState_Game.mode = AdventureMainState_Game.MODES.DEFAULT;
		FadeScript fd = FadeScript.Self.FadeOut();
		// The game is dispatched only after the fade-out ends.
		fd.OnEnd += hFadeOutComplete_DispatchPlay;

				disabled = true;
			} else {
				// Tells the tutorial state to start the game when it is dismissed, instead of
				// returning to Options.
				MainMenuState_TutorialV4.launchGameOnBack = true;
				_stateManager.Change (new MainMenuState_TutorialV4 ());
			}
		}

	}

	public void hFadeOutComplete_DispatchPlay (){
		MainMenu.instance.DispatchPlay();
	}

	public void hClickOnContinue (IMainMenuActiveElement sender) {
		Debug.Log( "CONTINUE" );
		
		FadeScript fd = FadeScript.Self.FadeOut();
		fd.OnEnd += hFadeOutComplete_DispatchContinue;
		fd.OnUpdate += hFadeOutUpdate_DispatchPlay;
 	}

	public void hFadeOutComplete_DispatchContinue (){
		MainMenu.instance.DispatchContinue();
	}

	public void hFadeOutUpdate_DispatchPlay (){
		
	}
	
	public void hClickOnLoad (IMainMenuActiveElement sender) {
		Debug.Log( "LOAD" );
		
		_stateManager.Change( new MainMenuState_LoadV4() );
		
	}
	
	public void hClickOnOptions (IMainMenuActiveElement sender) {
		Debug.Log( "OPTIONS" );
		
		_stateManager.Change( new MainMenuState_OptionsV4() );
	}
	
	public void hClickOnCredits (IMainMenuActiveElement sender) {
		Debug.Log( "CREDITS" );

		_stateManager.Change( new MainMenuState_CreditsV4() );
	}

	public void hClickOnIAP (IMainMenuActiveElement sender) {
		// Latches on the first click, and the latch is never cleared in this state, so only the
		// first click acts. A new state instance starts unlatched.
		if( _iapBtDisabled ) return;
		
		_iapBtDisabled = true;

		Debug.Log( "IAP" );
		if (AdventureConfig.Self.IsDemoVersion()){
			
			// Demo builds load the DemoEnd scene instead of the purchase screen.
			Application.LoadLevel("DemoEnd");
			
		} else {
			
			_stateManager.Change( new MainMenuState_InAppPurchaseV4() );
			
		}
	}
	
	public void hClickOnIAPAmazon (IMainMenuActiveElement sender) {
		if( _iapBtDisabled ) return;
		
		_iapBtDisabled = true;
		Debug.Log( "CLICK ON AMAZON UNLOCK STATE" );
		
		if (AdventureConfig.Self.IsDemoVersion()){
			
			Application.LoadLevel("DemoEnd");
			
		} else {
			
			_stateManager.Change( new MainMenuState_InAppPurchaseV4() );
			
		}
	}

	private bool clickedOnIAPGooglePlay = false;
	public void hClickOnIAPGooglePlay (IMainMenuActiveElement sender) {
		if (clickedOnIAPGooglePlay) return;

		clickedOnIAPGooglePlay = true;
		Debug.Log( "CLICK ON GOOGLEPLAY" );
		string googleLicense = SubVersioningDef.CurrentVersion.AndroidKey;

		if (AdventureConfig.Self.IsDemoVersion()){
			Application.LoadLevel("DemoEnd");

		} else {

			_stateManager.Change( new MainMenuState_InAppPurchaseV4() );

		}

	}

	public void hClickOnExit (IMainMenuActiveElement sender) {
		Debug.Log( "EXIT" );
		Application.Quit();
	}

	/// <summary>
	/// Back from the main menu quits the application.
	/// </summary>
	public override void hClickOnBack (IMainMenuActiveElement sender) {
		
		hClickOnExit(sender);	
	}

	protected override void ManageSwipe(Vector2 delta){

		base.ManageSwipe(delta);
		
		// Thresholds are a third of the screen width and a fifth of its height. On 1920×1080 that
		// is 640 and 216 pixels.
		Vector2 desiredDeltaSwipe = new Vector2( Screen.width / 3f , Screen.height / 5f );
		Debug.Log("Delta Swipe=" + delta);

		// With y below -216, x above 640 plays, x strictly between -640 and 640 continues (only
		// with a saved game), and x below -640 loads. An x of exactly ±640 triggers nothing.
		if ( delta.y < - desiredDeltaSwipe.y ) {
			if (delta.x > desiredDeltaSwipe.x ) hClickOnPlay(null);
			if (delta.x < desiredDeltaSwipe.x && delta.x > -desiredDeltaSwipe.x && PlayerPrefs.HasKey (ResourcesManager.SAVESYSTEMKEYS_LASTGAMEINDEX)) hClickOnContinue(null);
			if (delta.x < - desiredDeltaSwipe.x ) hClickOnLoad(null);
		}
		
		// With y above 216, a large positive x opens Options and a large negative x quits.
		if ( delta.y > desiredDeltaSwipe.y ) {
			if (delta.x > desiredDeltaSwipe.x ) hClickOnOptions(null);
			if (delta.x < - desiredDeltaSwipe.x ) hClickOnExit(null);
		}
	}

}
