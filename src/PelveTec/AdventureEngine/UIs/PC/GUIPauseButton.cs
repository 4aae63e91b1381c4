/*
 * Wraps one labelled pause-menu button: an EvilGui button plus an accessibility selectable on the
 * same game object. Mouse enter, exit and release, and accessibility select, deselect and OK, all
 * feed the same Rollover, Rollout and ClickUp methods. ClickUp runs the supplied callback. Enable
 * and Disable move the selectable between the pause and scene accessibility layers.
 */
using UnityEngine;

using System;

namespace PelveTec.AdventureEngine.UIs.PC 
{
	public class GUIPauseButton : GUIGadget
	{
		public string GUIID;
	    public string text;
        /// <summary>
        /// Invoked on release, not press. If null, the button does nothing.
        /// </summary>
        public Adventure.GenericDelegateVOID clickCallback;
	    public EvilGuiButton button;
        /// <summary>
        /// Screen.width / 2 - 64, set in Initialize. GUIPause uses it to centre buttons.
        /// </summary>
        public int width;

        protected AccessibileSelectablePauseElement accessibleScript;

	    protected Color _textColor = Color.white;
	    protected Color _textColorOver = new Color(1, 0.75f, 0);

        /// <summary>
        /// Played on rollover. GUIPause sets it only in accessibility mode, so it is otherwise
        /// empty.
        /// </summary>
        public string accessibilityDescID = string.Empty;

		#region re-sync functions
		/// <summary>
		/// Fields are set before Initialize, because Initialize builds the widget name and label
		/// from them.
		/// </summary>
		public static GUIPauseButton Create(string GUIID, string text, Adventure.GenericDelegateVOID clickCallback) 
		{
			var obj = new GUIPauseButton();
            obj.GUIID = GUIID;
	        obj.text = text;
	        obj.clickCallback = clickCallback;
	        obj.Initialize();
	        
			return obj;
		}
		#endregion
		
		public void Initialize()
		{
            // E.g. width 1920 gives 896, centred at x 512, at 75% of screen height, 100 high on
            // big layouts and 64 otherwise. The widget name includes the label text, so two
            // buttons with the same text under one GUIID get the same name.
            width = (int)(Screen.width / 2f - 64);
            button = EvilGuiButton.create(GUIID + "." + GUIID + "Button" + text, text, (int)(0.5f * Screen.width) - width / 2, (int)(0.75f * Screen.height), width, IsBig() ? 100 : 64);
			button.setSkin("AnswerButton" + GetSmallSuffix());
            if (IsBig())
            {
                button.labelScript.transform.localScale *= 1.75f;
            }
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

			// Each new button takes focus, so the last one created ends up focused.
			PelveTec.Accessibiliy.AccessibilityManager.currentFocusManager.SetCurrent(accessibleScript);
			PelveTec.Accessibiliy.AccessibilityManager.Active = true;
		}
		
		/// <summary>
		/// Removes the event hooks and the accessibility component. The EvilGui button itself is
		/// not destroyed here.
		/// </summary>
		public void Destroy()
		{
		    if (accessibleScript!=null)
		    {
                accessibleScript.OnSelect -= Rollover;
		        accessibleScript.OnDeSelect-=Rollout;
		        accessibleScript.OnOk -= ClickDown;
		        accessibleScript.OnOk -= ClickUp;
		    }

		    UnityEngine.Object.Destroy(accessibleScript);
        }

        public void Enable()
        {
            accessibleScript.layer = AdventureViewNames.ACCESSIBILITYLAYER_PAUSE;
        }

        public void Disable()
        {
            accessibleScript.layer = AdventureViewNames.ACCESSIBILITYLAYER_SCENE;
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
        /// Empty; activation happens on release in ClickUp.
        /// </summary>
        public void ClickDown()
        {
        }
        public void ClickUp()
        {
            if (clickCallback != null)
            {
                clickCallback();
            }
        }
        /// <summary>
        /// Fades the label from white to amber over 0.75 s, turns on the flash effect and plays the
        /// description audio.
        /// </summary>
        public void Rollover()
        {
            Easing.easeFloat(0, 1, 0.75f, EasingType.InOutCubic).setOnEasingProgressFloat(delegate (Easing es, float val)
            {
                if (button != null)
                {
                    button.labelScript.setColor(Color.Lerp(_textColor, _textColorOver, val));
                }
            });
            GameObjectUtils.FlashFxOn(button.gameObject);

            AdventureAccessibility.PlayAudioTalkByDescriptiveID(accessibilityDescID);
        }
        /// <summary>
        /// Same fade in reverse, without audio.
        /// </summary>
        public void Rollout()
        {
            Easing.easeFloat(0, 1, 0.75f, EasingType.InOutCubic).setOnEasingProgressFloat(delegate (Easing es, float val)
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
