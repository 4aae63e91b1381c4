/*
 * Runs the in-game main state. NewGame and LoadGame rebuild the script runtime, the adventure
 * logic and the view, then fade in from black. Update counts play time and feeds the god-help
 * cooldown. The static god-help members share state across instances: a remaining-use count in
 * PlayerPrefs, a cooldown stored as a variable of the current user element, and the static mode,
 * paused and oneStepOfInteractiveNovel flags. MakeOneStepOfInteractiveNovel checks
 * IsGodsHelpCallAllowed, then sets the step flag so Update calls InteractiveNovel.Begin, spends a
 * use and restarts the cooldown; on refusal it plays an error sound or leaves for the menu.
 */
using UnityEngine;
using PelveTec.XMLScript;

namespace PelveTec.AdventureEngine
{
	public class AdventureMainState_Game : AdventureMainState
	{
		public enum MODES{ DEFAULT, INTERACTIVE_NOVEL };
		/// <summary>
		/// Static, so it is shared by every instance; while true, Update stops counting play time
		/// but still feeds the god-help cooldown.
		/// </summary>
		public static bool paused = false;
		public static MODES mode = MODES.DEFAULT;
		public static bool oneStepOfInteractiveNovel = false;
		/// <summary>
		/// Seconds of cooldown needed between god-help uses; GetCoolDownCounter also passes it as
		/// the fallback value when reading the stored counter.
		/// </summary>
		public static float COOLDOWNMAX = 45;
		/// <summary>
		/// Key of the user variable holding the seconds accumulated since the last god-help use.
		/// </summary>
		public static string GodHelpCoolDownKey = "_GodHelpCoolDown";


		/// <summary>
		/// Collects frame time so PlayTime grows once per elapsed second rather than every frame.
		/// </summary>
		private float _slowUpdate = 0.0f;


		/// <summary>
		/// Unpausing is left to callers; in this class only NewGame and the purchase exit in
		/// MakeOneStepOfInteractiveNovel reset paused.
		/// </summary>
		public static void Pause()
		{
			paused = true;

			if (paused)
			{
				Adventure.current.ui.CreateGUIPause();
			}
		}

		public static bool isInteractiveNovel
		{
			get
			{
				return mode == MODES.INTERACTIVE_NOVEL;
			}
		}

		public void NewGame()
		{
			paused = false;
			base.Initialize();

			PelveTec.Accessibiliy.AccessibilityManager.Active = true;

			ApplicationManager.current.Stop(ScriptManager.current);

			// A LogicUpdateFrequency of 0 turns the script update delay off; any other value
			// enables it and becomes the delay amount.
			ScriptManager.updateDelayEnabled = (AdventureConfig.Self.LogicUpdateFrequency != 0);
			ScriptManager.updateDelayAmount = AdventureConfig.Self.LogicUpdateFrequency;
			ScriptManager.Locator.AddExternalLocator(new ScriptAdventureLocator());
			ScriptManager.Locator.AddExternalLocator(new ScriptApplicationManagerLocator());
			ApplicationManager.current.Run(new ScriptManager(ResourcesManager.Self.GetXMLScriptAliasFilePath()));
			Adventure.current.Run();
			Adventure.current.New();

			AdventureServicesLocator.viewImplementation = ViewImplementations.DEFAULT;
			Adventure.current.CreateViewFromLogic();

			// A full-screen black panel kept across scene loads fades its alpha from 1 to 0 over
			// one second; the null check covers the panel being destroyed before the easing ends.
			EvilGuiPanel panel = EvilGuiPanel.create("INTROFADE", 0, 0, Screen.width, Screen.height);
			panel.setSkin("IntroFadeOut");
			GameObject.DontDestroyOnLoad(panel.gameObject);
			Easing.easeFloat(1.0f, 0.0f, 1.0f, EasingType.InOutCubic).setOnEasingProgressFloat((easing,val) => {
				if (panel != null) 
				{
					panel.setColor(new Color(0,0,0, val));
				}
			});

			AdventureDefStaticAnalyzer.current.GetTotalPoints();

			Adventure.current.ui.GetGUISelectedElement().Show();
		}

		/// <summary>
		/// Same setup as NewGame, except that paused and the script update delay settings are left
		/// as they are and the logic is loaded instead of created: SAVESYSTEM_LASTSAVE_SLOT selects
		/// LoadLast, and any other index loads that slot.
		/// </summary>
		public void LoadGame(int index)
		{
			base.Initialize();
			
			PelveTec.Accessibiliy.AccessibilityManager.Active = true;
			
			ApplicationManager.current.Stop(ScriptManager.current);
			ScriptManager.Locator.AddExternalLocator(new ScriptAdventureLocator());
			ScriptManager.Locator.AddExternalLocator(new ScriptApplicationManagerLocator());
			ApplicationManager.current.Run(new ScriptManager(ResourcesManager.Self.GetXMLScriptAliasFilePath()));
			Adventure.current.Run();
			if (index != ResourcesManager.SAVESYSTEM_LASTSAVE_SLOT) Adventure.current.Load(index); else Adventure.current.LoadLast();
			
			AdventureServicesLocator.viewImplementation = ViewImplementations.DEFAULT;
			Adventure.current.CreateViewFromLogic();
			
			EvilGuiPanel panel = EvilGuiPanel.create("INTROFADE", 0, 0, Screen.width, Screen.height);
			panel.setSkin("IntroFadeOut");
			GameObject.DontDestroyOnLoad(panel.gameObject);
			Easing.easeFloat(1.0f, 0.0f, 1.0f, EasingType.InOutCubic).setOnEasingProgressFloat((easing,val) => {
				if (panel != null) 
				{
					panel.setColor(new Color(0,0,0, val));
				}
			});
			
			AdventureDefStaticAnalyzer.current.GetTotalPoints();
			
			Adventure.current.ui.GetGUISelectedElement().Show();
		}

		/// <summary>
		/// Starts the analytics session that Destroy ends.
		/// </summary>
		public override void Initialize ()
		{
			base.Initialize ();


            AdventureAnalytics.Self.BeginGameSession();
            AdventureAd.Self.ResetInserstitial();
		}
		
		public override void Update ()
		{
			base.Update ();

			// The flag stays true until Destroy clears it, so InteractiveNovel.Begin is called on
			// every frame while it is set.
			if (oneStepOfInteractiveNovel)
			{
				InteractiveNovel.Begin();
			}

			if (!paused)
			{
                if (Adventure.current.logic != null)
                {
                    // Playing time increment
                    _slowUpdate += Time.deltaTime;
                    // Example: at 60 fps, the total passes 1.0 on the 61st frame; PlayTime gains 1
                    // and the total restarts at 0, dropping the excess.
                    if (_slowUpdate > 1.0f) {
                        AdventureLogicUtils.Self.currentUserElement.variables.AddTo("PlayTime", "1");
                        _slowUpdate = 0.0f;
                    }
                }
			}

            // Runs even while paused, adding this frame's delta as a string; after about 45 s of
            // frames the counter reaches COOLDOWNMAX.
            AdventureLogicUtils.Self.currentUserElement.variables.AddTo(GodHelpCoolDownKey, "" + Time.deltaTime); // Cooldown for GodHelp
            
		}
		/// <summary>
		/// Clears the pending novel step so it does not carry into a later session, and removes two
		/// panels found by name.
		/// </summary>
		public override void Destroy ()
		{
			base.Destroy ();
			
			Adventure.current.DestroyView();
			
			oneStepOfInteractiveNovel = false;

            GameObject.Destroy(GameObject.Find("DislessiaPanel"));
            GameObject.Destroy(GameObject.Find("DislessiaPanel1"));

			AdventureAnalytics.Self.EndGameSession();
		}
		
		public static void MakeOneStepOfInteractiveNovel()
		{
			if (IsGodsHelpCallAllowed())
			{
				AdventureLogicUtils.Self.currentCharacterElement.commandManager.StopAllCommands();
				
                oneStepOfInteractiveNovel = true;

                AutomationCommandsManager.instance.DisabelForceBusy();

                AudioSource.PlayClipAtPoint(
                	ResourcesManager.Self.LoadSfx("Sfx/MI"),
                    Camera.main.transform.position,
                    ResourcesManager.Self.sfxVolume);

				AdventureAnalytics.Self.ClickOnAiutoDivino();

                // Spends a use, which does nothing when uses are unlimited, and restarts the
                // cooldown from 0, so further calls are refused until 45 s of frames accumulate.
                DecrementGodHelpCount();
                SetCoolDownCounter(0);
			}
			else
			{
                // With no uses left, demo builds only play an error sound. Other builds blank the
                // main camera, autosave, set the menu to land on in-app purchase, and switch to
                // the menu state.
                if (GetNumberOfGodHelp() <= 0)
                {
                    if (AdventureConfig.Self.IsDemoVersion())
                    {
                        AudioSource.PlayClipAtPoint(
                            ResourcesManager.Self.LoadSfx("Sfx/wrong"),
                            Camera.main.transform.position,
                            ResourcesManager.Self.sfxVolume);
                    }
                    else
                    {
                        if (Camera.main != null) Camera.main.cullingMask = 0;
                        MainMenuState.LANDING_STATE_INAPPPURCHASE = true;
                        Adventure.current.AutoSave();
                        Adventure.current.StateManager.Change<AdventureMainState_Menu>();
                        paused = false;
                    }
                }
                else
                {
                    // Uses remain, so the refusal came from the cooldown or from a step already
                    // pending.
                    AudioSource.PlayClipAtPoint(
                        ResourcesManager.Self.LoadSfx("Sfx/wrong"),
                        Camera.main.transform.position,
                        ResourcesManager.Self.sfxVolume);
                }
			}
		}

		/// <summary>
		/// Example: in default mode with 3 uses and a counter of 30, this returns false until the
		/// counter reaches 45. When uses are unlimited the count is ignored, and interactive-novel
		/// mode passes regardless of the cooldown.
		/// </summary>
		public static bool IsGodsHelpCallAllowed()
		{
			if (oneStepOfInteractiveNovel) return false;

			if (IsNotGodHelpDecrementable()) return (GetCoolDownCounter() >= COOLDOWNMAX) || isInteractiveNovel;
			return (GetNumberOfGodHelp() > 0) && (GetCoolDownCounter() >= COOLDOWNMAX);
		}

		/// <summary>
		/// When uses are counted, this stores one less than the current count.
		/// </summary>
		public static void DecrementGodHelpCount()
		{
			if (IsNotGodHelpDecrementable())
			{
			}
			else PlayerPrefs.SetInt("GOD_HELP_MAX", GetNumberOfGodHelp()-1);
		}
		
		/// <summary>
		/// Seeds the stored count on the first read, 5 for demo builds and 10 otherwise, then marks
		/// it initialized so later reads return the saved count.
		/// </summary>
		public static int GetNumberOfGodHelp()
		{
			if (PlayerPrefs.GetInt("IS_GOD_HELP_MAX_INITIALIZED", 0) == 0)
			{
				if (AdventureConfig.Self.IsDemoVersion())
				{
					PlayerPrefs.SetInt("GOD_HELP_MAX", 5);
				}
				else 
				{
					PlayerPrefs.SetInt("GOD_HELP_MAX", 10);
				}

				PlayerPrefs.SetInt("IS_GOD_HELP_MAX_INITIALIZED", 1);
			}
			
            return PlayerPrefs.GetInt("GOD_HELP_MAX", 0);
		}

		/// <summary>
		/// True when uses are unlimited: in interactive-novel mode, for a version with GodHelpMode
		/// 0, or when the INFINITE_GODSHELP preference holds the string "true".
		/// </summary>
		public static bool IsNotGodHelpDecrementable()
		{
			if (mode == MODES.INTERACTIVE_NOVEL) return true;
			if (SubVersioningDef.CurrentVersion.GodHelpMode == 0) return true;
			if (PlayerPrefs.GetString("INFINITE_GODSHELP", "false") == "true") return true;
			return false;
		}
		
		public static float GetCoolDownCounter()
		{
			// With no current adventure, the counter reads as full, so the cooldown counts as
			// elapsed.
			if (Adventure.current == null) return COOLDOWNMAX;
			return AdventureLogicUtils.Self.currentUserElement.variables.GetFloat(GodHelpCoolDownKey, COOLDOWNMAX);
		}
		
		public static void SetCoolDownCounter(float val)
		{
			if (Adventure.current == null) return;
			AdventureLogicUtils.Self.currentUserElement.variables.SetFloat(GodHelpCoolDownKey, val);
		}
    }
}
