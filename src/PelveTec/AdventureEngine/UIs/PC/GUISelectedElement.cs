/*
 * Shows one on-screen label naming whatever the player is pointing at: an adventure element, an
 * action or a GUI control. From its per-frame update it also opens the text command input when the
 * player starts typing. Self creates a static instance on first use, and Create replaces any
 * existing one, so one label is live at a time. The three SetSelected methods resolve localized
 * text and pass it to SetText, which applies the prefix and dyslexia rules, fades the label in and
 * manages a background panel. Hide and Show set the shared _hidden flag, which stops element
 * updates, fade progress and input detection.
 */
using System;
using System.Text.RegularExpressions;

using UnityEngine;
using PelveTec.AdventureEngine;


namespace PelveTec.AdventureEngine.UIs.PC {
	public class GUISelectedElement : GUIGadget, IGUI, IGUISelectedElement {

		protected static GUISelectedElement	 _current;
		/// <summary>
		/// Creates the instance on first access, so callers never receive null.
		/// </summary>
		public static GUISelectedElement Self{get{ if(_current == null){Create();} return _current;}}
		
		protected string GUIID; 
		protected EvilGuiLabel _label;
		protected UnityEngine.Color _hiddenColor = new UnityEngine.Color(1,1,1,0);

		#region PROPERTIES
		protected bool _showMainActionIcon = true;
		public bool showMainActionIcon{set{_showMainActionIcon = value;}get{return _showMainActionIcon;}}
		/// <summary>
		/// Splits door item IDs of the form ITEM_Door_&lt;current&gt;_SCENE_&lt;next&gt;. Because
		/// the groups are greedy, currentSceneID runs up to the last "_SCENE_". For example,
		/// "ITEM_Door_Hall_SCENE_Cellar" gives nextSceneID "Cellar".
		/// </summary>
		private Regex REGEX_ITEM_DOOR = new Regex(@"(ITEM_Door_)(?<currentSceneID>(.*))(_SCENE_)(?<nextSceneID>(.*))");
		#endregion

		protected bool _hidden;
		protected string _textPrefix = string.Empty;
		/// <summary>
		/// Keeps hovering over the same element from replaying its audio. SetSelectedAction clears
		/// it, so the next hover over an element plays again.
		/// </summary>
		protected string _lastElementIdAudioPlayed = string.Empty;
	
		public GUISelectedElement() {}
		/// <summary>
		/// Destroys the old instance first, so its GUI is removed before a new one with the same
		/// GUIID is built.
		/// </summary>
		public static GUISelectedElement Create() { if(_current != null) {DestroyCurrent();} _current = new GUISelectedElement(); _current.Initialize(); return _current; }
		public static void DestroyCurrent() { if(_current != null){_current.Destroy();} _current = null; }




		#region WINDOW'S METHODS
		public void Initialize() {
			GUIID = "SelectedElementLabel";

			int baseH = 20;
			// Big layouts double the vertical offset from 20 to 40 and also scale the font by
			// 1.75.
			if(IsBig()) {
				 baseH = 40;
			}
			_label = EvilGuiLabel.create(GUIID+".SELECTEDLABEL", "  ", -AspectRatioScript.offsetX, Screen.height / 2 - baseH, null, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);

			if(MainMenuOptions.Self.GamePlay_Dislessia.selected == 1) {
				 _label.setSkin("SelectedElementLabelDislessia"+GetSmallSuffix());
			}
			else	{
				 _label.setSkin("SelectedElementLabel"+GetSmallSuffix());
			}

			if(IsBig()) {
				 _label.setFontScale(1.75f);
			}
			
			// The UpdaterScript on the label's GameObject calls hUpdate every frame, so typing
			// detection lasts as long as the label does.
			_label.gameObject.AddComponent< UpdaterScript >().OnUpdate += hUpdate;					
		}
		public void Destroy() {
			// Clearing the text first lets SetText remove the dyslexia panel while the GUI still
			// exists. The check below covers the case where SetText returned early.
			SetText(string.Empty);
			EvilGui.instance().destroyGui(GUIID);
			
			// Destroy Dislessia.
			if(MainMenuOptions.Self.GamePlay_Dislessia.selected == 1 &&  _dislessiaPanel != null) {
				 EvilGui.instance().destroyGuiComponent(GUIID,"DislessiaPanel");
				_dislessiaPanel = null;
			}
		}
		#endregion
		
		
		public void SetSelectedAdventureElement(AdventureElementLogic elementLogic) {
			if(_hidden) {return;}
			if(elementLogic == null) {return;}
	
			// Stops a fade still running from the previous text, so it can't keep raising the
			// alpha.
			if(_lastEasing != null) {EasingManager.removeEasing(_lastEasing);}
			string descriptionText = elementLogic.Def.ID;
			string elementDescText = ResourcesManager.Self.GetMainText(LanguageModes.GetTextLangID(), descriptionText);
			// When no localized text exists, the label keeps showing its previous text.
			if(!string.IsNullOrEmpty(elementDescText)) {
				descriptionText = elementDescText;
				SetText(descriptionText);
			}
			
			
			if(showMainActionIcon) {
				// The number of visible actions the current character has on this element picks
				// the pointer icon. Zero clears it, one shows that action's icon, and more than
				// one shows the multiple-actions icon.
				int elementActions = elementLogic.actions.GetAllActionForSourceWithoutHidden(AdventureLogicUtils.Self.currentCharacterElement.Def.ID).Count;
				if(elementActions == 0) {
					GUIMousePointer.Self.SetActionIcon(null);
					GUIMousePointer.Self.SetMultipleActionIcon(false);
				}
				if(elementActions == 1) {
					GUIMousePointer.Self.SetActionIcon(elementLogic.actions.GetAllActionForSourceWithoutHidden(AdventureLogicUtils.Self.currentCharacterElement.Def.ID)[0].actionID);
				}
				if(elementActions > 1) {
					GUIMousePointer.Self.SetMultipleActionIcon(true);
				}
			}
			if(elementLogic.Def.ID != _lastElementIdAudioPlayed) {
				float silenceDelay =  AdventureAccessibility.PlayElementAudio(elementLogic);
				// Check if exist more than a single action for element.
				if(elementLogic.actions.GetAllActionForSourceWithoutHidden(AdventureLogicUtils.Self.currentCharacterElement.Def.ID).Count > 1 && silenceDelay > 0) {
					// The easing serves as a timer. The multiple-actions cue plays silenceDelay/5
					// seconds later, so a delay of 2 gives 0.4 s.
					Easing.easeFloat(0,1,silenceDelay/5,EasingType.Linear).setOnEasingComplete(	() => {
						AdventureAccessibility.PlayMultiActions();
					});
				}
			}
			// Recorded even when no audio was played.
			_lastElementIdAudioPlayed = elementLogic.Def.ID;

		}
		public void SetSelectedAction(ActionLogic actionLogic) {
			string elementId = actionLogic.parent.parentElement.Def.ID;
			string actionId = actionLogic.actionID;
			// The description key is "ACTION_" plus the action ID, looked up for the element that
			// owns the action.
			SetText(ResourcesManager.Self.GetActionDescription(LanguageModes.GetTextLangID(), "ACTION_"+actionId, elementId));
			_lastElementIdAudioPlayed = string.Empty;
		}
		public void SetSelectedGUI(IGUI gui) {
			string guiText = gui.GetLabel();
			if(string.IsNullOrEmpty(guiText)) {
				
			}
			string buttonText =  gui.GetLabel();	
			// An empty label leaves the current text in place, but the GUI audio still plays.
			if(buttonText != string.Empty) {SetText(buttonText);}
		
			AdventureAccessibility.PlayGUIAudio(gui);
		}
		public void SetText(string text) {
			if(_lastText == text) {return;}
			if(LanguageModes.isTextOn == false) {return;}
			// The label goes fully transparent before the new text is set. With non-empty text,
			// the easing below fades it back in from alpha 0 to 1 over 0.3 s.
			_label.setColor(new UnityEngine.Color(1,1,1,0));
			// SE TEXT PREFIX IS ACTIVE MAKE FIRST CHARACTER LOWER CASE
			if(!string.IsNullOrEmpty(_textPrefix)) {
				// Lowercases the first character so the text reads on from the prefix; for
				// example, prefix "Use " plus "Key" gives "Use key".
				text = CommonUtils.FirstCharacterToLower(text);
			}
			string tText = _textPrefix + text;
			
			// Force all upper case in dislessia mode.
			if(MainMenuOptions.Self.GamePlay_Dislessia.selected == 1) {
				tText = tText.ToUpper();
			}
			
			if(PelveTec.AdventureEngine.AdventureConfig.AccessibilityToggle == true) {
				// With the accessibility toggle on, the label shows nothing. The fade and the
				// dyslexia panel still depend on the original text.
				tText = string.Empty;
			}
			
			_label.setText(tText);
			
			
			if(!string.IsNullOrEmpty(text)) {
				_lastEasing = Easing.easeFloat(0,1,0.3f,EasingType.InOutCubic).setOnEasingProgressFloat((es,val) =>  {
					if(_hidden) {return;}
					if(_label != null) {
						_label.setColor(new UnityEngine.Color(1,1,1,val));
					}
				});
			}


			// Dislessia
			if(_dislessiaPanel != null && string.IsNullOrEmpty(text)) {
					// Empty text removes the dyslexia background. Non-empty text creates it only
					// if dyslexia mode is on and no panel exists yet.
					EvilGui.instance().destroyGuiComponent(GUIID,"DislessiaPanel");
					 _dislessiaPanel = null;
			}
			else if(!string.IsNullOrEmpty(text)) {
				CreateDislessiaBG();
			}
		}
		public void SetTextAlpha(float alpha) {
			if(_label != null) {
				_label.setColor(new Color(1,1,1,alpha));
			}
		}
		public void Hide() {
			_hidden = true;
			// The fade callback checks _hidden, so a fade in progress can't bring the label back.
			_label.setColor(_hiddenColor);

			// Hide inputtextcommandgui to avoid bad interaction.
			Adventure.current.ui.GetGUITextCommandInput().Hide();
		}
		public void Show() {
			_hidden = false;
			// Show doesn't restore the alpha. The label becomes visible again with the next
			// SetText fade.
			CreateDislessiaBG();
		}
		
		private EvilGuiPanel _dislessiaPanel;
		private void CreateDislessiaBG() {
			if(MainMenuOptions.Self.GamePlay_Dislessia.selected == 1 && _dislessiaPanel == null) {
				// A full-width panel 256 pixels high at Screen.height-64, made at most once until
				// it is destroyed.
				_dislessiaPanel = EvilGuiPanel.create(GUIID+".DislessiaPanel",0,Screen.height-64,Screen.width,256); 
				_dislessiaPanel.setSkin("DislessiaPanel");
			}
		}
		
		protected Easing _lastEasing;
		protected string _lastText;

		
		
		public void hUpdate() {
			if(_hidden) {return;}
			CheckTextInputBegin();
		}
		
		

		private float _time;
		/// <summary>
		/// _time keeps growing and is never reset, so input is ignored only during the first
		/// second. After that, a first character of Escape (27), backspace (8) or a digit (48–57)
		/// is ignored. Any other non-whitespace input opens the command input with an empty start
		/// string.
		/// </summary>
		private void CheckTextInputBegin() {
			_time += Time.deltaTime;
			if(_time < 1) {return;}
			string ig = Input.inputString;
			if(ig.Length > 0) {
				int c = (int)ig[0];
				if(c == 27) { return;}
				if(c == 8) { return;}
				if(c >= 48 && c <58) {return;}			
			}

			if(ig.Length > 0 && ig.Trim() != string.Empty) {
				ShowTextInput();
			}
		}
		private void ShowTextInput() {
			Adventure.current.ui.GetGUITextCommandInput().SetStartString(string.Empty);
			Adventure.current.ui.GetGUITextCommandInput().Show();
		}
		
		
		/// <summary>
		/// Reduces a door ID to its target scene ID and removes every "ITEM_bt".
		/// </summary>
		protected string PreTranslate(string text) {
			Match m = REGEX_ITEM_DOOR.Match(text);
			if(m.Success) {
				text = m.Groups["nextSceneID"].Value;
			}
			text = text.Replace("ITEM_bt",string.Empty);
			return text;	
		}
		
		void AccessibiltyAudio(string accessibiltyID) {
		}


		#region PROPERTIES
		/// <summary>
		/// Write-only; SetText reads it.
		/// </summary>
		public string textPrefix{set{_textPrefix = value;}}
		#endregion
	}
}
