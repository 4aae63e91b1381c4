/*
 * Presents a single on-screen command-line panel backed by the platform touch-screen keyboard, and
 * turns typed text into character actions. A static slot holds the one live instance: Create
 * destroys the previous one, builds a new one and sets its GUI id. Show builds the widgets, opens
 * the keyboard and slides the panel in. From then on the updater component calls Update every
 * frame, which mirrors the keyboard text, refreshes the suggestion hint through
 * PreProcessInputText and treats the keyboard turning done as Enter. Entered text goes first to
 * SpecialWords and then to a TextCommandInput2 parser, and a failed command makes the character
 * speak a random generic line; ProcessInputText, run from Show, matches text with regexes built
 * from synonym lists that SyncActionElementsBind rebuilds.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using PelveTec.Accessibiliy;
using PelveTec.AdventureEngine.ViewModes.Default;
using UnityEngine;


namespace PelveTec.AdventureEngine.UIs.PC
{
	/// <summary>
	/// Text command input panel.
	/// </summary>
	public class GUITextCommandInput : GUIGadget, IGUI,IGUITextCommandInput
	{
		/// <summary>
		/// The only reference to the live panel; Create and DestroyCurrent replace or clear it, and
		/// current can return null.
		/// </summary>
		protected static GUITextCommandInput _lastGUICommandInput =null;

		/// <summary>
		/// Gets the current instance.
		/// </summary>
		/// <value>The current.</value>
		public static GUITextCommandInput current
		{
			get
				{
				return _lastGUICommandInput;
				}
		}

		/// <summary>
		/// Creates this instance.
		/// </summary>
		public static GUITextCommandInput Create()
		{
			// Every instance uses the same GUIID, so destroying the previous panel first keeps
			// only one set of widgets alive.
			DestroyCurrent();
			_lastGUICommandInput = new GUITextCommandInput();
			_lastGUICommandInput.Initialize();
			return _lastGUICommandInput;
		}

		public static void DestroyCurrent()
		{

			// Calling this with no live instance does nothing.
			if(_lastGUICommandInput!=null)
			{
				_lastGUICommandInput.Destroy();
				_lastGUICommandInput=null;
			}
		}
		/// <summary>
		/// Prefix of every widget name; Destroy removes the GUI by this id, so Initialize must set
		/// it before CreateGUI or Destroy run.
		/// </summary>
		protected string GUIID;
		public EvilGuiPanel _container;
		public EvilGuiText _inputText;
		public EvilGuiLabel _suggestText;
		protected UpdaterScript _updater;
		

		bool _autoCompletionToggle=true;

		/// <summary>
		/// Text put into both the field and the keyboard on each Show; SetStartString must be
		/// called before Show to take effect.
		/// </summary>
		protected string _startString=string.Empty;

		/// <summary>
		/// Initialize.
		/// </summary>
        public void Initialize()
        {
			GUIID =("GUICommandInputContainer");
			AdventureAccessibility.ResetTextInput();		
		}

		/// <summary>
		/// Creates the GUI.
		/// </summary>
		protected void CreateGUI()
		{
			// CreateGUI runs on every Show, so existing widgets are destroyed and their references
			// dropped, letting the new ones replace rather than duplicate them.
			if (_container != null)
			{
				Destroy();
				_container=null;
				_inputText=null;
				_suggestText=null;
			}

			// The panel starts 64 pixels left of the screen and is 128 pixels wider than it, so
			// its side edges stay off-screen; its y is overwritten later by the Show animation.
			_container = EvilGuiPanel.create(GUIID+(".CommandInputBlackpanelDown"),-64,Screen.height-192, Screen.width+128,80,null,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Left);
			_container.setSkin("AnswerButton");
			Vector3 scale=_container.gameObject.transform.localScale;
			// Negating only the z scale mirrors the panel along depth while leaving its x and y
			// size unchanged.
			scale.z=-scale.z;
			_container.gameObject.transform.localScale=scale;

			_inputText=EvilGuiText.create(GUIID+(".CommandInputText"),_startString,AspectRatioScript.offsetX+70,80, Screen.width-128, 32,_container,EvilGuiComponent.Align.Middle,EvilGuiComponent.Align.Left);
			_inputText.setSkin("InputText");
			// The updater sits on the input text's GameObject and goes away with the widgets;
			// while it is enabled its OnUpdate drives Update each frame.
			_updater=_inputText.gameObject.AddComponent<UpdaterScript>();
			_updater.OnUpdate+=Update;

			// The suggestion label is parented to the cursor, so the hint tail is drawn at the
			// cursor position, right after the typed text.
			_suggestText=EvilGuiLabel.create(GUIID+(".CommandSuggestedText"),string.Empty,0,-4,_inputText.cursorScript,EvilGuiComponent.Align.Middle,EvilGuiComponent.Align.Left);
			_suggestText.setSkin("InputTextSuggestion");


		}

		/// <summary>
		/// Forces the focus.
		/// </summary>
		public void ForceFocus()
		{
			// Update calls this every frame, so the field takes focus back each frame.
			_inputText.setFocus();
			_inputText.focus(_inputText);
			_inputText.hasfocus=true;
		}

		/// <summary>
		/// Update.
		/// </summary>
		public void Update()
		{
			ForceFocus();
            // The view state decides visibility: outside the text-input state the panel hides, and
            // Hide also disables the updater, so Update stops until the next Show.
            if (!(((AdventureView_Default)Adventure.current.view).StateManager.Current is AdventureView_Default_State_InputText))
            {
                Hide();
            }
            else
            {
                Show();
             
            }
            // The accessibility manager is switched off while the visible field has focus and back
            // on once the field loses focus.
            if (_inputText.hasfocus)
            {
                if (!_hidden)
                    AccessibilityManager.Active = false;
            }
            else
                AccessibilityManager.Active = true;
           
                // The keyboard is the source of the text: the field is overwritten with the
                // keyboard's text every frame, which needs touchScreenKeyboard to have been opened
                // by Show.
                _inputText.text = GUITextCommandInput.touchScreenKeyboard.text;

                // The label shows the raw text, but the text used for parsing has each apostrophe
                // replaced by a space; for example "it's" is shown as typed and parsed as "it s".
                _inputText.labelScript.text = _inputText.text;
                _inputText.text = _inputText.text.Replace("'", " ");

            

            if (_inputText.text == string.Empty)
            {
                AdventureAccessibility.ResetTextInput();
            }
			inputString = _inputText.text;
            // Speech, refresh and parsing run only on the frame the text changes, not on every
            // frame.
            if (inputString != _lastInputString)
            {
                AdventureAccessibility.PlayChar(inputString);
                _lastInputString = inputString;
                _inputText.onSkinChange();
                _inputText.refresh();
                // With pressedEnter false the parser only recomputes the hint, and no command
                // runs.
                PreProcessInputText(inputString, false);

                if (!string.IsNullOrEmpty(hint))
                {
                    // Only the part of the hint beyond the typed text is shown: with "op" typed
                    // and the hint "open door", Substring(2, 7) gives "en door".
                    _suggestText.setText(hint.Substring(_inputText.text.Length, hint.Length - _inputText.text.Length));
                }
                else
                {
                    _suggestText.setText(string.Empty);
                }

            }


            bool keyboardDone = GUITextCommandInput.touchScreenKeyboard.done;
            // This is edge detection, so Enter fires once on the frame the keyboard becomes done
            // and not on every frame it stays done.
            if (keyboardDone && !_lastKeyboardDone)
            {
                hPressEnter(Vector3.zero, null);
            }
            _lastKeyboardDone = keyboardDone;
           
			
		}

		



		public void Destroy() 
		{

			EvilGui.instance().destroyGui(GUIID);

		}



        /// <summary>
        /// On press enter
        /// </summary>
        /// <param name="coords">Coords.</param>
        /// <param name="cmp">Cmp.</param>
        public void hPressEnter(Vector3 coords, EvilGuiComponent cmp)
		{
			Debug.LogWarning ("PRESS ENTER"+_hidden);
            // While hidden, Enter is ignored, so commands run only from a visible panel.
            if (_hidden)
                return;
           
			Debug.Log ("-->"+_inputText.text+"<--");
			_inputText.setFocus ();
			// A full parse that may execute the command; after it the field is cleared and focus
			// is forced again.
			PreProcessInputText (_inputText.text, true);
			_inputText.setText (string.Empty);

            ForceFocus();


		}


		/// <summary>
		/// On focus
		/// </summary>
		/// <param name="coords">Coords.</param>
		/// <param name="cmp">Cmp.</param>
		public void hFocus(Vector3 coords, EvilGuiComponent cmp)
		{
		}
		/// <summary>
		/// Sets start string
		/// </summary>
		public void SetStartString(string startString)
		{
			_startString=startString;
		}

        /// <summary>
        /// Starts true so the first Show goes ahead; Show and Hide return early when already in the
        /// target state, so repeated calls have no effect.
        /// </summary>
        protected bool _hidden = true;
        public bool hidden
        {
            get
            {
                return _hidden;
            }
        }
        /// <summary>
        /// Show this instance.
        /// </summary>
        public void Show()
        {
            if (_hidden == false)
                return;

            ((AdventureView_Default)Adventure.current.view).ChangeState<AdventureView_Default_State_InputText>();
            CreateGUI();
            // Each Show opens a new keyboard seeded with the start string; Update reads this
            // keyboard from then on.
            touchScreenKeyboard = TouchScreenKeyboard.Open(_startString);



            _inputText.text = _startString;
            // Syncing the last-seen text means Update does not treat the start string as a new
            // edit.
            _lastInputString = _inputText.text;
            _inputText.onSkinChange();
            _inputText.refresh();
            // The start string goes through the regex matcher with pressedEnter false, which only
            // feeds accessibility cues and the autocompletion list and never fires an action or
            // the generic reply.
            ProcessInputText(_startString, false);
            AdventureAccessibility.ResetTextInput();
            AdventureAccessibility.PlayChar(_inputText.text);

            _hidden = false;
            int targetY = 128;
            // The panel slides from 256 pixels below the screen bottom to y 128 over 0.75 seconds;
            // progress values are truncated to int, so the completion handler sets the exact
            // target, and only the progress handler checks for a destroyed panel.
            Easing.easeFloat(Screen.height + 256, targetY, 0.75f, EasingType.OutElasticTiny).setOnEasingProgressFloat(
                delegate(Easing es, float val)
                {
                    if (_container != null)
                        _container.y = (int)val;
                }).setOnEasingComplete(delegate()
                {
                    _container.y = targetY;
                });

            // The Enter handler is registered only while the panel is shown; Hide unregisters it.
            _inputText.registerDelegate ("onPressEnter", hPressEnter);
            _updater.enabled=true;
        }



        /// <summary>
        /// Hide this instance.
        /// </summary>
        public void Hide()
        {
			if(_hidden==true)return;
            _hidden = true;
            // The panel slides from its current y to below the screen over 1.5 seconds; its
            // widgets stay alive until the next CreateGUI or Destroy.
            Easing.easeFloat(_container.y, Screen.height+256, 1.5f, EasingType.OutElasticSmall).setOnEasingProgressFloat(
                delegate(Easing es, float val)
                {

                    if (_container != null)
                        _container.y = (int)val;
                });
            _inputText.registerDelegate("onPressEnter",null);
            // Disabling the updater stops Update, so a hidden panel no longer polls the keyboard.
            _updater.enabled = false;
        }

		string inputString = string.Empty;
		string _lastInputString = string.Empty;
		bool _lastKeyboardDone = false;



		/// <summary>
		/// Maps each action's synonym entry to the synonym entries of every element that offers
		/// that action; SyncActionElementsBind rebuilds it on each call.
		/// </summary>
		protected Dictionary<GUITextCommandInput.Synonimus, List<GUITextCommandInput.Synonimus>>_actions_elements_synonimus_bind = new Dictionary<Synonimus, List<Synonimus>>();
		protected List<string> autocompletionString = new List<string>();
		TextCommandInput2 tci;
		/// <summary>
		/// Suggestion filled by TextCommandInput2.ParseCommand; when it is null or empty no
		/// suggestion is shown.
		/// </summary>
		string hint;
		Dictionary<string, GUITextCommandInput.Synonimus> _actionsSynonimus = new Dictionary<string, Synonimus>();
		/// <summary>
		/// Element synonym cache that survives syncs: it is created once and never cleared, so an
		/// element's text is read only the first time that element is seen.
		/// </summary>
		Dictionary<string, GUITextCommandInput.Synonimus> _elementSynonimus;
		string selectedLangID;
		bool _firstTime;
		string elementID;
		/// <summary>
		/// key is an element or action ID; csv holds its localized alternatives with commas turned
		/// into '|', so it can be placed directly into a regex alternation.
		/// </summary>
		public class Synonimus
		{
			public string key;
			public string csv;
			public string[] words;
			public Synonimus()
			{

			}
		}

		/// <summary>
		/// IDs of elements in the current scene whose current state script has a condition
		/// containing "USEON"; the csv holds their synonyms joined by '|', followed by the current
		/// character's ID.
		/// </summary>
		List<string> _elementSynonimus_useOn = new List<string>();
		string _elementSynonimus_useOn_csv = string.Empty;

        protected void PreProcessInputText(string inputText, bool pressedEnter)
        {
			if (SpecialWords (inputText, pressedEnter))
				return;
			// The parser is rebuilt only when the text language differs, so a language switch
			// takes effect on the next parse.
			if(tci==null || tci.currentLang!=LanguageModes.GetTextLangID())
				tci = new TextCommandInput2();
			tci.currentLang=LanguageModes.GetTextLangID();
			tci.ParseCommand(inputText,out hint);
		    // Execution is tried only on Enter, and a false result brings the generic reply.
		    if (pressedEnter &&!tci.ExecuteCommand())
                 Rgn(pressedEnter);
        }

		/// <summary>
		/// Processs the input text.
		/// </summary>
		/// <param name="inputText">Input text.</param>
		/// <param name="pressedEnter">If set to <c>true</c> pressed enter.</param>
		protected void ProcessInputText(string inputText, bool pressedEnter)
		{
			// Special words handle the whole input and skip the matcher.
			if (SpecialWords (inputText, pressedEnter))
				return;


			
			SyncActionElementsBind ();
			autocompletionString = new List<string> ();
			int debugCount= 0;
			foreach(GUITextCommandInput.Synonimus act_synonimus in _actions_elements_synonimus_bind.Keys)
			{
				if(string.IsNullOrEmpty(act_synonimus.csv))continue;
				// The csv is inserted as raw regex alternation, so each synonym is read as a
				// pattern: with "open|unlock", the text "please open door" matches.
				string pattern= @".*(?<actionID>("+act_synonimus.csv+@")).*";
				Regex rx = new Regex(@pattern);
				Match match = rx.Match(inputText);
				// Each action's words go into the autocompletion list until the first matching
				// action, which resets the list so that it then holds only words related to
				// matched actions.
				autocompletionString.AddRange(act_synonimus.csv.Split('|'));

				
				if(match.Success)
				{
					AdventureAccessibility.PlayTextInputAction(act_synonimus.key);
					if(debugCount==0 )
						autocompletionString  = new List<string> ();
					debugCount++;
                    List<Synonimus> action_synonimus = _actions_elements_synonimus_bind[act_synonimus];

                    // Elements are used only if they exist and lie in the same scene as the parent
                    // of the current character.
                    AdventureSceneLogic currentScene =AdventureLogicUtils.Self.currentCharacterElement.parent as AdventureSceneLogic;
                    foreach (Synonimus element_synonimus in action_synonimus)
					{
						if(string.IsNullOrEmpty(element_synonimus.csv))continue;

						AdventureElementLogic element=Adventure.current.logic.GetElementByID(element_synonimus.key);
						if(element!=null)
						{
                            if (AdventureLogicUtils.Self.FindFirstParentOfType<AdventureSceneLogic>(element) != currentScene)
                                continue;
						}
                        else
                        {
                            continue;
                        }
						Synonimus _syn=element_synonimus;

						// Action words must come before element words: "open door" matches, while
						// "door open" does not.
						string pattern2= @".*(?<actionID>("+act_synonimus.csv+@")).*(?<elementID>("+_syn.csv+@"))";
						Regex rx_2 = new Regex(@pattern2);
						Match match_2 = rx_2.Match(inputText);
						if(match_2.Success)
						{
							AdventureAccessibility.PlayTextInputElement(element_synonimus.key);

							autocompletionString.AddRange(element_synonimus.csv.Split('|'));

					        AdventureElementLogic wordtargetElement=null;

							// For DRAG a third pattern looks for a use-on item and a target in
							// either order; the matched use-on text picks the item to drop.
							if(act_synonimus.key=="DRAG")


							{

								string pattern3= @".*(?<actionID>("+act_synonimus.csv+@")).*(?<elementID>("+_elementSynonimus_useOn_csv+@")).*(?<elementTargetID>("+_syn.csv+@"))";
								Regex rx_3 = new Regex(@pattern3);
								Match match_3 = rx_3.Match(inputText);
								bool success3=false;
								if(match_3.Success)
								{
									success3=true;
								}
								else
								{
									 pattern3= @".*(?<actionID>("+act_synonimus.csv+@")).*(?<elementTargetID>("+_syn.csv+@")).*(?<elementID>("+_elementSynonimus_useOn_csv+@"))";
									rx_3 = new Regex(@pattern3);
									match_3 = rx_3.Match(inputText);
									if(match_3.Success)
									{
										Debug.Log("YEAH");
										success3=true;
									}
								}
								if(success3)
								{

									autocompletionString.AddRange(_elementSynonimus_useOn_csv.Split('|'));
									string match3value= match_3.Groups["elementID"].Value;
					
									AdventureElementLogic match3valueElementLogic=null;
                                    foreach (string itemtouseon in _elementSynonimus_useOn)
                                    {
                                        	
                                        // The first use-on element whose csv contains the matched
                                        // text, as a substring, becomes the dropped item.
                                        if (_elementSynonimus[itemtouseon] != null && _elementSynonimus[itemtouseon].csv.Contains(match3value))
                                        {
                                            match3valueElementLogic = Adventure.current.logic.GetElementByID(itemtouseon);
										    break;
                                        }




                                    }

                                    if (match3valueElementLogic != null)
                                    {
										Debug.Log(">"+_elementSynonimus_useOn_csv+"<elementTargetID= "+element_synonimus.key+" __ "+match3valueElementLogic);
                                        if (pressedEnter)
                                            wordtargetElement = match3valueElementLogic;
                                    }
									
								}
							}

					
						
							

							// On Enter the element's action with the matched action key is fired
							// by the current character after its running commands stop; if there
							// is a drop target and the view is dragging items, the item is dropped
							// on it.
							if(pressedEnter)
							{
							
								inputString=string.Empty;
								ActionLogic actionFired = element.actions.GetActionByID(act_synonimus.key);
							
								if(actionFired!=null)
								{
									AdventureElementLogic ale = (AdventureElementLogic)((AdventureCharacterLogic)AdventureLogicUtils.Self.currentCharacterElement);
									actionFired.sourceID = ale.Def.ID;
									((AdventureCharacterLogic)ale).commandManager.StopAllCommands();
									((AdventureCharacterLogic)ale).commandManager.FireAction(actionFired);

									AdventureAccessibility.PlayActionAudio(actionFired);
                                    AdventureAccessibility.PlayBell();
									
									if(wordtargetElement!=null)
									{
                                        AdventureView_Default of = (AdventureView_Default)Adventure.current.view;
                                        if (of.StateManager.Current is AdventureView_Default_State_DraggingItems)
                                        {
                                            ((AdventureView_Default_State_DraggingItems)of.StateManager.Current).DropDo(wordtargetElement);
                                        }
									}

									return;
								}
								else  
								{
									Rgn(pressedEnter);
								}
							}

                            // The first element that matches ends the scan whether or not an
                            // action fired; without Enter the call to Rgn does nothing.
                            Rgn(pressedEnter);

							return;
						}
                        else
                        {
							// Elements that do not match still add their words to the suggestions.
							autocompletionString.AddRange(_syn.csv.Split('|'));

                        }
					
					}



				}


			}
            // Reached when no action and element pair matched.
            Rgn(pressedEnter);
             
		}

        private  void Rgn(bool pressedEnter)
        {
			// The generic reply is only given on Enter.
			if(pressedEnter==false)return;
			Debug.Log ("REAZIONE GENERICA NEGATIVE");
            int maxRand = 4;
			// The integer Range excludes its maximum, so randRand is 1, 2 or 3 and the spoken keys
			// are "rgn1" to "rgn3".
			int randRand = UnityEngine.Random.Range(1, maxRand);
            Adventure.current.view.Talk(AdventureLogicUtils.Self.currentCharacterElement,"rgn" + randRand, "rgn" + randRand);
        }
		/// <summary>
		/// Syncs the action elements bind.
		/// </summary>
		public void SyncActionElementsBind()
		{
			// Action maps are rebuilt on every call, while the element cache is kept.
			_actions_elements_synonimus_bind = new Dictionary<Synonimus, List<Synonimus>>();
			_actionsSynonimus = new Dictionary<string, Synonimus>();

			if (_elementSynonimus				 == null)
			{
				_elementSynonimus = new Dictionary< string, Synonimus>();
				_firstTime=true;
			}	
			else
			{
				_firstTime=false;

			}


			selectedLangID = LanguageModes.currentDialogueText.GetLangID ();

            AdventureSceneLogic currentScene = AdventureLogicUtils.Self.currentSceneElement;
			_elementSynonimus_useOn = new List<string> ();
			_elementSynonimus_useOn_csv= string.Empty;
            foreach (AdventureElementLogic element in Adventure.current.logic.elementsByID.Values)
            {
				elementID = element.Def.ID;
				Synonimus syn_element;
				if (!_elementSynonimus.ContainsKey(elementID))
				{
					syn_element = new Synonimus();
					syn_element.key=element.Def.ID;
					// The element's localized text with commas replaced by '|', so "door,gate"
					// becomes "door|gate".
					syn_element.csv = ResourcesManager.Self.GetText( selectedLangID, elementID).Replace(",","|");
					_elementSynonimus[elementID]=syn_element;
				}
				else
				{
					syn_element = _elementSynonimus[element.Def.ID];

				}
					
                
                // Actions of every element are bound whatever its scene; the scene filter below
                // only limits the use-on list.
                foreach (ActionLogic action in element.actions.GetAllActions())
                {
				    Synonimus syn_action;
					if(!_actionsSynonimus.ContainsKey(action.actionID))
					{

						syn_action=new Synonimus();
						syn_action.key=action.actionID;
						_actionsSynonimus[action.actionID]=syn_action;
						syn_action.csv=ResourcesManager.Self.GetText( LanguageModes.currentDialogueText.GetLangID(), "ACTION_"+action.actionID).Replace(",","|");
						_actions_elements_synonimus_bind[syn_action]=new List<Synonimus>();

					}
					else
					{
						syn_action=_actionsSynonimus[action.actionID];
					}
					_actions_elements_synonimus_bind[syn_action].Add(syn_element);
					
                }

				if(element==null)
					continue;
                AdventureSceneLogic elementScene = AdventureLogicUtils.Self.FindFirstParentOfType<AdventureSceneLogic>(element);
                if (elementScene != currentScene)
                    continue;
					
				if(element.StateManager.Current is StateScriptableObjectState)
				{
					StateScriptableObjectState state =  (StateScriptableObjectState)element.StateManager.Current;
					
					if(state.Def.Script!=null)
					{
						foreach(PelveTec.XMLScript.ScriptConditionDef condition in state.Def.Script.GetAllConditionsInPlainList())
						{
							// A substring test on the condition expression; the first matching
							// condition adds the element once and ends the loop.
							if(condition.Expression.Contains("USEON"))
							{
								_elementSynonimus_useOn.Add(element.Def.ID);
								_elementSynonimus_useOn_csv+=(syn_element.csv+"|");
								
								break;
							}
							
						}
					}
				}
				
			}

			if (_elementSynonimus_useOn_csv.Length > 0)
			{
				// The trailing '|' left by the last append separates the character's ID, so the
				// character itself can match as a use-on item.
				_elementSynonimus_useOn_csv+=AdventureLogicUtils.Self.currentCharacterElement.Def.ID;
			}
		}

		private bool SpecialWords(string inputText, bool enter)
        {
			// Input is lowercased and matched anywhere as substrings, and special words are only
			// checked on Enter.
			inputText = inputText.ToLower ();
			if (enter)
			{
				if (IsDreamCheat(inputText))
				{
                    // Moves the current character under a fixed scene element.
                    Adventure.current.logic.GetElementByID("SCENE_AMDREAM01").AddChild(AdventureLogicUtils.Self.currentCharacterElement);
					return true;
				}
				if (IsSpecialWord_Help(inputText))
				{
					// Advances the interactive novel by one step.
					AdventureMainState_Game.MakeOneStepOfInteractiveNovel();
					return true;
				}
				if (IsSpecialWord_Back(inputText))
				{
					// Back words are recognized only while a minigame is active; the minigame
					// exits only if it is an InteractiveBackGround, yet the input is consumed
					// either way.
					if(MiniGame.current is InteractiveBackGround)
                        ((InteractiveBackGround)MiniGame.current).Exit();
					return true;


                   
                    
				}

			}
			return false;
		}
		private bool IsSpecialWord_Help(string inputText)
		{
			if (inputText.Contains("aiuto") || inputText.Contains("auxilium") || inputText.Contains("help"))
				return true;
			return false;
		}
		private bool IsSpecialWord_Back(string inputText)
        {
            if (MiniGame.current == null)
                return false;
			if (inputText.Contains("exit") || inputText.Contains("escape")  || inputText.Contains("back") || inputText.Contains("esci") || inputText.Contains("indietro"))
				return true;
			return false;
		}

		private bool IsDreamCheat(string inputText)
        {
            // The cheat word is recognized only outside the demo version.
            if (AdventureConfig.Self.IsNotDemoVersion())
            {

                if (inputText.Contains("bidibibodibibu"))
                    return true;
            }

			return false;

		}


		/// <summary>
		/// Shared by all instances; Show opens it, and Update reads its text and done flag every
		/// frame.
		/// </summary>
		public static TouchScreenKeyboard touchScreenKeyboard;
	}
}
