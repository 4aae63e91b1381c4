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
		gui.fonts = new List<EvilGuiFont>();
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
}
