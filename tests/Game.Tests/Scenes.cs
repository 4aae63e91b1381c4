/*
 * The few objects of the unwritten Unity scenes that the jobs look up by name, built as the scenes
 * would hold them: the GUI root of "_Main" (EvilGui with its camera and skins), the place holders
 * of "MainMenu", a scene's root object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	// The GUI root: EvilGui with its GUI camera and one skin a name (the skins' art is blank).
	public static EvilGui Gui(params string[] skinNames)
	{
		GameObject guiCamera = Play.Objects("GuiCamera", typeof(Camera));
		GameObject root = new GameObject("EvilGui");
		root.active = false;
		EvilGui gui = root.AddComponent<EvilGui>();
		gui.guiCamera = guiCamera.camera;
		Skins skins = root.AddComponent<Skins>();
		foreach (string name in skinNames)
			skins.skins.Add(new EvilGuiSkin(name));
		gui.guiSkins = new[] { skins };
		gui.fonts = new List<EvilGuiFont> { new PlainFont() };
		UnityEngine.Object.DontDestroyOnLoad(root);
		UnityEngine.Object.DontDestroyOnLoad(guiCamera);
		root.active = true;
		return gui;
	}

	// Builds the named scene's objects each time the game loads that scene.
	public static void OnLoad(string scene, Action build)
	{
		EnginePlayer.LevelLoaded += name => { if (name == scene) build(); };
	}

	public static readonly string[] MainMenuPlaceHolders = {
		"PlayPlaceHolder", "ContinuePlaceHolder", "LoadPlaceHolder", "OptionsPlaceHolder", "IAPPlaceHolder",
		"LoadListPlaceHolder", "LoadBackPlaceHolder", "OptionBackPlaceHolder", "OptionCreditsPlaceHolder",
		"OptionTutorialPlaceHolder", "GameModePlayPlaceHolder", "GameModeBackPlaceHolder", "InteractiveNovelPlaceHolder",
		"AdventurePlaceHolder", "CreditsBackPlaceHolder", "IAPBackPlaceHolder", "IAPRestorePlaceHolder", "IAPModalPlaceHolder",
		"LocalizationContainer", "GamePlayContainer", "FxContainer", "Preview", "DescriptionPanel", "ProductContainer",
	};

	public static void MainMenu()
	{
		foreach (string name in MainMenuPlaceHolders)
			Play.Objects(name);
	}

	// A new game as AutoStart starts it, with the GUI root and the root object of each scene of the
	// shipped data, once the first scene is in Navigation.
	public static PelveTec.AdventureEngine.Adventure NewGame(params string[] skinNames)
	{
		Gui(skinNames);
		foreach (string root in new[] { "AMCARC01", "AMCARC05", "AMCARC12_SFI01", "DEMO_END", "AMCARC_INFO", "AMCARC_MAP" })
		{
			string name = root;
			OnLoad(name, () => Play.Objects(name));
		}
		EntryPoint entry = Play.Boot<EntryPoint>("_Main");
		entry.AutoStart = true;
		Play.Seconds(2);
		return PelveTec.AdventureEngine.Adventure.current;
	}

	// The font of the GUI root: the skins name none, so labels find this one (no name either);
	// every glyph is a square of the font's size (the art is blank).
	public class PlainFont : EvilGuiFont
	{
		public PlainFont()
		{
			baseSize = 16;
			loaded = true;
			EvilGuiChar glyph = new EvilGuiChar { width = 16, height = 16, xadvance = 16, letter = "?" };
			charTable = new Dictionary<string, EvilGuiChar> { { "?", glyph }, { " ", glyph } };
		}
	}

	// Every skin the in-game interface sets (the game bar, labels, talk, inventory, pause, consoles).
	public static readonly string[] GameSkins = {
		"AnswerButton", "AnswerButton_small", "AnswerButtonDislessia", "BarFrame", "BarFrameSimple", "Button",
		"DislessiaPanel", "DislessiaPanel1", "EmptyContainer", "EmptyImageButton", "Evil-Console", "Evil-Console-Textbox",
		"HintLabel", "Image", "ImageButton", "InputText", "InputTextSaveButton", "InputTextSuggestion", "IntroFadeOut",
		"InventoryContainer", "InventoryContainerNEW", "InventoryItem", "Label", "Panel", "PanelComplexDialogue",
		"PanelComplexDialogue_Text", "PanelComplexDialogue_Title", "SelectedElementLabel", "SelectedElementLabelDislessia",
		"SplashText01", "SplashText02", "TalkContainer", "TalkLabel", "TalkLabelLeft", "Text",
	};
}
