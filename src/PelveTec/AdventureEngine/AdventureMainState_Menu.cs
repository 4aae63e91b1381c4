/*
 * Runs the main menu state. Initialize loads the MainMenu scene, creates the adventure UI if it is
 * missing and clears in-game GUI. hSceneLoaded then wires the menu's play, continue and load
 * events, and Update forwards to the menu only after that callback. Play goes to the game intro.
 * Continue and load show a loading label and hourglass, switch to the game state when a short
 * easing ends, and call LoadGame with the last-save slot or the chosen slot. The accessibility
 * entry points set languages and choose between loading a save and starting the intro.
 */
using System;

using UnityEngine;
using PelveTec.Accessibiliy;

namespace PelveTec.AdventureEngine
{
	public class AdventureMainState_Menu : AdventureMainState
	{
        public const bool SHOW_GAMEINTRO = true;
		protected bool _sceneLoaded = false;
		private float _accessibilityTriggerTime = 0.0f;
		private float _accessibilityToggleMessageTimer = 15.0f;
		private bool _accessibilityToggle = false;
		
		public override void Initialize ()
		{
			base.Initialize ();
			
			UnityLevelLoader.Self.Load("MainMenu", hSceneLoaded);
			if (GameObject.Find("GuiCamera") != null) GameObject.Find("GuiCamera").camera.enabled = true;

			InteractiveNovel.Reset();

			// The UI is created and initialized only when none exists; later menu entries reuse
			// it.
			if (Adventure.current.ui == null) {
				Adventure.current.ui = AdventureServicesLocator.GetUI<IAdventureUI>(Adventure.current);
				Adventure.current.ui.Initialize();
			}
			if (Adventure.current.ui is PelveTec.AdventureEngine.UIs.PC.AdventureUI_PC) {
				PelveTec.AdventureEngine.UIs.PC.GUIMousePointer.Self.SetActionIcon(null);
			}
			Adventure.current.ui.DestroyGUIInventory ();
			
			if (!AdventureConfig.AccessibilityToggle) MainMenuAccessible.Self.Destroy();
			
			// Any exception from tearing down the PC action GUI is caught and ignored, so menu
			// setup still finishes.
			try
			{
				if (PelveTec.AdventureEngine.UIs.PC.GUIActions.current != null) {
					PelveTec.AdventureEngine.UIs.PC.GUIActions.DestroyCurrent(true);
				}
			}
			catch (Exception){}
		}
		
		public void hSceneLoaded(string sceneName)
		{
			MainMenu.instance.InitializeView();
			MainMenu.instance.OnPlay += hPlay;
			MainMenu.instance.OnContinue += hContinue;
			MainMenu.instance.OnLoad += hLoad;

			_sceneLoaded = true;
		}
		
		public override void Update ()
		{
			base.Update ();
			
			// Until the scene callback runs, MainMenu.instance is neither initialized nor wired,
			// so it is not updated.
			if (!_sceneLoaded) return;
			
			MainMenu.instance.Update();
		}
		
		public override void Destroy ()
		{
			base.Destroy ();
			
			MainMenu.instance.OnPlay    -= hPlay;
			MainMenu.instance.OnContinue-= hContinue;
			MainMenu.instance.OnLoad    -= hLoad;
			
			MainMenu.instance.Destroy();
		}
		
		public void hPlay()
		{
			StateManager.Change<AdventureMainState_GameIntro>();
		}
		
		public void hContinue()
		{
			DrawLoading().setOnEasingComplete(() => {
				AdventureMainState_Game a = StateManager.Change<AdventureMainState_Game>() as AdventureMainState_Game;
				a.LoadGame(ResourcesManager.SAVESYSTEM_LASTSAVE_SLOT);
				HideLoading();
			});

		}
		
		public void hLoad(int slotIndex)
		{
			DrawLoading().setOnEasingComplete(() => {
				AdventureMainState_Game a = StateManager.Change<AdventureMainState_Game>() as AdventureMainState_Game;
				a.LoadGame(slotIndex);
				HideLoading();
			});
		}

		/// <summary>
		/// Returns a 0.1 s easing that callers use only as a completion hook, giving the label and
		/// hourglass a moment to appear before the state change; HideLoading removes both after a
		/// further 0.5 s.
		/// </summary>
		public static Easing DrawLoading()
		{
			FadeScript.CreateHourGlass();
			EvilGuiLabel text = EvilGuiLabel.create("_LOADING_.LOADING", "loading", -AspectRatioScript.offsetX, Screen.height/2 - 20, null, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
			text.setSkin("SelectedElementLabel");
			if (UIs.PC.GUIGadget.IsBig()) text.transform.localScale *= 2.0f;
			return Easing.easeFloat(0.0f, 1.0f, 0.10f, EasingType.Linear);
		}
		
		public static void HideLoading()
		{
			Easing.easeFloat(0.0f, 1.0f, 0.50f, EasingType.Linear).setOnEasingComplete(() => {
				EvilGui.instance().destroyGui("_LOADING_");
				FadeScript.DestroyHourGlass();
			});
		}


		/// <summary>
		/// Waits one second after the bell and loading prompt, then adds the ACCESSIBILITY mode,
		/// applies the chosen language to dubbing and text, and starts the game.
		/// </summary>
		private void AccessibilityStartGame(string _langID)
		{
			AdventureAccessibility.PlayBell();
			AdventureAccessibility.PlayHelp_Loading();
			
			Easing.easeFloat(0.0f, 1.0f, 1.0f, EasingType.Linear).setOnEasingComplete(() => {
				AdventureConfig.Self.modes.Add("ACCESSIBILITY");
				MainMenuOptions.Self.Localization_Dubbing.SetLangID(_langID);
				MainMenuOptions.Self.Localization_DialoguesText.SetLangID(_langID);
				AccessibilityStartGame();

				AdventureAccessibility.DestroyAccessibilityAudioMenu();
			});
		}
		
		public static void AccessibilityStartGame()
		{
			AdventureMainState_Game a = Adventure.current.StateManager.Change<AdventureMainState_Game>() as AdventureMainState_Game;
			MainMenuOptions.Self.Localization_Dubbing.SetLangID(LanguageModes.currentDubbing.GetLangID());
			// Replaces the text language that the private overload set just before with
			// MainMenuAccessible's languageID.
			MainMenuOptions.Self.Localization_DialoguesText.SetLangID(MainMenuAccessible.Self.languageID);

			// Slot indexes at or above SAVESYSTEM_ACCESSIBILITY_STARTSLOT load that save in the
			// new game state; lower indexes switch straight on to the intro, which later calls
			// NewGame.
			if (MainMenuAccessible.Self.slotIndexToLoad >= ResourcesManager.SAVESYSTEM_ACCESSIBILITY_STARTSLOT) {
				a.LoadGame (MainMenuAccessible.Self.slotIndexToLoad);
			} else {
				Adventure.current.StateManager.Change<AdventureMainState_GameIntro>();
			}
		}
		

	}
}
