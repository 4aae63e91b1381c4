/*
 * A one-line text entry bar for typed dialogue commands that slides up from the bottom of the
 * screen; a static field holds one instance. Create replaces the current instance, but no widgets
 * exist until Show rebuilds the panel, input text and suggestion label, fills in the start string
 * and starts a per-frame update. While the bar is shown, every frame forces focus onto the field,
 * switches accessibility off while the field has focus, and strips spaces from the text. Enter
 * stores the text in the static inputString, clears the field and raises OnInput. Hide slides the
 * bar off screen and stops the update but does not destroy the widgets.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using System;


namespace PelveTec.AdventureEngine.UIs.PC
{
	public class GUIDialogueTextCommandInput : GUIGadget, IGUI, IGUIDialogueTextCommandInput
	{

		protected static GUIDialogueTextCommandInput _lastGUICommandInput;
		/// <summary>
		/// Last submitted command. It is shared by all instances and outlives the bar, since it is
		/// static.
		/// </summary>
		public static string inputString = string.Empty;
		protected string GUIID;

		public EvilGuiPanel _container;
		public EvilGuiText _inputText;
		public EvilGuiLabel _suggestText;
		string _lastInputString = string.Empty;
		protected string _startString = string.Empty;
		/// <summary>
		/// Starts true, so the first Show builds the GUI.
		/// </summary>
		protected bool _hidden = true;
		protected UpdaterScript _updater;


		public event Adventure.GenericDelegateSTRING OnInput;

		public static GUIDialogueTextCommandInput current { get { return _lastGUICommandInput; } }
		public static GUIDialogueTextCommandInput Create()
		{
			DestroyCurrent();
			_lastGUICommandInput = new GUIDialogueTextCommandInput();
			_lastGUICommandInput.Initialize();

			return _lastGUICommandInput;
		}

		public static void DestroyCurrent()
		{
			if (_lastGUICommandInput != null)
			{

				_lastGUICommandInput.Destroy();
				_lastGUICommandInput = null;
			}

		}

		public void Initialize()
		{
			GUIID = "GUIDialogueTextCommandInputContainer";
		}

		protected void CreateGUI()
		{
			// Building again tears down the old widgets first, since every build uses the same
			// fixed ids.
			if (this._container != null)
			{
				this.Destroy();
				_container = null;
				_inputText = null;
				_suggestText = null;
			}
			// The panel is 128 wider than the screen and starts 64 to its left, so its side edges
			// sit off screen. Show sets its y straight away.
			this._container = EvilGuiPanel.create(GUIID + ".CommandInputBlackpanelDown", -64, Screen.height - 192, Screen.width + 128, 80, null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
			this._container.setSkin("AnswerButton");
			Vector3 scaleRotationHack = this._container.gameObject.transform.localScale;
			scaleRotationHack.z = -scaleRotationHack.z;
			this._container.gameObject.transform.localScale = scaleRotationHack;
			this._inputText = EvilGuiText.create(GUIID + ".CommandInputText", this._startString, AspectRatioScript.offsetX + 70, 80, Screen.width - 128, 32, this._container, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Left);
			this._inputText.setSkin("InputText");
			// The updater on the input object calls Update every frame while it is enabled. Show
			// enables it and Hide disables it.
			this._updater = this._inputText.gameObject.AddComponent<UpdaterScript>();
			this._updater.OnUpdate += new UpdaterScript.UpdaterScriptEvent(this.Update);
			// The suggestion label is parented to the input's cursor component.
			this._suggestText = EvilGuiLabel.create(GUIID + ".CommandSuggestedText", string.Empty, 0, -4, this._inputText.cursorScript, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Left);
			this._suggestText.setSkin("InputTextSuggestion");


		}

		public void ForceFocus()
		{
			this._inputText.setFocus();
			this._inputText.focus(this._inputText);
			this._inputText.hasfocus = true;
		}

		public void Update()
		{
			ForceFocus();
			if (_inputText.hasfocus == true)
			{
				// Accessibility is turned off while the field holds focus and back on otherwise.
				// Hide does not reset it.
				PelveTec.Accessibiliy.AccessibilityManager.Active = false;
			}
			else
			{
				PelveTec.Accessibiliy.AccessibilityManager.Active = true;

			}
			Trim();

		}

		void Trim()
		{

			// Trim removes whitespace at both ends, then every space character is removed, so " go
			// north " becomes "gonorth". Tabs inside the text stay.
			this._inputText.text = this._inputText.text.Trim();
			this._inputText.text = this._inputText.text.Replace(" ", string.Empty);
			this._inputText.refresh();
		}

		public void Destroy()
		{
			EvilGui.instance().destroyGui(this.GUIID);
		}

		public void hPressEnter(Vector3 coords, EvilGuiComponent cmp)
		{
			Trim();
			// The cleaned text is stored before the field is cleared, and listeners receive it
			// through OnInput.
			inputString = this._inputText.text;
			this._inputText.setText(string.Empty);
			if (this.OnInput != null)
				this.OnInput(inputString);

		}
		public void hFocus(Vector3 coords, EvilGuiComponent cmp)
		{

		}


		public void SetStartString(string startString)
		{
			this._startString = startString;
		}
		public bool hidden { get { return this._hidden; } }
		public void Show()
		{
			// Calling Show on a visible bar does nothing.
			if (_hidden == false)
			{
				return;
			}
			// The widgets are rebuilt on each Show, so _updater and the Enter handler below belong
			// to the new input object.
			this.CreateGUI();
			this._inputText.text = this._startString;
			this._lastInputString = this._inputText.text;
			this._inputText.onSkinChange(null);
			this._inputText.refresh();
			this._hidden = false;
			// Slides the panel from below the screen to 292 above the bottom over 0.75 seconds. At
			// a height of 1080 it moves from 1336 to 788.
			Easing.easeFloat(Screen.height + 256, Screen.height - 292, 0.75f, EasingType.OutElasticTiny).setOnEasingProgressFloat(delegate (Easing es, float val)
			{
				if (this._container != null)
					this._container.y = (int)val;


			});
			this._inputText.registerDelegate("onPressEnter", new EvilGuiComponent.EvilGuiEvent(this.hPressEnter));
			this._updater.enabled = true;
		}

		public void Hide()
		{
			if (_hidden == true)
			{
				return;
			}
			this._hidden = true;

			// Slides down from wherever the panel currently is, even in the middle of a Show, to
			// 384 below the bottom over 1.5 seconds. The widgets stay until the next Show or
			// Destroy.
			Easing.easeFloat(this._container.y, Screen.height + 384, 1.5f, EasingType.OutElasticSmall).setOnEasingProgressFloat(delegate (Easing es, float val)
			{
				if (this._container != null)
					this._container.y = (int)val;


			});
			this._inputText.registerDelegate("onPressEnter", null);
			this._updater.enabled = false;
		}
	}

}
