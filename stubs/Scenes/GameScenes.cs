/*
 * Stand-in for the unwritten Unity scenes of the shipped data (see SceneObjects.cs): each scene's
 * root object, named as the scene, with the place holders and the objects that the game looks up
 * there. The cell and the courtyard stand before the camera; a minigame's objects stand where its
 * code and the tests expect them.
 */
using System;
using System.Collections.Generic;
using PelveTec.AdventureEngine.ViewModes.Default;
using UnityEngine;

public static partial class SceneObjects
{
	static readonly Dictionary<string, Action> GameScenes = new Dictionary<string, Action>
	{
		{ "AMCARC01", Cell },
		{ "AMCARC05", Courtyard },
		{ "AMVILL10", EndOfTheGame },
		{ "AMDREAM01", null },
		{ "DEMO_END", null },
		{ "AMCARC_MAP", Map },
		{ "AMCARC_INFO", InfoBook },
		{ "FMV_AMCARC_AMVILL", Movie },
		{ "FMV_AMVILL_END", Movie },
		{ "AMDREAM02_SFI0x", () => Facing("AMDREAM02_SFI0x").AddComponent<AMDREAM02_InitMinigame>() },
		{ "AMDREAM06_SFI0x", () => Facing("AMDREAM06_SFI0x").AddComponent<AMDREAM06_InitMinigame>() },
		{ "AMCARC02_SFI01", PageHandles },
		{ "AMCARC02_SFI02", () => { Apart("EyemerichOnWindowPlane WindowBG"); Apart("finalPhrase", typeof(MeshRenderer)); } },
		{ "AMCARC02_SFI03", Roots },
		{ "AMCARC04_SFI01", Statues },
		{ "AMCARC04_SFI02", Stones },
		{ "AMCARC04_SFI03", Shutters },
		{ "AMCARC04_SFI04", Altarpiece },
		{ "AMCARC04_SFI05", () => Apart("Light", typeof(Light)) },
		{ "AMCARC05_SFI01", () => Apart("ITEM_Guardia_BaphometZoom ITEM_Guardia_EyeZoom ITEM_Guardia_BodyZoom") },
		{ "AMCARC05_SFI02", Poison },
		{ "AMCARC05_SFI03", Gems },
		{ "AMCARC07_SFI01", () => Library("AMCARC07-SFI01") },
		{ "AMCARC07_SFI02", () => Library("AMCARC07-SFI02") },
		{ "AMCARC07_SFI03", () => Library("AMCARC07-SFI03") },
		{ "AMCARC07_SFI04", () => Library("AMCARC07-SFI04") },
		{ "AMCARC08_SFI01", () => { Row("cassettoGameObject Serratura Cassetto"); Row("pieceA1 pieceA2 pieceB1 pieceB2", typeof(MeshRenderer)); } },
		{ "AMCARC08_SFI02", Trapdoor },
		{ "AMCARC10_SFI01", () => Row("AMCARC10-SFI01_Notes/Note01 AMCARC10-SFI01_Notes/Note02 AMCARC10-SFI01_Notes/Note03 paper MainCameraIntroTarget") },
		{ "AMCARC11_SFI01", null },
		{ "AMCARC12_SFI01", Burrow },
		{ "AMCARC12_SFI02", () => Row("Luce ambiente_back GhiandaDoppia OcchioDx OcchioSx", typeof(MeshRenderer)) },
		{ "AMVILL01_SFI01", Body },
	};

	// The scene's root, then its objects.
	static void GameScene(string scene, Action build)
	{
		if (scene != "AMCARC04_SFI01")
			Objects(scene);
		if (build != null)
			build();
	}

	// Objects at the scene's origin.
	static GameObject[] Row(string names, params Type[] components)
	{
		return Array.ConvertAll(names.Split(' '), name => Objects(name, components));
	}

	// Objects far below the camera, where no click meets them unless one is brought before it.
	static GameObject[] Apart(string names, params Type[] components)
	{
		return Array.ConvertAll(Row(names, components), go =>
		{
			go.transform.position = new Vector3(0, -1000, 0);
			return go;
		});
	}

	// The scene's root before the camera.
	static GameObject Facing(string root)
	{
		Camera.main.transform.position = new Vector3(0, 0, -10);
		return GameObject.Find(root);
	}

	//--The scenes of the adventure--------------------------------------------------

	// The cell, before the camera: the painting, the key, the chest and the door in a row, the
	// character below left, the way in from the courtyard below right, the arrival from the map
	// below the middle.
	static void Cell()
	{
		Place("AMCARC01/_PlaceHolder_ITEM_AMCARC01_Quadro", -2, 1, 6);
		Place("AMCARC01/_PlaceHolder_ITEM_AMCARC01_Chiave", 0, 1, 6);
		Place("AMCARC01/_PlaceHolder_ITEM_AMCARC01_Baule", 2, 1, 6);
		Place("AMCARC01/_PlaceHolder_ITEM_Door_AMCARC05", 4, 1, 6);
		Place("AMCARC01/_PlaceHolder_EYMERICH", -4, -2, 6);
		Place("AMCARC01/_PlaceHolderFrom_SCENE_AMCARC05", 4, -2, 6);
		Place("AMCARC01/_PlaceHolderFrom_SCENE_AMCARC05/_DestinationPoint", 3, -2, 6);
		Place("AMCARC01/_PlaceHolderFrom_AMCARC_MAP", 0, -2, 6);
	}

	// The courtyard: the guard, the second character, the door, the den (a view of the scene's
	// own), the way in from the cell and the arrival from the map; the dialogues' view.
	static void Courtyard()
	{
		Place("AMCARC05/_PlaceHolder_CHARACTER_Guardia", -2, 1, 6);
		Place("AMCARC05/_PlaceHolder_EYMERICH2", -4, 1, 8);
		Place("AMCARC05/_PlaceHolder_ITEM_Door_AMCARC01", -4, 1, 6);
		Place("AMCARC05/_ViewOf_ITEM_AMCARC05_Tana", 2, 1, 6).AddComponent<SphereCollider>();
		Place("AMCARC05/_PlaceHolderFrom_SCENE_AMCARC01", -4, -2, 6);
		Place("AMCARC05/_PlaceHolderFrom_SCENE_AMCARC01/_DestinationPoint", -3, -2, 6);
		Place("AMCARC05/_PlaceHolderFrom_AMCARC_MAP", 0, -2, 6);
		Objects("AMCARC05/Dialogues", typeof(DialogueView));
	}

	// The last scene, whose end animation leads to the end screen.
	static void EndOfTheGame()
	{
		GameObject text = Objects("AMVILL10/Text", typeof(MeshRenderer)), title = Objects("AMVILL10/Title", typeof(MeshRenderer));
		GameObject black = Objects("AMVILL10/Black", typeof(MeshRenderer));
		Inactive<Amvill10EndGameScript>(GameObject.Find("AMVILL10"), end =>
		{
			end.text = text;
			end.title = title;
			end.black = black;
		});
	}

	// The map: the progress, the arrows of the scenes, a button each side, the characters' marks.
	static void Map()
	{
		Facing("AMCARC_MAP");
		Objects("AMCARC_MAP/ProgressionText", typeof(TextMesh));
		Objects("AMCARC_MAP/ARROWSCONTAINER/arrow_SCENE_AMCARC01");
		Objects("AMCARC_MAP/ARROWSCONTAINER/arrow_SCENE_AMCARC05");
		Objects("AMCARC_MAP/_ViewOf_btAMCARC01").transform.position = Vector3.left * 2;
		Objects("AMCARC_MAP/_ViewOf_btAMCARC05").transform.position = Vector3.right * 2;
		Objects("AMCARC_MAP/CHARACTER_Vinet_0", typeof(MeshRenderer)).renderer.enabled = false;
		Objects("AMCARC_MAP/CHARACTER_Guardia_0", typeof(MeshRenderer)).renderer.enabled = false;
	}

	// The info book: its bookmarks, pages, page handles and page texts, before the camera.
	static void InfoBook()
	{
		Facing("AMCARC_INFO");
		foreach (string name in new[] { "_PlaneSegnalibro2", "lHnd", "rHnd" })
			Objects("AMCARC_INFO/" + name, typeof(MeshRenderer));
		Objects("AMCARC_INFO/PageTextTitle0", typeof(MeshRenderer), typeof(TextMesh));
		Objects("AMCARC_INFO/PageTextContainer0");
		Objects("AMCARC_INFO/PageTextContainer1");
		Place("AMCARC_INFO/_SEGNALIBRO_0", 3, 2, 0);
		Objects("AMCARC_INFO/_SEGNALIBRO_1").transform.position = Vector3.right * 3;
		Objects("AMCARC_INFO/_INFO_PageRight").transform.position = new Vector3(1, -2, 0);
		Place("AMCARC_INFO/_INFO_PageLeft", -1, -2, 0);
		Place("AMCARC_INFO/Pages_Right", 5, 0, 0);
		Place("AMCARC_INFO/Pages_Left", -5, 0, 0);
	}

	// The book of the chapel: a page handle each side above the page details, before the book's
	// camera (366 away).
	static void PageHandles()
	{
		Place("AMCARC02_SFI01/Pages_Right", 130, 60, 0).transform.localScale = Vector3.one * 40;
		Place("AMCARC02_SFI01/Pages_Left", -130, 60, 0).transform.localScale = Vector3.one * 40;
	}

	static void Movie()
	{
		Camera.main.gameObject.AddComponent<FMVScript>();
	}

	//--The minigames' scenes--------------------------------------------------------

	static void Roots()
	{
		Apart("MandragoraScritta", typeof(MeshRenderer));
		for (int i = 1; i <= 15; i++)
		{
			Apart("int" + i, typeof(MeshRenderer));
			Apart("tagl" + i, typeof(MeshRenderer), typeof(Rigidbody))[0].renderer.enabled = false;
		}
	}

	// The statues (a prefab of their own), behind the camera, the arm and the wings as the scene
	// leaves them.
	static void Statues()
	{
		GameObject statues = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Common/AMCARC04-SFI01"));
		statues.name = "AMCARC04-SFI01";
		statues.transform.position = new Vector3(0, 0, -1000);
		GameObject.Find("statua0_arm").transform.localRotation = Quaternion.Euler(0, 0, 40);
		GameObject.Find("wingsSx").transform.localRotation = Quaternion.Euler(10, 0, 0);
	}

	static void Stones()
	{
		Apart("croce");
		for (int i = 1; i <= 20; i++)
			Apart("pt" + i, typeof(MeshRenderer), typeof(FadeObject));
	}

	static void Shutters()
	{
		Apart("SportelloD SportelloS");
		Apart("Eyes1", typeof(MeshRenderer))[0].renderer.enabled = false;
		for (int i = 1; i <= 10; i++)
			Apart("Button" + i + "_1", typeof(MeshRenderer), typeof(FadeObject));
	}

	static void Altarpiece()
	{
		Apart("Polvere DecoroAlSx01Goal DecoroAlSx02Goal LevaDecoroGoal DoppiaFascGoal StrutturaLPos");
		Apart("BottoneO01 BottoneO02 BottoneO03 BottoneO04 BottoneO05 BottoneO06 BottoneO07 BottoneO08 BottoneO09 BottoneOro Floreale1_ Floreale2_ Floreale3_ Floreale4_ Floreale5_ Floreale6_ ColonninaO Colonnin01 DecoroAl01 DecoroAlSx01 DecoroAlSx02 LevaDecoro DoppiaFasc FasciaSant CorniceOro Pinnacolo1 PinnacoloA SferaInser SferaPinna BucoSfera1 StrutturaL", typeof(MeshRenderer), typeof(FadeObject));
		Objects("StrutturaL", typeof(BoxCollider));
		// where the frame's drag ray, from behind the camera, meets it
		Objects("StrutturaLGoal", typeof(BoxCollider)).transform.position = new Vector3(0, 0, -5);
	}

	static void Poison()
	{
		Apart("ITEM_BaphometOnPanni DropSplash", typeof(MeshRenderer));
		Apart("Drops", typeof(ParticleSystem))[0].GetComponent<ParticleSystem>().enableEmission = false;
	}

	static void Gems()
	{
		foreach (GameObject gem in Apart("Gemma1_1 Gemma2_1 Gemma3_1 Gemma4_1 Gemma5_1 Gemma6_1 Gemma7_1", typeof(MeshRenderer)))
			gem.renderer.enabled = false;
	}

	// A library shelf: its light, a white book, a red one and the one AMCARC07_SFI03 looks for.
	static void Library(string light)
	{
		Row(light + "_Light books/wBook_1 books/rBook_2 books/rBook_9");
	}

	static void Trapdoor()
	{
		foreach (GameObject crust in Row("Incrostazione1 Incrostazione2 Incrostazione3 Incrostazione4 Incrostazione5 Incrostazione6 IncrostazioneProva", typeof(MeshRenderer), typeof(BoxCollider), typeof(AudioSource)))
			crust.renderer.sharedMaterial = new Material(Shader.Find("Diffuse")) { mainTexture = new Texture2D(1024, 1024) };
		Row("Particle1 Particle2 Particle3", typeof(ParticleSystem));
		Row("incrostazione Coltello Triangolo1 Esagono1 Sbarra1_1 Barra1 SbarraContainer", typeof(MeshRenderer), typeof(BoxCollider));
		Row("ColtelloPos Botola TestaSbarra BarraGoal TestaSbarraGoal SbarraContainerGoal BotolaGoal");
	}

	// The burrow: the acorn and the stone before the camera; the squirrel's insides and eyes, and
	// the falling stone, the stick and the squirrel that the stone's push animates.
	static void Burrow()
	{
		Facing("AMCARC12_SFI01");
		Place("Ghianda", -2, 0, 0);
		Place("Pietra1", 2, 0, 0);
		Row("PartiScoia Ghianda1 OcchioChiuso Occhio1_1", typeof(MeshRenderer));
		Row("Pietra Bastone scoiattolo_model", typeof(Animation));
	}

	static void Body()
	{
		Row("OsservaCadavere1 OsservaCadavere2 OsservaCadavere3 OsservaCadavere4", typeof(BoxCollider));
		Row("OsservaCadavereDettaglio1 OsservaCadavereDettaglio2 OsservaCadavereDettaglio3 OsservaCadavereDettaglio3b OsservaCadavereDettaglio4 OsservaCadavereDettaglio5 OsservaCadavereDettaglio6 OsservaCadavereDettaglio6b OsservaCadavereDettaglio7", typeof(BoxCollider));
		Row("ScenaCadavereDettaglio");
		Row("PlaneCadavere", typeof(MeshRenderer), typeof(FadeObject));
		Row("OrecchioGrande", typeof(MeshRenderer), typeof(Animation));
	}
}
