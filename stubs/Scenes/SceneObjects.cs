/*
 * Stand-in for the unwritten Unity scenes (not the scenes themselves, and no game logic): for each
 * scene that the game loads, the few objects that the game looks up there, with blank art. The
 * host builds a scene's objects each time the game loads it, and the boot scene's at the start;
 * the tests do the same. A scene with nothing looked up builds nothing but what Unity's empty
 * scene holds (its Main Camera).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneObjects
{
	static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>
	{
		{ "_Main", Main },
		{ "MainMenu", MainMenu },
		{ "MenuVideo", MenuVideo },
		{ "BetaLauncher", Launcher },
		{ "LOGICtester", () => { Main(); MainMenu(); } },
		{ "DemoEnd", DemoEnd },
		{ "BetaEnd", BetaEnd },
	};

	// Builds the objects of the named scene.
	public static void Build(string scene)
	{
		Action build;
		if (_scenes.TryGetValue(scene, out build))
			build();
		else if (GameScenes.TryGetValue(scene, out build))
			GameScene(scene, build);
	}

	// Finds or makes the object at the path ("Root/Child"), each with the given components.
	public static GameObject Objects(string path, params Type[] components)
	{
		GameObject found = GameObject.Find(path);
		if (found == null)
		{
			int slash = path.LastIndexOf('/');
			found = new GameObject(path.Substring(slash + 1));
			if (slash > 0)
				found.transform.parent = Objects(path.Substring(0, slash)).transform;
		}
		foreach (Type component in components)
			if (found.GetComponent(component) == null)
				found.AddComponent(component);
		return found;
	}

	static GameObject Place(string path, float x, float y, float z)
	{
		GameObject go = Objects(path);
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	// A component whose inspector fields are set before it wakes.
	static T Inactive<T>(GameObject go, Action<T> inspector) where T : MonoBehaviour
	{
		go.active = false;
		T component = go.AddComponent<T>();
		inspector(component);
		go.active = true;
		return component;
	}

	//--"_Main"----------------------------------------------------------------------

	// Every skin the game sets (the menus, the game bar, labels, talk, inventory, pause, consoles).
	static readonly string[] SkinNames = {
		"AnswerButton", "AnswerButton_small", "AnswerButtonDislessia", "BarFrame", "BarFrameSimple", "Button",
		"DislessiaPanel", "DislessiaPanel1", "EmptyContainer", "EmptyImageButton", "Evil-Console", "Evil-Console-Textbox",
		"HintLabel", "Image", "ImageButton", "InputText", "InputTextSaveButton", "InputTextSuggestion", "IntroFadeOut",
		"InventoryContainer", "InventoryContainerNEW", "InventoryItem", "Label", "Panel", "PanelComplexDialogue",
		"PanelComplexDialogue_Text", "PanelComplexDialogue_Title", "SelectedElementLabel", "SelectedElementLabelDislessia",
		"SplashText01", "SplashText02", "TalkContainer", "TalkLabel", "TalkLabelLeft", "Text",
	};

	// The GUI root (EvilGui with its GUI camera, a blank skin a name and the plain font) and the
	// consoles, kept across scenes; built once.
	static void Main()
	{
		if (GameObject.Find("EvilGui") != null)
			return;
		GameObject guiCamera = Objects("GuiCamera", typeof(Camera), typeof(CameraGUIScript));
		EvilGui gui = Inactive<EvilGui>(new GameObject("EvilGui"), root =>
		{
			root.guiCamera = guiCamera.camera;
			Skins skins = root.gameObject.AddComponent<Skins>();
			foreach (string name in SkinNames)
				skins.skins.Add(new EvilGuiSkin(name));
			root.guiSkins = new[] { skins };
			root.fonts = new List<EvilGuiFont> { new PlainFont() };
		});
		gui.gameObject.AddComponent<DontDestroyScript>();
		Inactive<Console>(new GameObject("Console"), console => console.showConsole = true).gameObject.AddComponent<DontDestroyScript>();
		Objects("ZZ__FPSText", typeof(GUIText), typeof(DontDestroyScript)).guiText.enabled = false;
		Objects("TempConsole", typeof(TempConsoleScript));
	}

	// The font of the GUI root: the skins name none, so labels find this one (no name either);
	// every glyph is a square of the font's size (the art is blank).
	class PlainFont : EvilGuiFont
	{
		public PlainFont()
		{
			baseSize = 16;
			loaded = true;
			EvilGuiChar glyph = new EvilGuiChar { width = 16, height = 16, xadvance = 16, letter = "?" };
			charTable = new Dictionary<string, EvilGuiChar> { { "?", glyph }, { " ", glyph } };
		}
	}

	//--"MainMenu"-------------------------------------------------------------------

	static readonly string[] MainMenuPlaceHolders = {
		"PlayPlaceHolder", "ContinuePlaceHolder", "LoadPlaceHolder", "OptionsPlaceHolder", "IAPPlaceHolder",
		"LoadListPlaceHolder", "LoadBackPlaceHolder", "OptionBackPlaceHolder", "OptionCreditsPlaceHolder",
		"OptionTutorialPlaceHolder", "GameModePlayPlaceHolder", "GameModeBackPlaceHolder", "InteractiveNovelPlaceHolder",
		"AdventurePlaceHolder", "CreditsBackPlaceHolder", "IAPBackPlaceHolder", "IAPRestorePlaceHolder", "IAPModalPlaceHolder",
		"LocalizationContainer", "GamePlayContainer", "FxContainer", "Preview", "DescriptionPanel", "ProductContainer",
	};

	// Seen from the camera, which looks down at it: the place holders in a grid above the option
	// lists, which the menu places around their containers, and the load list, whose rows the menu
	// lays out along the depth of the scene (so they go down the screen); the previews, the credits
	// and the demo label. The music bar comes under the camera, where the perspective of the
	// stand-in's camera doesn't skew the bar's ends (the menu's is orthographic).
	static void MainMenu()
	{
		Camera.main.transform.rotation = Quaternion.Euler(90, 0, 0);
		GameObject root = Objects("MenuRoot");
		root.transform.position = new Vector3(6.8f, -40, 0);
		root.transform.rotation = Quaternion.Euler(90, 0, 0);
		for (int i = 0; i < MainMenuPlaceHolders.Length; i++)
			Holder(root, MainMenuPlaceHolders[i], new Vector3(-20 + (i % 5) * 10, 20 - (i / 5) * 4, 0));
		Holder(root, "LocalizationContainer", Vector3.zero);
		Holder(root, "LoadListPlaceHolder", new Vector3(0, -5, 0));
		Holder(root, "ProductContainer", new Vector3(20, 0, 0));
		foreach (string name in new[] { "DescriptionPanel", "BGPrev_dialogueText", "BGPrev_interface" })
			Objects(name, typeof(MeshRenderer));
		foreach (string name in new[] { "PreviewDialoguesContainer", "PreviewDescriptionContainer", "PreviewInterfaceContainer", "CreditsPlaneContainer/Plane" })
			Objects(name);
		Objects("CreditsLight1", typeof(Light));
		Objects("CreditsLight2", typeof(Light));
		Objects("DemoVersionText", typeof(GUIText));
	}

	static void Holder(GameObject root, string name, Vector3 position)
	{
		GameObject holder = Objects(name);
		holder.transform.parent = root.transform;
		holder.transform.rotation = root.transform.rotation;
		holder.transform.localPosition = position;
	}

	// The intro video on the camera, with the audio that replaces it in the audio game.
	static void MenuVideo()
	{
		Camera.main.gameObject.AddComponent<FMVScript>().accessibileAudioIDAsVideoReplace = "_menuvideo_audio";
	}

	//--"BetaLauncher"---------------------------------------------------------------

	// The version label, the cover whose picture follows the pointed chapter, the buttons of
	// chapters 2 to 4 in a row, before the camera once it has come to its place.
	static void Launcher()
	{
		Objects("TextVersion", typeof(GUIText));
		LauncherCoverScript cover = Objects("Cover", typeof(MeshRenderer), typeof(LauncherCoverScript)).GetComponent<LauncherCoverScript>();
		cover.textures = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		for (int id = 2; id <= 4; id++)
		{
			GameObject button = Place("Chapter" + id, id * 2 - 6, 1, 0);
			button.AddComponent<BoxCollider>();
			button.AddComponent<ButtonScript>().id = id;
		}
	}

	//--The shop's and the end's scenes----------------------------------------------

	// The unlock, restore and back buttons of the full version's shop.
	static void DemoEnd()
	{
		Objects("UnlockButton", typeof(BoxCollider), typeof(IAPUnlockButton)).transform.position = new Vector3(-2, 0, 10);
		Objects("RestoreButton", typeof(BoxCollider), typeof(MeshRenderer), typeof(IAPRestoreButton)).transform.position = new Vector3(2, 0, 10);
		Objects("BackButton", typeof(BoxCollider), typeof(IAPBackButton)).transform.position = new Vector3(0, -2, 10);
	}

	// The end screen: its texts, the hundred leaves and its animation.
	static void BetaEnd()
	{
		foreach (string text in new[] { "TextAdventureCompletedAt", "Score", "Text01", "Text02", "TextP01", "TextP02", "EndGameText" })
			Objects(text, typeof(TextMesh));
		Objects("100");
		Objects("LeafParticles");
		for (int i = 0; i < 100; i++)
			Objects("foglia" + i, typeof(MeshRenderer)).renderer.enabled = false;
		Objects("EndGame", typeof(Animation), typeof(EndGameScript));
	}
}
