/*
 * Represents one save slot in the pause menu's list: a button labelled with the slot name that
 * opens a text field for renaming when clicked. Slot names live in PlayerPrefs as one
 * separator-joined string. Each button reads its own entry by index, and SaveNameToPlayerPrefs
 * rewrites the whole string from every button's text. A per-frame Update, driven by an
 * UpdaterScript on the button, mirrors typed text into the label. On Return it saves the names and
 * calls hSaveConfirm on the current pause menu. The chosen slot reaches GUIPause through
 * selectedSaveSlot.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

namespace PelveTec.AdventureEngine.UIs.PC 
{
	public class GUISaveButton : GUIGadget
	{
	    public EvilGuiButton button;
        protected AccessibileSelectablePauseElement accessibleScript;
		public string GUIID;
        public int index;
        /// <summary>
        /// Shared with GUIPause and every sibling slot. It is used to close sibling fields and to
        /// rebuild the stored names string.
        /// </summary>
        public List<GUISaveButton> buttonList;
	    public EvilGuiComponent guiParent;
        protected EvilGuiText _inputText;
        public EvilGuiComponent.Align align = EvilGuiComponent.Align.Middle;
        /// <summary>
        /// Name last loaded from PlayerPrefs, used as the fallback when the field is emptied.
        /// </summary>
        protected string slotName;
	    protected Color _textColor = Color.white;
	    protected Color _textColorOver = new Color(1, 0.75f, 0);
        /// <summary>
        /// Name for this slot. It starts as the empty-slot placeholder and is overwritten from the
        /// label at the end of each Update.
        /// </summary>
        public string text = ResourcesManager.SAVESYSTEMKEYS_EMPTYSLOTNAME;
        /// <summary>
        /// Text from the previous Update frame while the field is open.
        /// </summary>
        public string oldText = string.Empty;

		#region re-sync functions
		public static GUISaveButton Create(string GUIID, int index, List<GUISaveButton> buttonList, EvilGuiComponent guiParent, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(EvilGuiComponent.Align.Middle)] EvilGuiComponent.Align align) 
		{
			var obj = new GUISaveButton();
			obj.GUIID = GUIID;
	        obj.index = index;
	        obj.buttonList = buttonList;
	        obj.guiParent = guiParent;
	        obj.align = align;
	        obj.Initialize();
	        
			return obj;
		}
		#endregion
		
		public void Initialize()
		{
		    // E.g. width 1920 gives 1344. Side columns lose 50, and small layouts add 32 to width
		    // and 25 to height. Height is 60 scaled by screen height over 568.
		    var w = (int)((Screen.width / 2f - 64) * 1.5f);
            if (align != EvilGuiComponent.Align.Middle)
            {
                w -= 50;
            }
		    var h = (int)(60f * GUIPause.aspectratiobutton);

            if (IsSmall())
            {
                h += 25;
                w += 32;
            }

            // Created at 0,0 inside the parent, and GUIPause animates y afterwards. The index in
            // the name keeps each slot's widget name distinct.
            button = EvilGuiButton.create(GUIID + "." + GUIID + "SaveButton" + index, "Save Slot", 0,0, w, h, guiParent, EvilGuiComponent.Align.Middle, align);
            button.setSkin("AnswerButton" + GetSmallSuffix());
            button.registerDelegate("onMouseDown", hClickDown);
            button.registerDelegate("onMouseUp", hClickUp);
            button.registerDelegate("onMouseEnter", hEnter);
            button.registerDelegate("onMouseExit", hExit);

            accessibleScript = button.gameObject.AddComponent<AccessibileSelectablePauseElement>();
		    accessibleScript.layer = AdventureViewNames.ACCESSIBILITYLAYER_PAUSE;

		    accessibleScript.OnSelect += Rollover;
		    accessibleScript.OnDeSelect += Rollout;
		    accessibleScript.OnOk += ClickUp;

		    accessibleScript.Initialize();

		    PelveTec.Accessibiliy.AccessibilityManager.currentFocusManager.SetCurrent(accessibleScript);
		    PelveTec.Accessibiliy.AccessibilityManager.Active = true;

		    // Runs Update every frame while the button's game object exists.
		    button.gameObject.AddComponent<UpdaterScript>().OnUpdate += Update;

		    SyncToPlayerPrefs();
		}
		
		public void SyncToPlayerPrefs()
		{
            string savedNames = PlayerPrefs.GetString(ResourcesManager.SAVESYSTEMKEYS_SLOTS, ResourcesManager.SAVESYSTEMKEYS_SLOTS_DEFAULT);
		    string[] names = savedNames.Split(ResourcesManager.SAVESYSTEMKEYS_SEPARATOR);

		    //Adjust size
            names = ResourcesManager.FixSlotsNumberArray(names);

            // An empty stored name leaves text as it was, but the label is still set to that empty
            // name.
            this.slotName = names[index];
            if (!string.IsNullOrEmpty(this.slotName))
            {
                this.text = this.slotName;
            }
            if (button!=null && button.labelScript != null)
            {
                button.labelScript.setText(this.slotName);
            }
        }

        /// <summary>
        /// An empty text is replaced by a date-and-progress name. Then every button adds its text
        /// followed by the separator, so slots A and B give A, sep, B, sep. PlayerPrefs.Save then
        /// writes the result.
        /// </summary>
        public void SaveNameToPlayerPrefs()
		{
            if (text == string.Empty)
            {
                text = GetDefaultSlotName();
            }

            string savedNames = string.Empty;
		    foreach (var butt in buttonList)
            {
                string newSlotName = string.Empty;
                if (butt == this)
                {
                    newSlotName = text;
                }
                else
                {
                    newSlotName = butt.text;
                }
                savedNames += newSlotName + ResourcesManager.SAVESYSTEMKEYS_SEPARATOR;
            }
            PlayerPrefs.SetString(ResourcesManager.SAVESYSTEMKEYS_SLOTS, savedNames);
            PlayerPrefs.Save();
        }
        

        /// <summary>
        /// While the field is open, accessibility is switched off and a placeholder label is
        /// replaced by a default name. The typed text is mirrored into the hidden label and into
        /// text. When closed, releasing Return on the focused slot selects it and opens the field.
        /// The final line resyncs text from the label every frame.
        /// </summary>
        public void Update()
        {
            if (_inputText != null)
            {
                PelveTec.Accessibiliy.AccessibilityManager.Active = false;
                bool needDefaultSlotName = false;
                if (button.labelScript.text == ResourcesManager.SAVESYSTEMKEYS_EMPTYSLOTNAME)
                {
                    needDefaultSlotName = true;
                }

                if (needDefaultSlotName)
                {
                    _inputText.setText(GetDefaultSlotName());
                }
                button.labelScript.text = _inputText.text;

                if (button && button.labelScript)
                {
                    button.labelScript.renderer.enabled = false;
                }

                PelveTec.Accessibiliy.AccessibilityManager.currentFocusManager.SetCurrent(accessibleScript);

                text = _inputText.text;

                // An emptied field falls back to the stored slot name.
                if (string.IsNullOrEmpty(text))
                {
                    text = slotName;
                }

                if (Input.GetKeyDown(KeyCode.Return))
                {
                    // Uses the previous frame's text when present, so the name captured before the
                    // key press is the one saved.
                    if (oldText != string.Empty)
                    {
                        text = oldText;
                        slotName = oldText;
                    }
                    this.SaveNameToPlayerPrefs();
                    ((GUIPause)GUIPause.current).hSaveConfirm();
                }

                oldText = text;
            }
            else if(accessibleScript.IsCurrent)
            {
                // Releasing Return opens the field; the next press is handled by the open-field
                // branch above and confirms.
                if (Input.GetKeyUp(KeyCode.Return))
                {
                    ((GUIPause)GUIPause.current).selectedSaveSlot = index;
                    this.ClickUp();
                }
            }

            text = button.labelScript.text;
        }

        private string GetDefaultSlotName()
        {
            // DateTime.Now is formatted with the current culture, so the date layout in the name
            // varies by locale.
            return "Save " + DateTime.Now + " " + AdventureLogicUtils.Self.GetStepsPercentage() + "%";
        }

        /// <summary>
        /// Removes the hooks, the button and any open field, then the accessibility component.
        /// </summary>
        public void Destroy()
        {
            if (accessibleScript != null)
            {
                accessibleScript.OnSelect -= Rollover;
                accessibleScript.OnDeSelect -= Rollout;
                accessibleScript.OnOk -= ClickDown;
                accessibleScript.OnOk -= ClickUp;
            }

            EvilGui.instance().destroyGuiComponent(GUIID, button.name);
            if (_inputText != null)
            {
                EvilGui.instance().destroyGuiComponent(GUIID, _inputText.name);
            }

            UnityEngine.Object.Destroy(accessibleScript);
        }

        #region UI Event Listeners
        public void hClickDown(Vector3 coords, EvilGuiComponent cmp)
        {
            this.ClickDown();
        }
        public void hClickUp(Vector3 coords, EvilGuiComponent cmp)
        {
            this.ClickUp();
        }
        public void hEnter(Vector3 coords, EvilGuiComponent cmp)
        {
            this.Rollover();
        }
        public void hExit(Vector3 coords, EvilGuiComponent cmp)
        {
            this.Rollout();
        }
        #endregion

        #region State Methods
        /// <summary>
        /// A mouse press records the slot. Accessibility OK only calls ClickUp, so Update sets the
        /// index itself before calling it.
        /// </summary>
        public void ClickDown()
        {
            ((GUIPause)GUIPause.current).selectedSaveSlot = this.index;
        }
        /// <summary>
        /// Closes every slot's field and reloads all names from PlayerPrefs, discarding unsaved
        /// typing. It then opens a focused field over this button, prefilled with text. Because the
        /// list holds this button too, its own field closes first and a fresh one opens.
        /// </summary>
        public void ClickUp()
        {
            foreach (var butt in buttonList)
            {
                butt.DestroyInput();
                butt.SyncToPlayerPrefs();
            }

            if (_inputText == null)
            {
                _inputText = EvilGuiText.create(GUIID + ".bt" + button.name + "_input", this.text, 0, 0, button.w, 32, button, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Left);
                _inputText.setSkin("InputTextSaveButton");
                _inputText.setFocus();
                _inputText.focus(_inputText);
                _inputText.hasfocus = true;
            }
        }
        public void DestroyInput()
        {
            // The label renderer hidden by Update while the field was showing is shown again here.
            if (_inputText != null)
            {
                Debug.Log(_inputText.name);
                EvilGui.instance().destroyGuiComponent(GUIID, _inputText.name);
                _inputText = null;

                if (button && button.labelScript)
                {
                    button.labelScript.renderer.enabled = true;
                }

            }
        }

        /// <summary>
        /// Fades the label to amber over 0.25 s with the flash effect. Unlike the pause buttons, no
        /// audio plays.
        /// </summary>
        public void Rollover()
        {
            Easing.easeFloat(0, 1, 0.25f, EasingType.InOutCubic).setOnEasingProgressFloat(delegate (Easing es, float val)
            {
                if (button != null)
                {
                    button.labelScript.setColor(Color.Lerp(_textColor, _textColorOver, val));
                }
            });
            GameObjectUtils.FlashFxOn(button.gameObject);
        }
        public void Rollout()
        {
            Easing.easeFloat(0, 1, 0.25f, EasingType.InOutCubic).setOnEasingProgressFloat(delegate (Easing es, float val)
            {
                if (button != null)
                {
                    button.labelScript.setColor(Color.Lerp(_textColorOver, _textColor, val));
                }
            });
            GameObjectUtils.FlashFxOff(button.gameObject);
        }
        #endregion
	}
}
