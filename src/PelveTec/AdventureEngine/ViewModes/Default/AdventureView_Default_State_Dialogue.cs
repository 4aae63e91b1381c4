/*
 * Runs a scripted conversation as a view state. Initialize saves the camera pose, switches the
 * camera to dialogue mode, loads the chosen dialogue into the scene's DialogueView, freezes the
 * speakers' NavMeshAgents, and builds the subtitle bars and the optional on-screen transport
 * buttons. Each Update then advances the dialogue in one of two ways: default mode skips on a
 * click, OK key or timer and shows talk text or an answer list, while text input mode feeds typed
 * text to the dialogue as an event. Progress is reported through OnSentenceChange and OnEnd, and
 * Destroy undoes the setup. DialogueController and DialogueControllerButton build the five buttons
 * that call back into this state's hClickOn handlers.
 */
using System;
using System.Collections.Generic;
using PelveTec.AdventureEngine.UIs.PC;
using UnityEngine;
using PelveTec.Accessibiliy;

namespace PelveTec.AdventureEngine.ViewModes.Default {
	public class AdventureView_Default_State_Dialogue : AdventureView_Default_State {
		/// <summary>
		/// sentenceID is a sentence _ID. OnEnd passes the last reported sentence, or 0 when no
		/// DialogueView exists.
		/// </summary>
		public delegate void DialogueEvent(int sentenceID);
		
		/// <summary>
		/// Raised on every Update while the dialogue has stopped playing, or while no DialogueView
		/// was found, so subscribers may see it on several frames in a row.
		/// </summary>
		public event DialogueEvent OnEnd;
		public event DialogueEvent OnSentenceChange;
		protected	AdventureElementLogic						_overElementLogic;
		protected DialogueView							_dialoguator;
		/// <summary>
		/// Set before Initialize runs. When it is non-empty it replaces the DialogueView's
		/// dialogueXml. It is never cleared in this class, so it carries over to later dialogues.
		/// </summary>
		public static string dialogueID = string.Empty;					// static variable so we can select which dialogue!!!!
		
		/// <summary>
		/// Starts at 0 and is compared each frame with the current sentence _ID to detect a
		/// sentence change.
		/// </summary>
		protected int								  _lastDialogueSentenceID;
		protected string                                _lastDialogueID = null;
		protected bool												_lastTaking=false;
		/// <summary>
		/// Camera pose captured in Initialize. Destroy restores it only if the same camera is still
		/// current.
		/// </summary>
		protected Camera										_originalCamera;
		protected Vector3										_originalPosition;
		protected Quaternion									_originalRotation;

		/// <summary>
		/// Filled by DisableNavMeshAgents so that ReEnableNavMeshAgents turns back on only the
		/// agents this state switched off.
		/// </summary>
		private List<NavMeshAgent> _disabledNavMeshAgents = new List<NavMeshAgent>();
		/// <summary>
		/// Created only when subtitles or text are on, and otherwise left null. The fade callbacks
		/// check for null.
		/// </summary>
		protected EvilGuiPanel							upperBar;
		protected EvilGuiPanel							lowerBar;
		protected IGUITalk								currentTalkGUI;
		/// <summary>
		/// True while an answer list is shown. It stops UpdateDefaultMode from skipping to the next
		/// sentence.
		/// </summary>
		protected bool									_multipleAnswerMode=false;
		/// <summary>
		/// Skips the sentence once it is above 1.0, and is reset to 0 after each skip.
		/// </summary>
		protected float _interactiveNovelSentenceTime;

		/// <summary>
		/// Recomputed each unpaused frame from CanUseInputText. Destroy reads it to decide whether
		/// to tear down the text input box.
		/// </summary>
		protected bool _INPUTTEXTMODE = false;
		protected DialogueController dialogueController;
		/// <summary>
		/// Seconds spent in the state, including paused time, because it is added before the pause
		/// check. It is sent to analytics in Destroy.
		/// </summary>
		protected float _time=0;
		/// <summary>
		/// Tracks which icon the Play label shows, so the texture is reloaded only when the pause
		/// state flips.
		/// </summary>
		protected bool dc_pause;
		
		public override void Initialize () {
			base.Initialize ();
			GUIMousePointer.Self.SetActionIcon (null);
			GUIMousePointer.Self.SetMultipleActionIcon (false);
			// Option 1 turns on the on-screen dialogue controller, which needs the pointer, so the
			// pointer is hidden only for the other options.
			if(MainMenuOptions.Self.GamePlay_DialogueController.selected != 1)
				GUIMousePointer.Self.Hide();

			// The pose must be read before the camera state changes, because the dialogue camera
			// state may move the camera.
			_originalCamera			= CameraManager.Self.currentCamera;
			_originalPosition		= CameraManager.Self.currentCamera.gameObject.transform.position;
			_originalRotation		= CameraManager.Self.currentCamera.gameObject.transform.rotation;
			CameraManager.Self.StateManager.Change (new CameraState_Dialogue(CameraManager.Self));
			_dialoguator 			= GameObject.FindObjectOfType( typeof(DialogueView) ) as DialogueView;
			// Without a DialogueView the rest of setup is skipped. Update then keeps raising
			// OnEnd(0) every frame.
			if(_dialoguator == null) {
				Debug.LogError("Can't find DialogueView in this scene");
				if(OnEnd!=null)
					OnEnd(0);
				return;
			}
			
			if(dialogueID!=string.Empty)
				_dialoguator.dialogueXml		= dialogueID;
			_lastDialogueID = _dialoguator.dialogueXml;

			// Language and dialogue are set before Init so that Init loads the matching dub.
			_dialoguator.language		=	LanguageModes.currentDubbing.GetLangID();
			_dialoguator.Init(false);
			
			// This state draws text itself through GUITalk and the answer list, so the view's own
			// drawing is turned off.
			_dialoguator.showOnGUI	=	false;

			// Parameter events are added after Init and before StartDialogue, so the first
			// sentence already sees them.
			InitializeDialogueStringParams();

			DisableNavMeshAgents();

			_dialoguator.StartDialogue();


			// Shows the first sentence right away instead of waiting for the next sentence-change
			// check.
			UpdateGUI();

			if(LanguageModes.isSubtitlesOn) {
				// A 128-pixel bar across the top whose alpha eases from 0 to 1 over one second.
				upperBar = EvilGuiPanel.create("Dialogue.BlackpanelUp",0,0,Screen.width,128,null,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Left);
				upperBar.setSkin("InventoryContainer");
				upperBar.renderer.material.color = new Color(1,1,1,0);
				Easing.easeFloat(0,1,1f,EasingType.InCubic,"BlackBar").setOnEasingProgressFloat(delegate(Easing es,float val) {
					if(upperBar != null)
						upperBar.renderer.material.color = new Color(1,1,1,val);
				});
			}

			if(LanguageModes.isTextOn) {
				lowerBar = EvilGuiPanel.create("Dialogue.BlackpanelDown",0,Screen.height-256,Screen.width,128,null,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Left);
				lowerBar.setSkin("InventoryContainer");

				// The lower bar sits 256 pixels above the bottom edge and is mirrored by negating
				// its z scale.
				Vector3 v = lowerBar.gameObject.transform.localScale;
				v.z = -v.z;
				lowerBar.gameObject.transform.localScale = v;
				lowerBar.renderer.material.color = new Color(1,1,1,0);
				Easing.easeFloat(0,1,1f,EasingType.InCubic,"BlackBar").setOnEasingProgressFloat(delegate(Easing es,float val) {
					if(lowerBar != null)
						lowerBar.renderer.material.color = new Color(1,1,1,val);
				});
			}

			// While talking, only the dialogue accessibility layer stays active.
			AccessibilityManager.Self.ResetActiveLayers ();
			AccessibilityManager.Self.AddActiveLayer (AdventureViewNames.ACCESSIBILITYLAYER_DIALOGUE);
			Adventure.current.ui.GetGUISelectedElement ().Hide ();
			if(Adventure.current != null && Adventure.current.ui != null)
				Adventure.current.ui.DestroyGUIActions();

			AdventureViewUtils.Self.Create4_3Bars("DIALOGUEBORDER");

			if(MainMenuOptions.Self.GamePlay_DialogueController.selected == 1)
				dialogueController = new DialogueController(hClickOnPrev, hClickOnPrevPause, hClickOnPlay, hClickOnNext, hClickOnNextPause);

			if(GUIInventory.current != null)
				GUIInventory.current.HideHandler();
		}



		/// <summary>
		/// Reads the current character element's DialogueParams string and adds it as a dialogue
		/// event if it is not empty. It also adds the accessibility parameter when the toggle is
		/// on. Needs _dialoguator to have been initialised.
		/// </summary>
		public void InitializeDialogueStringParams() 
		{
			// Dialogue parameters
			string dialoguePARM = AdventureLogicUtils.Self.currentCharacterElement.variables.GetString("DialogueParams", string.Empty);
			if(!string.IsNullOrEmpty(dialoguePARM))
				_dialoguator.dialogue.AddEvent(dialoguePARM);

			if(AdventureConfig.AccessibilityToggle)
				_dialoguator.dialogue.AddEvent(AdventureViewNames.ACCESSIBILITY_DIALOGUE_PARAM);
		}

		public override void Update () {
			base.Update ();
		
			if(_dialoguator==null) {
				if(OnEnd!=null)
					OnEnd(0);
				return;
			}
			// Nothing is driven until the dialogue and its current sentence exist.
			if(_dialoguator.dialogue == null)
				return;
			if(_dialoguator.dialogue.GetCurrentSentence() == null)
				return;



			_time += Time.deltaTime;
			if (!_dialoguator.DialogueIsPaused()) {
				// The mode is chosen again every frame, so one dialogue can switch between
				// clicking and typing.
				if (_dialoguator.dialogue.CanUseInputText) {
					_INPUTTEXTMODE = true;
					UpdateTextInputMode ();
				} else {
					_INPUTTEXTMODE = false;
					UpdateDefaultMode ();
				}
			}
			// TEST PAUSA
		if(Input.GetKeyUp(KeyCode.Escape)) {
				if(!_dialoguator.DialogueIsPaused()) {
					_dialoguator.PauseDialogue();
					EasingManager.pause();
				} else {
					_dialoguator.ResumeDialogue();
					EasingManager.play();
				}
			}
			// While paused the label shows the play icon, and while playing it shows the pause
			// icon.
			if(dialogueController!=null) {
				if(_dialoguator.DialogueIsPaused()) {
					if(dc_pause)
						GameObject.Find("Play_label").renderer.material.SetTexture("_Diffuse", ResourcesManager.Self.LoadGUICustomTexture("dc_play"));
					dc_pause = false;
				} else {
					if(!dc_pause)
						GameObject.Find("Play_label").renderer.material.SetTexture("_Diffuse", ResourcesManager.Self.LoadGUICustomTexture("dc_pause"));
					dc_pause = true;
				}
			}

			// Hides the controller buttons on notJumpable sentences. Any exception here is
			// swallowed.
			try { 
				if(dialogueController!=null)
					dialogueController.SetJumpable(!_dialoguator.dialogue.GetCurrentSentence().notJumpable); } catch(Exception) { /*null exception */}
		
		}
		
		public override void Destroy () {
			base.Destroy ();
			// The camera goes back to following the character before the saved pose is written, so
			// the restored pose is set last.
			CameraManager.Self.StateManager.Change (new CameraState_FollowCharacter(CameraManager.Self));

			if(CameraManager.Self.currentCamera == _originalCamera) {
				CameraManager.Self.currentCamera.gameObject.transform.position = _originalPosition;
				CameraManager.Self.currentCamera.gameObject.transform.rotation = _originalRotation;
			}

			EvilGui.instance().destroyGui("Dialogue");
			Adventure.current.ui.DestroyGUITalk ();
			Adventure.current.ui.DestroyGUIMultipleAnswers();

			AccessibilityManager.Self.ResetActiveLayers ();
			AccessibilityManager.Self.AddActiveLayer (AdventureViewNames.ACCESSIBILITYLAYER_SCENE);
			Adventure.current.ui.GetGUISelectedElement ().Show ();
			AccessibilityManager.Active = true;

			ReEnableNavMeshAgents();

			// Removes hOnInputText from the input box only if ShowInputText subscribed it, which
			// avoids a second removal.
			if (_INPUTTEXTMODE) {
				Adventure.current.ui.GetGUIDialogueTextCommandInput().Hide();
				if(_inputTextShow) {
					GUIDialogueTextCommandInput input			=	Adventure.current.ui.GetGUIDialogueTextCommandInput () as GUIDialogueTextCommandInput;
					input.OnInput -= hOnInputText;
				}
			}

			GUIMousePointer.Self.ShowOnlyPC ();
			GUITalk.EndGroup ();
			EvilGui.instance().destroyGui("DIALOGUEBORDER");
			AdventureAccessibility.PlayBellDialogueEnd();

			//DESTROY DIALOGUECONTROLLER
			if(dialogueController!=null)
				dialogueController.Destroy();

			//*** Show Handler after dialogue view!
			if(GUIInventory.current != null)
				GUIInventory.current.ShowHandler();
			// _lastDialogueID was captured in Initialize, after any dialogueID override.
			AdventureAnalytics.Self.DialogueDuration(_lastDialogueID, _time);
		}


		private void UpdateDefaultMode () 
		{

			// notJumpable sentences ignore every skip input.
			if (!_dialoguator.dialogue.GetCurrentSentence().notJumpable) {
				bool check = Click()||AccessibilityManager.currentKeyb.OnOk()||_interactiveNovelSentenceTime > 1.0f;
				if(!AdventureConfig.AccessibilityToggle) {
				// Unless accessibility is on, a click whose pointer is within 64 pixels of the top
				// edge does not skip.
				if(Input.mousePosition.y > Screen.height-64)
					check = false;
					}

				if (check && !_multipleAnswerMode) {
					// FORZATURA!
					_dialoguator.JumpToNextSentence ();
					_interactiveNovelSentenceTime = 0;
				}
			}

			if(_lastDialogueSentenceID != _dialoguator.dialogue.GetCurrentSentence()._ID)
			{
				bool multipleanswer = (_dialoguator.dialogue.GetVisibleAnswers() != null);
				// A new sentence is taken only once it shows answers or its character has started
				// talking. Otherwise the talk text is removed and the ID is left unrecorded, so
				// the check repeats next frame.
				if ((!multipleanswer && _dialoguator.CharacterIsTalking() && !_lastTaking) || multipleanswer)
				{
					_lastDialogueSentenceID								= _dialoguator.dialogue.GetCurrentSentence()._ID;
					if(OnSentenceChange!=null)
						OnSentenceChange(_lastDialogueSentenceID);
					UpdateGUI() ;
				} else if (!multipleanswer) {
					Adventure.current.ui.DestroyGUITalk ();
				}
				
				if (!_dialoguator.CharacterIsTalking()) _lastTaking = _dialoguator.CharacterIsTalking();
			}
						
			if(!_dialoguator.DialogueIsPlaying()) {
				if(OnEnd!=null)
					OnEnd(_lastDialogueSentenceID);
			}
		}


		/// <summary>
		/// Called each unpaused frame while the sentence accepts typed input.
		/// </summary>
		private void UpdateTextInputMode ()
		{
			// Opens the input box as soon as the player types something that is not whitespace.
			ShowInputText ();
			if (!_dialoguator.dialogue.GetCurrentSentence().notJumpable) {
				// With the box open, a click ends the dialogue and leaves the state. Without the
				// box, a click opens it, but only if the sentence has answers.
				if (Click ()) {
					if (_inputTextShow) {
						_dialoguator.EndDialogue ();
						CommonBackToMainState ();
					} else if (_dialoguator.dialogue.GetCurrentSentence ().answers.Count > 0) {
						ShowInputText (true);
					}
				}
			}

			if (_lastDialogueSentenceID != _dialoguator.dialogue.GetCurrentSentence()._ID)
			{
				_lastDialogueSentenceID								= _dialoguator.dialogue.GetCurrentSentence()._ID;
				if(OnSentenceChange!=null)
					OnSentenceChange(_lastDialogueSentenceID);
				UpdateGUI() ;
				if (_dialoguator.dialogue.GetCurrentSentence ().answers.Count > 0) {
					ShowInputText (true);
				} else
					HideInputText();
			}

			// Visible answers are picked at once by following the answer at the position held in
			// the first visible entry. For example, with answers {2,4} it follows answers[2].LINK.
			int[] answers								= _dialoguator.dialogue.GetVisibleAnswers ();
			if (answers != null) {
				int sentID = answers [0];
				_dialoguator.ResetTime ();
				_dialoguator.dialogue.SelectSentence (_dialoguator.dialogue.GetCurrentSentence ().answers [sentID].LINK);
			}

			if(!_dialoguator.DialogueIsPlaying()) {
				_dialoguator.EndDialogue(); // not really needed for this mode, just to adjust the main event!
				if(OnEnd!=null)
					OnEnd(_lastDialogueSentenceID);
			}
		}

		/// <summary>
		/// Typed text becomes a dialogue event before the jump, so the next sentence can branch on
		/// it.
		/// </summary>
		public void hOnInputText (string text)
		{
			_dialoguator.dialogue.AddEvent (text);
			_dialoguator.JumpToNextSentence ();
			HideInputText ();
		}

		/// <summary>
		/// Guards against subscribing hOnInputText twice.
		/// </summary>
		protected bool _inputTextShow = false;
		public void ShowInputText(bool forceShow = false)
		{
			if (!_inputTextShow) {
				// Seeds the box with this frame's typed characters so the first keystroke is not
				// lost.
				if (Input.inputString.Length > 0 && Input.inputString.Trim () != string.Empty || forceShow) {
					GUIDialogueTextCommandInput input			=	Adventure.current.ui.GetGUIDialogueTextCommandInput () as GUIDialogueTextCommandInput;
					input.SetStartString (Input.inputString);
					input.Show ();
					input.OnInput += hOnInputText;
					_inputTextShow = true;
				}			
			}
			else {
			}
		}
		private void HideInputText()
		{
			GUIDialogueTextCommandInput input			=	Adventure.current.ui.GetGUIDialogueTextCommandInput () as GUIDialogueTextCommandInput;
			if (input != null) {
				input.Hide ();
				input.OnInput -= hOnInputText;
			}
			_inputTextShow = false;
		}
		/// <summary>
		/// Shows the current sentence either as an answer list or as talk text.
		/// </summary>
		protected void UpdateGUI() 
		{

			Dialogue dialogue							=	_dialoguator.dialogue;
			int[] answers								=	dialogue.GetVisibleAnswers();
			if(answers!=null)
			{
				int len = answers.Length;
				Adventure.current.ui.DestroyGUITalk ();
				Adventure.current.ui.CreateGUIMultipleAnswers().SetAnswers(answers, dialogue.GetCurrentSentence().answers, hAnswerClick);

				_multipleAnswerMode						=	true;
				// A single answer, or accessibility mode, picks answer 0 at once.
				if(len == 1 || AdventureConfig.AccessibilityToggle)	hAnswerClick(0);

				GUIMousePointer.Self.ShowOnlyPC();

			} else 
			{
				_multipleAnswerMode						=	false;
				if(dialogue==null) return;
				if(dialogue.GetCurrentSentence()==null) return;
				
				int id_text							=	dialogue.GetCurrentSentence().IDtext;
				// An IDtext of -1 means the sentence has no text to show.
				if(id_text != -1)
				{
					GUITalk.BeginGroup("dialogue");
					GUITalk talk					=	Adventure.current.ui.CreateGUITalk() as GUITalk;
					// Display time is timeout minus t_initTalk, so 5 and 1.5 give 3.5.
					talk.SetTime(dialogue.GetCurrentSentence().timeout - dialogue.GetCurrentSentence().t_initTalk);
					talk.SetTextID(""+dialogue.GetCurrentSentence().IDtext);
				}

				if(MainMenuOptions.Self.GamePlay_DialogueController.selected != 1)
					GUIMousePointer.Self.Hide();
			}
		}
		
		/// <summary>
		/// index is a position in the visible answers, mapped through that array to the sentence's
		/// answer list. A null result from SelectSentence means there is no next sentence, so the
		/// dialogue ends.
		/// </summary>
		public void hAnswerClick(int index)
		{						
			Dialogue dialogue							=	_dialoguator.dialogue;
			int[] answers								=	dialogue.GetVisibleAnswers();
			_dialoguator.ResetTime ();
			DialogueAnswer answer						=   dialogue.GetCurrentSentence().answers[answers[index]];
			if(answer.ExploreOnce)						answer.Explore();
			if(dialogue.SelectSentence(answer.LINK)==null) {
				_dialoguator.EndDialogue(); // not really needed for this mode, just to adjust the main event!
			}
			Adventure.current.ui.DestroyGUIMultipleAnswers();
		}
		
		public override void ManageInput() {

		}

		/// <summary>
		/// Characters with no view, no GameObject or no agent are skipped. Any exception sends the
		/// game back to the main state.
		/// </summary>
		protected void DisableNavMeshAgents()
		{
			try {
				DialogueView.DialogueCharacter[] characters = _dialoguator.GetCharacters ();
				foreach (DialogueView.DialogueCharacter dc in characters) {
					AdventureCharacterView chr = Adventure.current.view.GetElementByID (dc.logic_ID) as AdventureCharacterView;
					if (chr == null)
						continue;
					if (chr.gameObject == null)
						continue;
					NavMeshAgent nma = chr.gameObject.GetComponent<NavMeshAgent> ();
					if (nma == null)
						continue;

					// The agent is recorded before it is disabled, so a later re-enable covers it.
					_disabledNavMeshAgents.Add (nma);
					nma.enabled = false;
				}
			} catch (Exception) {
				Debug.Log("errore nma POST dialogo");
				CommonBackToMainState();
			}
		}


		public void ReEnableNavMeshAgents()
		{
			foreach ( NavMeshAgent nma in _disabledNavMeshAgents) 
				nma.enabled = true;
		}
		//NEW DIALOGUECONTROLLER
		public void hClickOnPrev(Vector3 coords, EvilGuiComponent cmp){
			// Like the other jump handlers, this one ignores clicks on notJumpable sentences and
			// restarts easing before jumping.
			Debug.Log("PREV");
			if (_dialoguator != null && _dialoguator.dialogue!=null && _dialoguator.dialogue.GetCurrentSentence()!=null && _dialoguator.dialogue.GetCurrentSentence().notJumpable)
				return;
			Adventure.current.ui.DestroyGUIMultipleAnswers();
			EasingManager.play();
			_dialoguator.JumpToPrevSentence();
		}
		
		public void hClickOnPrevPause(Vector3 coords, EvilGuiComponent cmp){
			Debug.Log("PREVPAUSE");
			if (_dialoguator != null && _dialoguator.dialogue!=null && _dialoguator.dialogue.GetCurrentSentence()!=null && _dialoguator.dialogue.GetCurrentSentence().notJumpable)
				return;
			Adventure.current.ui.DestroyGUIMultipleAnswers();
			EasingManager.play();
			_dialoguator.JumpPrevAndPause();
		}
		
		public void hClickOnPlay(Vector3 coords, EvilGuiComponent cmp){
			Debug.Log("PLAY");
			// A paused dialogue resumes only on a jumpable sentence, while pausing is always
			// allowed.
			if(_dialoguator.DialogueIsPaused()){
				if (_dialoguator != null && _dialoguator.dialogue!=null && _dialoguator.dialogue.GetCurrentSentence()!=null && _dialoguator.dialogue.GetCurrentSentence().notJumpable)
					return;
				_dialoguator.ResumeDialogue();
				EasingManager.play();
			}else{
				_dialoguator.PauseDialogue();
				EasingManager.pause();
			}
		}
		
		public void hClickOnNext(Vector3 coords, EvilGuiComponent cmp){
			Debug.Log("NEXT");
			if (_dialoguator != null && _dialoguator.dialogue!=null && _dialoguator.dialogue.GetCurrentSentence()!=null && _dialoguator.dialogue.GetCurrentSentence().notJumpable)
				return;
			EasingManager.play();
			_dialoguator.JumpToNextSentence();
		}

		public void hClickOnNextPause(Vector3 coords, EvilGuiComponent cmp){
			Debug.Log("NEXTPAUSE");
			if (_dialoguator != null && _dialoguator.dialogue!=null && _dialoguator.dialogue.GetCurrentSentence()!=null && _dialoguator.dialogue.GetCurrentSentence().notJumpable)
				return;
			EasingManager.play();
			_dialoguator.JumpNextAndPause();
		}
	} 

	/*CALSS TO MANAGE DIALOGUE CONTROLLER*/
	public class DialogueController
	{
		/// <summary>
		/// Same group name as the buttons' name prefix, and removed as a group in Destroy.
		/// </summary>
		private static string GUIID							= "DIALOGUECONTROLLER";

		private Vector3 _lastInventoryHandlePosition;
		private List<DialogueControllerButton> _buttons = new List<DialogueControllerButton>();

		/// <summary>
		/// Five 32-pixel buttons spaced 45 pixels apart around the screen centre. For a screen
		/// width of 1280 they start at x 535, 580, 625, 670 and 715, with Play in the middle.
		/// </summary>
		public DialogueController(EvilGuiComponent.EvilGuiEvent hClickOnPrev, EvilGuiComponent.EvilGuiEvent hClickOnPrevPause, EvilGuiComponent.EvilGuiEvent hClickOnPlay, 
		                          EvilGuiComponent.EvilGuiEvent hClickOnNext, EvilGuiComponent.EvilGuiEvent hClickOnNextPause){
			//PREV
			_buttons.Add (new DialogueControllerButton ("Prev", "dc_rew", Screen.width / 2 - 105, 5 , hClickOnPrev));
			//PREV_PAUSE
			_buttons.Add (new DialogueControllerButton ("PrevPause", "dc_paus-rew", Screen.width / 2 - 60, 5 , hClickOnPrevPause));
			//PLAY
			_buttons.Add (new DialogueControllerButton ("Play", "dc_pause", Screen.width / 2 - 15, 5 , hClickOnPlay));
			//NEXT_PAUSE
			_buttons.Add (new DialogueControllerButton ("NextPause", "dc_paus-for", Screen.width / 2 + 30, 5 , hClickOnNextPause));
			//NEXT
			_buttons.Add (new DialogueControllerButton ("Next", "dc_for", Screen.width / 2 + 75, 5 , hClickOnNext));

			if(GUIInventory.current != null)
				GUIInventory.current.HideHandler();
		}
		
		public void Destroy(){
			//*** Show Handler after dialogue view!
			if(GUIInventory.current != null)
				GUIInventory.current.ShowHandler();
				
			//DESTROY BUTTONS
			foreach(DialogueControllerButton button in _buttons)
				button.Destroy();
				
			EvilGui.instance().destroyGui(GUIID);
		}
		
		/// <summary>
		/// Toggles only the renderers, so hidden buttons still exist and keep their delegates.
		/// </summary>
		public void SetJumpable(bool jumpable) {
			foreach(DialogueControllerButton button in _buttons) {
				GameObjectUtils.ToggleRendererGameObjectRecursive(button.button.gameObject.transform, jumpable);
			}
		}
	}
	
	public class DialogueControllerButton 
	{
		private static string GUIID			= "DIALOGUECONTROLLER";
		
		public EvilGuiImageButton button;
		
		/// <summary>
		/// Each button is named "DIALOGUECONTROLLER." plus name and uses a 32x32 texture.
		/// </summary>
		public DialogueControllerButton(string name, string textureName, int x, int y, EvilGuiComponent.EvilGuiEvent hOnClick){
			//CREATE BUTTON
			button = EvilGuiImageButton.create(GUIID + "." + name, ResourcesManager.Self.LoadGUICustomTexture(textureName)  as Texture2D  ,x, y, 32,32,32,32);
			
			//DELEGATES
			button.registerDelegate("onMouseEnter", hOver);
			button.registerDelegate("onMouseExit", hOut);
			button.registerDelegate("onMouseUp", hOnClick);
		}
		
		public virtual void hOver(Vector3 coords, EvilGuiComponent cmp)
		{
			// Hover brightens the button to 1.2 times white and starts the flash. hOut sets it
			// back to plain white.
			GameObjectUtils.SetColorOfGameObjectRecursive(Color.white*1.2f, button.gameObject.transform);
			GameObjectUtils.FlashFxOn(button.gameObject);
			//---flash
			Adventure.current.view.selectionManager.Select(this);
		}
		
		/// <summary>
		/// Writes the _FlashI shader value on the button. It does nothing once the button or its
		/// object is gone.
		/// </summary>
		public virtual void FlashFx(float val)
		{
			//---flash
			if(button != null && button.gameObject != null)
				GameObjectUtils.SetFloatMaterialPropertyOfGameObjectRecursive("_FlashI", val, button.gameObject.transform);
		}
		
		public virtual void hOut(Vector3 coords, EvilGuiComponent cmp)
		{
			GameObjectUtils.SetColorOfGameObjectRecursive(Color.white, button.gameObject.transform);
		}
		
		public void Destroy(){}
	}
}
