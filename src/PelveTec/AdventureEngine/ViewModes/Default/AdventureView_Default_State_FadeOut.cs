/*
 * Holds the view still while a fade-out plays, raising OnHalf once half a second in and OnEnd when
 * the fade finishes. Initialize starts the fade and subscribes to its end, saves the accessibility
 * flag before turning it off, and locks the mouse pointer. hFadeScriptEnd raises OnEnd, unlocks
 * the pointer and restores the saved flag.
 */
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
    public class AdventureView_Default_State_FadeOut : AdventureView_Default_State
    {
        protected float _time;

		private bool _lastAccessibilityBool = true;

        public event FadeEvent OnEnd;

        public event FadeEvent OnHalf;

        public override void Initialize()
        {
            base.Initialize();

            FadeScript.Self.FadeOut().OnEnd += hFadeScriptEnd;

			this._lastAccessibilityBool = PelveTec.Accessibiliy.AccessibilityManager.Active;
			PelveTec.Accessibiliy.AccessibilityManager.Active = false;


            PelveTec.AdventureEngine.UIs.PC.GUIMousePointer.Self.Lock();
        }

        public override void Update()
        {
            _time += Time.deltaTime;
            if (_time >= 0.5f)
            {
                if (OnHalf!=null)
                {
                    OnHalf();
                }
                // Cleared after raising, so OnHalf fires once even though this check keeps passing
                // on every frame after 0.5 seconds.
                OnHalf = null;
            }
         
            base.Update();
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        public void hFadeScriptEnd()
        {
            if (OnEnd != null)
            {
                OnEnd();
            }

            PelveTec.AdventureEngine.UIs.PC.GUIMousePointer.Self.UnLock();

			PelveTec.Accessibiliy.AccessibilityManager.Active = this._lastAccessibilityBool;
        }

        public override void ManageInput()
        {
            
        }



        #region EVENTS

        public delegate void FadeEvent();

        #endregion
    }
}
