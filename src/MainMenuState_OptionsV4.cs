/*
 * The options screen lays out Back, Credits and Tutorial buttons and finds scene containers by
 * name. It fills one container, the current sublist, with key-value buttons, a radio button and
 * slide bars. Update slides the preview panel and the sublist into place. It also shows or hides
 * preview pieces according to the selected element's ID suffix. Changing a dialogue-text or
 * dubbing value refreshes the preview textures. A language that is neither a demo base language
 * nor purchased is reset to the first option.
 */
using UnityEngine;
using System;
using PelveTec.AdventureEngine;

public class MainMenuState_OptionsV4 : MainMenuState {
	
	protected GameObject _localizationContainer;
	protected GameObject _gamePlayContainer;
	protected GameObject _fxContainer;
	protected GameObject _previewRootContainer;
	protected GameObject _previewDialoguesContainer;
	protected GameObject _previewDescriptionContainer;
	protected GameObject _previewInterfaceContainer;
	/// <summary>
	/// Element selected on the previous Update, used to redo preview visibility only when the
	/// selection changes.
	/// </summary>
	protected IMainMenuActiveElement _lastSelected;

	private GameObject _audioSource;

	/// <summary>
	/// Local position the current sublist glides toward each frame.
	/// </summary>
	protected static Vector3 _listPosTarget =  new Vector3 ( 1.196053f , -0.7494144f , 0);
	protected static MainMenuOptions optionsDef {
		get {
			return MainMenuOptions.Self;
		}
	}
	/// <summary>
	/// Container that the Add overrides parent new controls to. It must be set by
	/// ClearCurrentSubList before any of them is called.
	/// </summary>
	protected GameObject _subList;

	protected string _subState = string.Empty;
	/// <summary>
	/// Row counter for key-value and radio placement. It is reset by ClearCurrentSubList.
	/// </summary>
	protected int _subListCreationIndex = 0;
	/// <summary>
	/// Column counter for slide bars. ClearCurrentSubList does not reset it, so each slide bar
	/// added in this state goes one step further right.
	/// </summary>
	protected int _slideBarIndex = 0;
	protected Vector3 _previewRootContainerLocalPosition = new Vector3 ( 2 , 0 , 0);
	const string RESOURCES_PREVIEW_TEXTURES_PATH = "MainMenu/OptionPreview/";
	
	public override void CreateElements() {
		base.CreateElements ();

		AddButton (MainMenuDefaultButton.Create ("Back", "[Back]", "OptionBackPlaceHolder", .75f, "MainMenuDefaultButton")).OnClick += hClickOnBack;
		AddButton (MainMenuDefaultButton.Create ("Credits", "[Credits]", "OptionCreditsPlaceHolder", .75f, "MainMenuDefaultButton")).OnClick += hClickOnCredits;
		AddButton (MainMenuDefaultButton.Create ("Tutorial", "[Tutorial]", "OptionTutorialPlaceHolder", .75f, "MainMenuDefaultButton")).OnClick += hClickOnTurorial;

		_localizationContainer = GameObject.Find ("LocalizationContainer");
		_gamePlayContainer = GameObject.Find ("GamePlayContainer");
		_fxContainer = GameObject.Find ("FxContainer");
		_previewRootContainer = GameObject.Find ("Preview");
		_previewDialoguesContainer = GameObject.Find ("PreviewDialoguesContainer");
		_previewDescriptionContainer = GameObject.Find("PreviewDescriptionContainer");
		_previewInterfaceContainer = GameObject.Find("PreviewInterfaceContainer");

		// Scaled before the unified list is built, and placed at x = -26 afterwards, so Update
		// slides it toward x = 2.
		_previewRootContainer.transform.localScale = Vector3.one*.86f;
		
		hClickOnUnified();
		
		_previewRootContainer.gameObject.transform.localPosition = new Vector3 (-26, 0 , 0);
	}
	
	public override void Update() {
		base.Update();
		
		// Moves a fraction 4·deltaTime of the remaining distance each frame. At 60 frames per
		// second that is about 6.7 percent, which gives an easing slide.
		_previewRootContainer.gameObject.transform.localPosition = Vector3.Lerp( _previewRootContainer.gameObject.transform.localPosition , _previewRootContainerLocalPosition , 4.0f  * Time.deltaTime) ;
		
		if ( _subList != null ) { 
			_subList.transform.localPosition = Vector3.Lerp ( _subList.transform.localPosition , _listPosTarget , 5 * Time.deltaTime );
			// With nothing selected the sublist still slides, but preview visibility is left as it
			// was.
			if ( elementMananger.currentSelected == null) return;
			
			if ( elementMananger.currentSelected != _lastSelected ) {
				
				// Preview parts follow ID suffixes. Selecting "Dubbing_dia" enables the dialogue
				// preview and disables the description and interface previews.
				if ( _previewDialoguesContainer != null ) SetGameObjectRendererRecursive( _previewDialoguesContainer , elementMananger.currentSelected.ID.Contains("_dia"));
				
				if ( _previewDescriptionContainer != null ) SetGameObjectRendererRecursive( _previewDescriptionContainer , elementMananger.currentSelected.ID.Contains("_des") );
				
				if ( _previewInterfaceContainer != null ) SetGameObjectRendererRecursive( _previewInterfaceContainer , elementMananger.currentSelected.ID.Contains("_int") );
				
				_lastSelected = elementMananger.currentSelected;
			}
			
		}
	}

	public override void Destroy() {
		
		// Only the description and dialogue containers are reactivated here; the interface
		// container is not.
		_previewDescriptionContainer.SetActiveRecursively (true);
		_previewDialoguesContainer.SetActiveRecursively (true);

		if ( _audioSource != null ) {
			// Destroys the audio object created for the dubbing sample, and clears the field so a
			// later call will not destroy it again.
			GameObject.Destroy( _audioSource );
			_audioSource = null;
		}

		base.Destroy();
		
	}
	
	///////////////////////////////////////////////////////////////
	public void hClickOnFx (IMainMenuActiveElement sender) {
		
		//clean previous
		ClearCurrentSubList(_fxContainer);
		_subState = sender.ID;
		
		//add new
		AddKeyValue ( MainMenuKeyValueButton.Create(  "InGameMusic" , new MainMenuKeyValueLogicElement( "[InGameMusic]" , optionsDef.Fx_InGameMusic , 0 ) ) ).OnClick += hUpdateFx;
		AddKeyValue ( MainMenuKeyValueButton.Create(  "Sfx" , new MainMenuKeyValueLogicElement( "[Sfx]" , optionsDef.Fx_Sfx , 0 ) ) ).OnClick += hUpdateFx;
		AddKeyValue ( MainMenuKeyValueButton.Create(  "GfxMode" , new MainMenuKeyValueLogicElement( "[GfxMode]" , optionsDef.Fx_GfxMode , 0 ) ) ).OnClick += hUpdateFx;
	}

	public void hClickOnGamePlay (IMainMenuActiveElement sender) {
		
		//clean previous
		ClearCurrentSubList(_gamePlayContainer);
		_subState = sender.ID;
		
		//add new
		AddKeyValue ( MainMenuKeyValueButton.Create(  "Solution" , new MainMenuKeyValueLogicElement( "[Solution]" , optionsDef.GamePlay_AutoSolution , 0 ) ) ).OnClick += hUpdateGamePlay;
		AddKeyValue ( MainMenuKeyValueButton.Create(  "Interface_int" , new MainMenuKeyValueLogicElement( "[Interface]" , optionsDef.GamePlay_Interface , 0 ) ) ).OnClick += hUpdateGamePlay;
		AddKeyValue ( MainMenuKeyValueButton.Create(  "Hint" , new MainMenuKeyValueLogicElement( "[Hint]" , optionsDef.GamePlay_Hint , 0 ) ) ).OnClick += hUpdateGamePlay;
		AddKeyValue ( MainMenuKeyValueButton.Create(  "Accessibility" , new MainMenuKeyValueLogicElement( "[Accessibility]" , optionsDef.GamePlay_Accessibility , 0 ) ) ).OnClick += hUpdateGamePlay;
		AddKeyValue ( MainMenuKeyValueButton.Create(  "Commands" , new MainMenuKeyValueLogicElement( "[Commands]" , optionsDef.GamePlay_Commands , 0 ) ) ).OnClick += hUpdateGamePlay;
		
	}
	
	public void hClickOnLocalization (IMainMenuActiveElement sender) {
		
		//clean previous
		ClearCurrentSubList(_localizationContainer);
		_subState = "Localization";
		//add new
		AddKeyValue ( MainMenuKeyValueButton.Create(  "DialoguesText_dia" , new MainMenuKeyValueLogicElement( "[DialoguesText]" , optionsDef.Localization_DialoguesText , 0 ) ) ).OnClick += hUpdateLocalization;
		AddKeyValue ( MainMenuKeyValueButton.Create(  "ToggleDialoguesText_dia" , new MainMenuKeyValueLogicElement( "[DialoguesTextToggle]" , optionsDef.Localization_ToggleDialogueText , 0 ) ) ).OnClick += hUpdateLocalization;
		AddKeyValue ( MainMenuKeyValueButton.Create(  "Dubbing_dia" , new MainMenuKeyValueLogicElement( "[Dubbing]" , optionsDef.Localization_Dubbing , 0 ) ) ).OnClick += hUpdateDubbing;
		// The extra increment leaves a blank row after the three buttons, so the counter ends at
		// 4.
		_subListCreationIndex++;
	}
	
	public void hClickOnUnified () {
		
		//clean previous
		ClearCurrentSubList(_localizationContainer);
		_subState = "Localization";
		//add new
		AddKeyValue ( MainMenuKeyValueButton.Create(  "DialoguesText_dia" , new MainMenuKeyValueLogicElement( "[DialoguesText]" , optionsDef.Localization_DialoguesText , 0 ) ) ).OnClick += hUpdateLocalization;
		AddKeyValue ( MainMenuKeyValueButton.Create(  "ToggleDialoguesText_dia" , new MainMenuKeyValueLogicElement( "[DialoguesTextToggle]" , optionsDef.Localization_ToggleDialogueText , 0 ) ) ).OnClick += hUpdateLocalization;
		AddKeyValue ( MainMenuKeyValueButton.Create(  "Dubbing_dia" , new MainMenuKeyValueLogicElement( "[Dubbing]" , optionsDef.Localization_Dubbing , 0 ) ) ).OnClick += hUpdateDubbing;
		// After three buttons the counter is 3. These two increments raise it to 5, so the radio
		// lands at y = -2.5 - 5×2 = -12.5.
		_subListCreationIndex++;
		_subListCreationIndex++;
		
		// Slide bars take their x from _slideBarIndex, so these two sit at x = -8 and x = 5.5 on a
		// fixed row.
		AddRadio ( MainMenuRadioButton.Create(  "Dislessia" , new MainMenuKeyValueLogicElement( "[Dislessia]" , optionsDef.GamePlay_Dislessia , 0 ) ) );
		AddSlide ( MainMenuSlideBar.Create(  "InGameMusic" , new MainMenuKeyValueLogicElement( "[InGameMusic]" , optionsDef.Fx_InGameMusic , 0 ) ) );
		AddSlide ( MainMenuSlideBar.Create(  "Sfx" , new MainMenuKeyValueLogicElement( "[Sfx]" , optionsDef.Fx_Sfx , 0 ) ) );
	}
	
	public void hClickOnCredits (IMainMenuActiveElement sender) {
		Debug.Log( "CREDITS" );
		
		_stateManager.Change( new MainMenuState_CreditsV4() );
	}

	public void hClickOnTurorial (IMainMenuActiveElement sender) {
		Debug.Log( "TUTORIAL" );

		// Cleared so that dismissing the tutorial returns here instead of starting the game.
		MainMenuState_TutorialV4.launchGameOnBack = false;		
		_stateManager.Change( new MainMenuState_TutorialV4() );
	}

	
	public override void hClickOnBack (IMainMenuActiveElement sender) {
		
		Debug.Log( "Back" );
		_stateManager.Change( new MainMenuState_MainMenuV4() );
	}

	public override MainMenuKeyValueButton AddKeyValue (MainMenuKeyValueButton button) {
		
		MainMenuKeyValueButton returnButton = base.AddKeyValue (button);
		
		// Requires _subList to be non-null, so ClearCurrentSubList must run first.
		returnButton.transform.parent = _subList.transform;
		// Each row is 2 units lower: index 0 at y = -6.4, index 1 at -8.4, index 2 at -10.4.
		returnButton.transform.localPosition = new Vector3( -8 , -6.4f - (_subListCreationIndex) * 2);
		
		_subListCreationIndex++;
		
		return returnButton;
	}

	
	public override MainMenuRadioButton AddRadio (MainMenuRadioButton button) {
		MainMenuRadioButton returnButton = base.AddRadio (button);
		
		returnButton.transform.parent = _subList.transform;
		// Radio rows share the counter with key-value rows but use a different x and start at y =
		// -2.5.
		returnButton.transform.localPosition = new Vector3( 6.2f , -2.5f - (_subListCreationIndex)*2);
		
		_subListCreationIndex++;
		
		return returnButton;
	}
	
	
	public override MainMenuSlideBar AddSlide (MainMenuSlideBar button) {
		MainMenuSlideBar returnButton = base.AddSlide (button);
		
		returnButton.transform.parent = _subList.transform;
		
		float _localYpos= -18.06071f;
		_localYpos= -17.04071f;
		
		// The y is fixed and only x advances by 13.5 per bar.
		returnButton.transform.localPosition = new Vector3( -8 + _slideBarIndex * 13.5f  , _localYpos);
		_slideBarIndex++;
		
		return returnButton;
	}

	protected override void ManageSwipe(Vector2 delta){
		
		base.ManageSwipe(delta);
		
		Vector2 desiredDeltaSwipe = new Vector2( Screen.width / 3f , Screen.height / 5f );
		
		
		// A swipe whose y is below minus a fifth of the screen height goes back to the main menu;
		// x is ignored.
		if ( delta.y < - desiredDeltaSwipe.y ) {
			hClickOnBack(null);
		}
		
	}
	//////////////////////////////////////////////////////////////////
	
	
	public void hUpdateLocalization (IMainMenuActiveElement sender) {


		MainMenuKeyValueButton mmkey_dialogs = (MainMenuKeyValueButton)elementMananger.GetElement("DialoguesText_dia");
		// The selected option's inner string names both the preview texture and the language
		// checked below.
		string innerString = mmkey_dialogs.logic.innerString;

		string previewNumToShow = "1";
		
		if ( LanguageModes.isTextOn ) {
			// With text on and an inner string of "X", this loads
			// "MainMenu/OptionPreview/DialoguesText_X_1"; with text off it loads the NULL variant.
			SetPreviewElementTexture("BGPrev_dialogueText" , "DialoguesText_" + innerString  + "_" + previewNumToShow );
		} else {
			SetPreviewElementTexture("BGPrev_dialogueText" , "DialoguesText_NULL" + "_" +  previewNumToShow );
		}

		foreach ( IMainMenuActiveElement elem in _elementManager.elements ) {
			// Every element refreshes its contents, not only the one that changed.
			elem.UpdateContents();
		}

		// When the language fails the check, it is reset to option 0. The recursive call refreshes
		// the preview and runs this check again for the reset value, and only then does the state
		// switch to the purchase screen.
		if (CheckDemoLanguage (mmkey_dialogs.logic) == false) {
			Debug.LogError ("COMPRA " + mmkey_dialogs.logic);
			mmkey_dialogs.logic.Select (0);
			hUpdateLocalization (null);
			_stateManager.Change (new MainMenuState_InAppPurchaseV4 ());
		}
	}

	public void hUpdateDubbing (IMainMenuActiveElement sender) {

		MainMenuKeyValueButton mmkey_dubbing = (MainMenuKeyValueButton)elementMananger.GetElement("Dubbing_dia");
		// A failed dubbing language is reset and refreshed the same way, but no purchase screen is
		// opened.
		if (CheckDemoLanguage (mmkey_dubbing.logic) == false) {
			Debug.LogError ("COMPRA " + mmkey_dubbing.logic);
			mmkey_dubbing.logic.Select (0);
			hUpdateLocalization (null);
		}
		
		//play audio
		if ( _audioSource == null ) {
			_audioSource = new GameObject("_AUDIOSOURCE");
			_audioSource.transform.parent = Camera.main.transform;
			_audioSource.transform.localPosition = Vector3.zero;
			
			_audioSource.AddComponent<AudioSource>();
		}

 
		AudioClip clip = ResourcesManager.Self.LoadDubbingAudioClip("eymerich", "amcarc05-sa01_0");
		_audioSource.audio.clip = clip;
		// Stopping before Play restarts the sample from the start when it is already playing.
		// Volume follows the current sfx setting.
		_audioSource.audio.Stop();
		_audioSource.audio.volume = ResourcesManager.Self.sfxVolume;
		_audioSource.audio.Play();

		// The localization refresh runs here in every case. After a failed check it has already
		// run once.
		hUpdateLocalization(sender);
	}



	public void hUpdateGamePlay (IMainMenuActiveElement sender) {

		string interfaceValue = ((MainMenuKeyValueButton)elementMananger.GetElement("Interface_int")).logic.innerString;

		// An interface value of "X" loads the preview texture "Interface_X".
		SetPreviewElementTexture("BGPrev_interface" , "Interface_" + interfaceValue );
		
	}
	
	public void hUpdateFx (IMainMenuActiveElement sender) {
		
	}
	
	protected void ClearCurrentSubList ( GameObject newSubListGo ) {
		if ( _subList != null ) {
			// Each child of the outgoing sublist gets a fade-out script. When the new container is
			// the same object, its existing children fade as well.
			for  ( int i = 0; i < _subList.transform.childCount ; i++ ) {
				_subList.transform.GetChild(i).gameObject.AddComponent<KeyValueButtonFadeOutScript>();
			}
		}
		// newSubListGo must be non-null, because its transform is used at once.
		_subList = newSubListGo;
		// The list starts off to the left and Update slides it to _listPosTarget. The row counter
		// restarts at 0.
		_subList.transform.localPosition = new Vector3 ( -20 , -0.4505825f , 0 );
		_subListCreationIndex = 0;
		
	}
	
	protected void SetPreviewElementTexture( string gameObjecName , string textureName) {
		
		GameObject go = GameObject.Find(gameObjecName);
		if (go) {
			// A missing resource, or one that is not a Texture, gives a null texture.
			go.renderer.material.mainTexture = Resources.Load(RESOURCES_PREVIEW_TEXTURES_PATH  + textureName) as Texture ;
		}else{
			Debug.LogError("go '" + gameObjecName + "' not found");
		}
		
	}

	//used for description and interface preview
	public static void SetGameObjectRendererRecursive( GameObject go , bool val) {
		
		// Only renderers are toggled; GameObjects stay active. Children are visited depth-first.
		if ( go.renderer != null ) go.renderer.enabled = val;
		
		int childCnt = go.transform.childCount;
		for(int i = 0 ; i < childCnt ; i++) {
			SetGameObjectRendererRecursive(go.transform.GetChild(i).gameObject , val);
		}
	}

	protected bool CheckDemoLanguage( MainMenuKeyValueLogicElement keyvaluepair ) {
		string langID = keyvaluepair.innerString;

		// The checks run in order: "NULL" passes, then any language passes when no demo base list
		// is set, then a base-list match, then a purchase.
		if (langID == "NULL")
			return true;

		if (string.IsNullOrEmpty (SubVersioningDef.CurrentVersion.DemoVersion_BaseLangs))
			return true;
		
		// This is a substring test. With a base list of "ab,cd", the IDs "ab", "cd" and "b" all
		// pass.
		if (SubVersioningDef.CurrentVersion.DemoVersion_BaseLangs.Contains (langID))
			return true;
		if (AdventureInAppPurchase.IsLanguagePurchased (langID))
			return true;
		
		return false;

	}
}
