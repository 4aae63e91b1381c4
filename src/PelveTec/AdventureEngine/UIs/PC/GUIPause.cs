/*
 * Builds and runs the in-game pause overlay: a bottom panel with Exit, Save and Resume buttons
 * over a blurred camera view, plus a save-slot list that slides in. One instance is kept in a
 * static field. Create tears down any previous instance before building a new one. Every handler
 * that closes the menu clears the game's paused flag and calls DestroyCurrent. The save flow runs
 * in order: hSave slides the panel away and calls CreateSaveList, slot buttons write
 * selectedSaveSlot, and hSaveConfirm stores the slot names and the game before closing. Widget
 * names are built from one GUIID, which Destroy passes to destroyGui.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace PelveTec.AdventureEngine.UIs.PC 
{
	public class GUIPause : GUIGadget, IGUI, IGUIPause 
	{
        /// <summary>
        /// The single live pause menu, exposed through current. Create sets it and Destroy clears
        /// it, so it is null whenever no overlay exists.
        /// </summary>
        protected static IGUIPause _lastGUIPause;
	    public static IGUIPause current { get { return _lastGUIPause; } }

        protected string GUIID;

        public EvilGuiPanel _container;
        protected BlurEffect blurFx;
        protected List<GUIPauseButton> _buttonList = new List<GUIPauseButton>();
        protected List<GUISaveButton> _saveButtonList = new List<GUISaveButton>();
        /// <summary>
        /// Evaluated once at construction from the screen height at that moment, e.g. 1080 gives
        /// 824. hBack slides the panel back to this value.
        /// </summary>
        protected int containerY = Screen.height - 256;
        protected GUIPauseButton btBack;
        protected GUIPauseButton btConfirm;
        /// <summary>
        /// Slot chosen in the save list, written by GUISaveButton. -1 means none, and hSaveConfirm
        /// rejects it.
        /// </summary>
        public int selectedSaveSlot = -1;
        /// <summary>
        /// Set on the first accepted confirm, so a second Return or click during the "Saved" fade
        /// cannot save again.
        /// </summary>
        private bool _saveConfirmed = false;

        #region re-sync functions
        /// <summary>
        /// Replaces any existing pause menu, so at most one is live. Initialize runs after
        /// _lastGUIPause is assigned.
        /// </summary>
        public static IGUIPause Create() 
        {
            GUIPause.DestroyCurrent();
	
			_lastGUIPause = new GUIPause();
			(_lastGUIPause as GUIPause).Initialize();
			

			return _lastGUIPause;
        }

		public static void DestroyCurrent() 
		{
			if(_lastGUIPause != null) {
				(_lastGUIPause as GUIPause).Destroy();
				_lastGUIPause = null;
			}
		}
		#endregion
		
		public void Initialize()
		{
            GUIID = "GUIPauseContainer";

            // Full-width, 128-pixel-high strip at containerY. The pause buttons are positioned
            // separately and only follow it during the slide animations in hSave and hBack.
            _container = EvilGuiPanel.create(GUIID + ".PauseBlackpanelDown", 0, containerY, Screen.width, 128, null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
            _container.setSkin("InventoryContainer");
            Vector3 containerScale = _container.gameObject.transform.localScale;
            // Negates only the z component of the panel's scale; x and y are left as they were.
            containerScale.z = -containerScale.z;
            _container.gameObject.transform.localScale = containerScale;

		    // Normal mode exits to the main menu with an autosave and opens the slot list.
		    // Accessibility mode goes to the accessible menu, saves directly, and gives each
		    // button an audio description id that plays on rollover.
		    if (!AdventureConfig.AccessibilityToggle)
            {
    			// Each x is the button's third of the screen plus half the aspect offset, minus
    			// 100 on big layouts or 3 otherwise. E.g. width 1920 with offsetX 0 puts Save at
    			// 640 - 3 = 637.
    			int buttonWidth = Screen.width / 3;
            
    			var langId = LanguageModes.currentDialogueText.GetLangID();
    			GUIPauseButton btExit = GUIPauseButton.Create(GUIID, ResourcesManager.Self.GetText(langId, "MENU_Exit"), hExit);
    			btExit.button.x = buttonWidth * 0 + AspectRatioScript.offsetX / 2 - (IsBig() ? 100 : 3);
                GUIPauseButton btSave = GUIPauseButton.Create(GUIID, ResourcesManager.Self.GetText(langId, "MENU_Save"), hSave);
    			btSave.button.x = buttonWidth * 1 + AspectRatioScript.offsetX / 2 - (IsBig() ? 100 : 3);
				GUIPauseButton btResume = GUIPauseButton.Create(GUIID, ResourcesManager.Self.GetText(langId, "MENU_Resume"), hResume);
				btResume.button.x = buttonWidth * 2 + AspectRatioScript.offsetX / 2 - (IsBig() ? 100 : 3);

	    		_buttonList.Add(btExit);
                _buttonList.Add(btSave);
	    		_buttonList.Add(btResume);
		    }
		    else
		    {
                // Same thirds as the normal layout, each shifted a further 64 pixels left.
                int buttonWidth = Screen.width / 3;

                var langId = LanguageModes.currentDialogueText.GetLangID();
                GUIPauseButton btExit = GUIPauseButton.Create(GUIID, ResourcesManager.Self.GetText(langId, "MENU_Exit"), hExitFromApplication);
                btExit.button.x = buttonWidth * 0 - 64 + AspectRatioScript.offsetX / 2 - (IsBig() ? 100 : 3);
                GUIPauseButton btSave = GUIPauseButton.Create(GUIID, ResourcesManager.Self.GetText(langId, "MENU_Save"), hSaveAccessible);
                btSave.button.x = buttonWidth * 1 - 64 + AspectRatioScript.offsetX / 2 - (IsBig() ? 100 : 3);
                GUIPauseButton btResume = GUIPauseButton.Create(GUIID, ResourcesManager.Self.GetText(langId, "MENU_Resume"), hResume);
                btResume.button.x = buttonWidth * 2 - 64 + AspectRatioScript.offsetX / 2 - (IsBig() ? 100 : 3);
                
                btExit.accessibilityDescID = "audio_Menu";
                btSave.accessibilityDescID = "_saving";
                btResume.accessibilityDescID = "audio_RESUME";

                _buttonList.Add(btExit);
                _buttonList.Add(btSave);
                _buttonList.Add(btResume);
            }

			// Blur FX
			blurFx = Camera.main.gameObject.GetComponent<BlurEffect>();
			// Reuses a blur already on the camera, which is the case when an earlier pause menu's
			// fade-out has not yet removed it.
			if (blurFx == null)
			{
				blurFx = Camera.main.gameObject.AddComponent<BlurEffect>();
			}
			blurFx.blurShader = Shader.Find("Hidden/BlurEffectConeTap");
			// Fades the blur in over 0.25 s. At val 1, iterations reach 11 and blurSpread reaches
			// 0.2. The null check covers the component being destroyed mid-fade.
			Easing.easeFloat(0, 1, 0.25f, EasingType.Linear).setOnEasingProgressFloat(delegate(Easing easing, float val)
			{
				if (blurFx != null)
				{
					blurFx.iterations = (int)(val * 11);
					blurFx.blurSpread = val / 5;
				}
			});


			// Closes the actions GUI if one is shown. Any exception from that is swallowed so the
			// pause menu still opens.
			try
			{
				if (GUIActions.current != null)
				{
					GUIActions.DestroyCurrent(true);
				}
			}
			catch (System.Exception)
			{
			}
		}
		
		public void Update() 
		{

        }

		/// <summary>
		/// Fades the blur out over 0.1 s, then removes the component unless a newer pause instance
		/// now holds the same BlurEffect. That happens when Create reopens the menu and Initialize
		/// finds the still-attached component. The GUI is torn down at once, before the fade ends.
		/// </summary>
		public void Destroy()
		{
            if(blurFx != null)
				Easing.easeFloat(1, 0, 0.1f, EasingType.Linear).setOnEasingProgressFloat(delegate(Easing easing, float val)
				{
					if (blurFx != null)
					{
						blurFx.iterations = (int)(val * 11);
						blurFx.blurSpread = val / 5;
					}
				}).setOnEasingComplete(() =>
				{
					// Read when the fade completes, not when Destroy runs, so it sees any menu
					// created in between.
					var currentPause = _lastGUIPause as GUIPause;
					if (blurFx != null && (currentPause == null || currentPause.blurFx != blurFx))
					{
						UnityEngine.Object.Destroy(blurFx);
					}
				});

            EvilGui.instance().destroyGui(GUIID);
            // Also cleared here so a direct Destroy call leaves no current menu.
            _lastGUIPause = null;
		}
		
		public void hExit() 
		{
			// Autosaves before leaving for the menu state. paused is cleared only after the
			// overlay is gone.
			Adventure.current.AutoSave();
			Adventure.current.StateManager.Change<AdventureMainState_Menu>();
			DestroyCurrent();
			
			AdventureMainState_Game.paused = false;
		}

		public void hExitFromApplication()
		{
		    Adventure.current.StateManager.Change<AdventureMainState_MenuAccessible>();
            
            DestroyCurrent();
            AdventureMainState_Game.paused = false;

		    // Runs after the state change, switching the accessible menu to its main screen.
		    MainMenuAccessible.Self.StateManager.Change<MainMenuAccessibleState_Main>();
		}

	    /// <summary>
	    /// Slides the panel to y -350 over 0.5 s, keeping buttons 280 pixels below its y. The
	    /// buttons move to the scene accessibility layer so pause-layer focus goes to the slots,
	    /// and then the list is built.
	    /// </summary>
	    public void hSave()
	    {
            Easing.easeFloat(_container.y, -350, 0.5f, EasingType.InOutCubic).setOnEasingProgressFloat(delegate(Easing ease, float val)
            {
                if (_container != null)
                {
                    _container.y = (int)val;
                }
                foreach (var button in _buttonList)
                {
                    if (button == null || button.button == null)
                    {
                        continue;
                    }
                    button.button.y = _container.y + 280;
                }
            });

            foreach (var button in _buttonList)
            {
                button.Disable();
            }

            CreateSaveList();
		}
		 
         public void hSaveAccessible()
         {
             AdventureAccessibility.SaveCurrentGame();
             AdventureMainState_Game.paused = false;
             DestroyCurrent();
             AdventureAccessibility.PlayAudioByDescriptiveID("_game_saved", "eymerich");
         }

        public void hResume()
        {
            AdventureMainState_Game.paused = false;
            DestroyCurrent();
        }

        /// <summary>
        /// Reverse of hSave. It removes the slot list first, slides the panel back to containerY
        /// with buttons 64 pixels below it, and returns the buttons to the pause accessibility
        /// layer.
        /// </summary>
        public void hBack()
        {
            DestroySaveList();
            Easing.easeFloat(_container.y, containerY, 0.5f, EasingType.InOutCubic).setOnEasingProgressFloat(delegate(Easing ease, float val)
            {
                if (_container != null)
                {
                    _container.y = (int)val;
                }
                foreach (var button in _buttonList)
                {
                    if (button == null || button.button == null)
                    {
                        continue;
                    }
                    button.button.y = _container.y + 64;
                }
            });

            foreach (var button in _buttonList)
            {
                button.Enable();
            }
        }

        /// <summary>
        /// Reached from the confirm button or from Return in a slot's text field. The guards reject
        /// a repeat confirm and a missing selection.
        /// </summary>
        public void hSaveConfirm()
        {
            if (_saveConfirmed)
            {
                return;
            }
            if (selectedSaveSlot < 0)
            {
                return;
            }
            if (_saveButtonList == null)
            {
                return;
            }
            if (_saveButtonList[selectedSaveSlot] == null)
            {
                return;
            }

            _saveConfirmed = true;
            // All slot names are written before the game is saved into the chosen slot index.
            _saveButtonList[selectedSaveSlot].SaveNameToPlayerPrefs();
            Adventure.current.Save(selectedSaveSlot);
            

            // The label fades in over 1 s. Only when that completes is the game unpaused and the
            // menu destroyed.
            var savedLabel = EvilGuiLabel.create(GUIID + ".SAVEDLABEL", "Saved", 0, Screen.height / 2 - 20, null, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
            savedLabel.setSkin("SelectedElementLabel");
            Easing.easeFloat(0, 1, 1, EasingType.InOutCubic).setOnEasingProgressFloat(delegate (Easing es, float val)
            {
                if (savedLabel != null)
                {
                    savedLabel.setColor(new Color(1, 1, 1, val));
                }
            }).setOnEasingComplete(() =>
            {
                AdventureMainState_Game.paused = false;
                DestroyCurrent();
            });

        }
        #region re-sync properties
        /// <summary>
        /// 1024 divided by screen width, e.g. 0.5 at 2048 pixels wide.
        /// </summary>
        public static float aspectratiomul 
		{
			get
		    {
				return 1024f/Screen.width;
			}
		}
		
		/// <summary>
		/// Screen height over 568, e.g. 1136 gives 2. It scales slot spacing and slot height.
		/// </summary>
		public static float aspectratiobutton
		{
			get
		    {
				return Screen.height/568f;
			}
		}

        #endregion

        /// <summary>
        /// Back sits at the top (y 32, or 7 on small screens) and confirm at the bottom
        /// (Screen.height - 64, or - 49 on small). Both are centred with btBack.width, which equals
        /// btConfirm's because GUIPauseButton width depends only on screen width.
        /// </summary>
        protected void CreateSaveList()
        {
            btBack = GUIPauseButton.Create(GUIID, ResourcesManager.Self.GetText(LanguageModes.GetTextLangID(), "back"), hBack);
            btBack.button.y = 32;
            if (IsSmall())
            {
                btBack.button.y -= 25;
            }
            btBack.button.x = Screen.width / 2 - btBack.width / 2;
            string buttonText = ResourcesManager.Self.GetText(LanguageModes.GetTextLangID(), "MENU_Save");
            buttonText = buttonText.Trim().ToLower();
            btConfirm = GUIPauseButton.Create(GUIID, buttonText, hSaveConfirm);
            btConfirm.button.y = Screen.height - 64;
            if (IsSmall())
            {
                btConfirm.button.y += 15;
            }
            btConfirm.button.x = Screen.width / 2 - btBack.width / 2;
            
            // One-pixel empty panel at screen centre that parents every slot button.
            var container = EvilGuiPanel.create(GUIID + ".container", Screen.width / 2, Screen.height / 2, 1, 1);
            container.setSkin("EmptyContainer");

            int n = ResourcesManager.SAVESYSTEM_NSLOTS;

            int m = 0;
            int fullM = 0;

            // Slots fill columns of ten: m is the row in the current column and fullM the overall
            // count. With more than 12 slots the first ten align left and the rest align right.
            // Otherwise all slots are centred.
            for (int i = 0; i < n; i++)
            {
                var align = n > 12 ?  (fullM >= 10 ?  EvilGuiComponent.Align.Right : EvilGuiComponent.Align.Left) : EvilGuiComponent.Align.Middle;

                var saveButton = GUISaveButton.Create(GUIID, i, this._saveButtonList, container, align);

                _saveButtonList.Add(saveButton);

                // Each slot slides from below the screen to (m - 4) * nextY over 0.5 + m/10 s, so
                // lower rows arrive later. E.g. at height 568, nextY is 40: row 0 ends at -160
                // after 0.5 s and row 9 at 200 after 1.4 s.
                float nextY = 40f * aspectratiobutton;
                Easing.easeFloat(Screen.height + i * nextY, (m - 4) * nextY, 0.5f + m / 10f, EasingType.InOutCubic).setOnEasingProgressFloat(delegate (Easing ease, float val)
                {
                    if (saveButton != null)
                    {
                        saveButton.button.y = (int)val;
                    }
                }).setOnEasingComplete(() =>
                {
                });
                
                m++;
                fullM++;

                if (m >= 10)
                {
                    m = 0;
                }
            }
        }
        /// <summary>
        /// Destroys every slot and swaps in a new empty list. It then removes back and confirm by
        /// component name and nulls them, so a repeat call skips them.
        /// </summary>
        protected void DestroySaveList()
        {
            if (_saveButtonList == null)
            {
                return;
            }
            foreach (var buttom in _saveButtonList)
            {
                buttom.Destroy();
            }
            _saveButtonList = new List<GUISaveButton>();
            if (btBack != null)
            {
                EvilGui.instance().destroyGuiComponent(GUIID, btBack.button.name);
                btBack = null;
            }
            if (btConfirm != null)
            {
                EvilGui.instance().destroyGuiComponent(GUIID, btConfirm.button.name);
                btConfirm = null;
            }
        }
	}
}
