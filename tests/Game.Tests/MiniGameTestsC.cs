/*
 * The minigames of AMDREAM02 and AMDREAM06, the map, the info book, the demo end and the FMV
 * minigames, each started from a new game through the run-minigame command on its data element;
 * the page-flip book; the item, character and scene scripts reacting to their elements.
 */
using System;
using System.Linq;
using PelveTec.AdventureEngine;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests that drive minigames, the info book, the demo end and the movies, plus item, character and
/// scene scripts, through the running game rather than through their classes alone. Most tests
/// start with NewGame, because the game's state lives in static singletons such as
/// AdventureLogicUtils.Self and MiniGame.current, and a minigame can only be queued once a
/// character exists. The helpers then turn scene objects and GUI pieces into screen clicks. The
/// asserts read element states, the character's parent element (Place) and the loaded level. The
/// page-flip test alone builds its book with no game and updates it itself.
/// </summary>
public class MiniGameTestsC : Play
{
	// The scene (or minigame) the player's character is in.
	static string Place { get { return AdventureLogicUtils.Self.currentCharacterElement.parent.Def.ID; } }

	/// <summary>
	/// Queues the command as a script would, then waits two seconds for the minigame to load. It
	/// asserts nothing, so each caller checks Place or the element's state itself. A game must
	/// already be running.
	/// </summary>
	static void Run(string elementID)
	{
		AdventureLogicUtils.Self.currentCharacterElement.commandManager.AddCommandFromScript("AdventureCommand_RunMiniGameLogic", elementID);
		Seconds(2);
	}

	/// <summary>
	/// Clicks the object's current screen point without moving it, so the object must already be in
	/// view. GameObject.Find returns null when no active object has the name, and the next line
	/// then throws.
	/// </summary>
	static void ClickOn(string name)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
		Click(p.x, p.y);
	}

	/// <summary>
	/// Clicks the middle of the piece with no wait first: a piece at rx 100 with w 40 is clicked at
	/// x 120.
	/// </summary>
	static void ClickGui(string name)
	{
		EvilGuiComponent piece = Gui(name);
		Click(piece.rx + piece.w / 2, piece.ry + piece.h / 2);
	}

	/// <summary>
	/// Joins the text of every GUI component whose name starts with the prefix, in name order, so a
	/// line split over several labels reads in order. A match that is not an EvilGuiLabel makes the
	/// cast throw. No match gives an empty string, which the demo-end test relies on.
	/// </summary>
	static string GuiText(string prefix)
	{
		return string.Concat(EvilGui.instance().components.Where(c => c.Value.name.StartsWith(prefix)).OrderBy(c => c.Value.name).Select(c => ((EvilGuiLabel)c.Value).text));
	}

	/// <summary>
	/// Adds the view component to the object Objects gives for the path and binds it to its logic
	/// element by ID. Callers then wait a few frames so the view runs with that ID set.
	/// </summary>
	static T View<T>(string path, string elementID) where T : AdventureElementViewBehaviour
	{
		T view = Objects(path, typeof(MeshRenderer)).AddComponent<T>();
		view.logicElementID = elementID;
		return view;
	}

	[Fact]
	public void AmDream02BreaksBothJointsThenTheArteryDissolvesAndTheGameGoesBack()
	{
		NewGame();
		Run("MINIGAME_AMDREAM02_SFI01");
		// Puts the second joint's collider at (2, 0, 0), a known point, so the later click on it
		// lands.
		GameObject.Find("_c1b").transform.position = Vector3.right * 2;

		ClickOn("_c1a");
		Seconds(1);
		// The first click shrinks the other joint to 0.8 on x, checked to three decimals.
		Assert.Equal(0.8f, GameObject.Find("_joint1b").transform.localScale.x, 3);
		ClickOn("_c1b");
		Seconds(3);
		// Still ACTIVE three seconds after the second click and SUCCESS two seconds later: the
		// success comes with a delay, and the two asserts bound it.
		Assert.Equal("ACTIVE", Element("MINIGAME_AMDREAM02_SFI01").CurrentStateID);
		Seconds(2);
		Assert.Equal("SUCCESS", Element("MINIGAME_AMDREAM02_SFI01").CurrentStateID);
		Assert.Equal("SCENE_AMCARC01", Place);
	}

	[Fact]
	public void AmDream06EndsOnceTheMaskIsPaintedAway()
	{
		NewGame();
		Run("MINIGAME_AMDREAM06_SFI01");

		// What the painter reads once the player has painted the mask away (the stand-in's rays
		// give no texture coordinates to paint with).
		GameObject.Find("eym_face1/eym_mask1").GetComponent<AlphaPainter>().alphaPercent = 95;
		Seconds(5);
		// As in the previous test, the minigame is still ACTIVE at five seconds and reaches
		// SUCCESS within two more.
		Assert.Equal("ACTIVE", Element("MINIGAME_AMDREAM06_SFI01").CurrentStateID);
		Seconds(2);
		Assert.Equal("SUCCESS", Element("MINIGAME_AMDREAM06_SFI01").CurrentStateID);
		Assert.Equal("SCENE_AMCARC01", Place);
	}

	[Fact]
	public void MapShowsTheVisitedScenesAndTravelsToOne()
	{
		NewGame();
		// The character first moves to another scene, so the map opens with a visited scene and a
		// current place other than the start.
		AdventureLogicUtils.Self.currentCharacterElement.commandManager.AddCommandFromScript("AdventureCommand_ChangeSceneLogic", "SCENE_AMCARC05");
		Seconds(3);
		Run("AMCARC_MAP");

		// A new game shows no progress yet.
		Assert.Equal("0/100", GameObject.Find("ProgressionText").GetComponent<TextMesh>().text);
		Assert.NotNull(GameObject.Find("arrow_SCENE_AMCARC05"));
		Assert.Null(GameObject.Find("arrow_SCENE_AMCARC01"));
		Assert.True(GameObject.Find("CHARACTER_Guardia_0").renderer.enabled);
		// Clicking a scene's button travels there and closes the map, so no minigame is left.
		ClickOn("_ViewOf_btAMCARC01");
		Seconds(3);
		Assert.Equal("SCENE_AMCARC01", Place);
		Assert.Null(MiniGame.current);
	}

	[Fact]
	public void InfoBookShowsTheSubGoalsThenReadsAFoundNoteAndGoesBack()
	{
		NewGame();
		// Turns a note on so the book has a found note to read.
		Element("NARRATIVE_INFO_0").ChangeState("ON");
		ClickGui("infoIcon");
		Seconds(3);
		Assert.Equal("AMCARC_INFO", Place);
		Assert.StartsWith("I must find a way", GameObject.Find("PageTextContainer0").transform.GetChild(0).GetComponent<TextMesh>().text);

		ClickOn("_SEGNALIBRO_1");
		Seconds(2);
		ClickOn("_INFO_PageRight");
		Seconds(1);
		// The bookmark and the right page handle make the character say the note; its text is read
		// from the talk labels.
		Assert.StartsWith("The chest in my cell was locked", GuiText("GUITalkContainer"));
		Seconds(1.5f);
		// Skips the line once it can be skipped, as the other files' EndTalk does.
		Keys(KeyCode.Space);
		Frames(5);
		// the left page observes its own page (none written before the first); once the character
		// is done, the page handles turn forward and back; the first bookmark shows the sub-goals
		Assert.Contains("PI=-1", Printed(() => { ClickOn("_INFO_PageLeft"); Frames(2); }));
		Seconds(1.5f);
		ClickOn("Pages_Right");
		Seconds(1.5f);
		Assert.Equal(2, ((AMCARC_INFO)MiniGame.current).book.CurrentPage);
		Assert.Contains("[audio] AMCARC02_SFI01_SND01", Printed(() => { ClickOn("Pages_Left"); Seconds(1.5f); }));
		Assert.Equal(1, ((AMCARC_INFO)MiniGame.current).book.CurrentPage);
		ClickOn("_SEGNALIBRO_0");
		Seconds(2);
		Assert.True(GameObject.Find("PageTextTitle0").renderer.enabled);

		ClickGui("backIcon");
		Seconds(3);
		Assert.Equal("SCENE_AMCARC01", Place);
		Assert.Null(MiniGame.current);
		Assert.Null(Element("_SEGNALIBRO_0"));

		// in the audio mode a turn reads the spread aloud, the first one too, which has no left page
		AdventureConfig.Self.modes.Add(AdventureConfig.MODE_ACCESSIBILITY);
		ClickGui("infoIcon");
		Seconds(3);
		// Presses Tab at most four times until the accessibility focus is on the left page handle;
		// the null-conditional keeps a missing focus from throwing.
		for (int i = 0; i < 4 && ((MonoBehaviour)PelveTec.Accessibiliy.AccessibilityManager.Self.GetFocus())?.name != "Pages_Left"; i++)
			Keys(KeyCode.Tab);
		// Return activates the focused handle, and the printed audio line shows the spread was
		// read aloud.
		Assert.Contains("[audio] 2269", Printed(() => { Keys(KeyCode.Return); Seconds(3); }));
	}

	[Fact]
	public void DemoEndStaysUntilTheFullVersionIsBought()
	{
		NewGame();
		((AdventureLogic)Adventure.current.logic).GoToDemoEndScreen();
		Seconds(2);
		Assert.Equal("The demo ends here. Buy the full game to go on.", GuiText("DEMO_ENDTalkMainLabel"));
		// The demo end has no back icon.
		Assert.Null(GameObject.Find("backIcon"));

		Click(500, 300);
		Seconds(3);
		// After a click the labels are gone, yet the character stays in the demo end.
		Assert.Equal(string.Empty, GuiText("DEMO_END"));
		Assert.Equal("DEMO_END", Place);
		Assert.IsType<DEMO_END>(MiniGame.current);
	}

	[Fact]
	public void DemoEndLetsTheBoughtFullVersionGoOn()
	{
		NewGame();
		// With the purchase flag set before the call, the demo end is skipped and the character
		// stays in the scene.
		PlayerPrefs.SetString("FULL_VERSION_PURCHASED", "true");
		((AdventureLogic)Adventure.current.logic).GoToDemoEndScreen();
		Seconds(2);
		Assert.Equal("SCENE_AMCARC01", Place);
	}

	[Fact]
	public void FmvMinigamesSucceedWhenTheMovieIsSkippedAndGoOnToTheVillage()
	{
		foreach (string movie in new[] { "FMV_AMCARC_AMVILL", "FMV_AMVILL_END" })
		{
			// Each movie gets its own new game, so the first movie's scene change cannot affect
			// the second.
			NewGame();
			Run(movie);
			Assert.Equal("ACTIVE", Element(movie).CurrentStateID);
			if (movie == "FMV_AMVILL_END")
			{
				// The last movie runs with no inventory bar and no back icon.
				Assert.Null(PelveTec.AdventureEngine.UIs.PC.GUIInventory.current);
				Assert.Null(GameObject.Find("backIcon"));
			}
			Keys(KeyCode.Return);
			// Return skips the movie, and success is checked right away with no wait.
			Assert.Equal("SUCCESS", Element(movie).CurrentStateID);
			// What follows is the data's: the village, where the game ends.
			Seconds(3);
			Assert.Equal("AMVILL10", Application.loadedLevelName);
		}
	}

	[Fact]
	public void BookFlipsToItsLastPage()
	{
		// A book made on its own, outside any game.
		BookFlip book = BookFlip.Create(Vector3.zero, Vector3.one, "MiniGames/AMCARC02_SFI01/Textures/Bookpages/");
		// With three pages, two turns reach the last page (1 to 2, then 2 to 3), so the event
		// fires once, on the second turn.
		book.MaxPage = 3;
		int maxPageEvents = 0;
		book.OnMaxPage += () => maxPageEvents++;
		// Nothing else updates this book, so an updater object calls its Update every frame.
		new GameObject("BookUpdater").AddComponent<UpdaterScript>().OnUpdate += book.Update;
		Frames(2);

		((BookState)book.StateManager.Current).TurnRight(false, true);
		// The page turning right starts from the right page's shape.
		Assert.Equal(book.FixedRightPageScript.points.Select(p => p.z), book.DynamicPageScript.points.Select(p => p.z));
		Seconds(2);
		// After two seconds the turn is done: page 2 and the book back in its default state.
		Assert.Equal(2, book.CurrentPage);
		Assert.IsType<BookState_Default>(book.StateManager.Current);
		Assert.Equal(0, maxPageEvents);

		((BookState)book.StateManager.Current).TurnRight(false, true);
		Seconds(2);
		Assert.Equal(3, book.CurrentPage);
		Assert.Equal(1, maxPageEvents);
	}

	[Fact]
	public void ItemScriptsOfAmcarc02To08FollowTheirElementsState()
	{
		NewGame();
		Objects("Ragno/spider", typeof(Animation));
		Objects("Ragno", typeof(Animation));
		View<ITEMAMCARC02ragnoScript>("Ragno", "ITEM_AMCARC02_Ragno");
		Objects("Palla", typeof(Rigidbody));
		View<ITEMAMCARC05BallScript>("Palla", "ITEM_AMCARC05_Palla");
		Objects("_DoorPlane", typeof(MeshRenderer));
		// The door view gets an empty element ID; its script is driven by a direct call below.
		View<ITEMAMCARC05doorOpenAnimationScript>("Door", string.Empty);
		Objects("Tenda", typeof(MeshRenderer));
		ITEMAMCARC06tendaAnimationScript tenda = View<ITEMAMCARC06tendaAnimationScript>("TendaView", "ITEM_AMCARC06_Tenda");
		// A texture of its own, so the later assert can check by reference that the curtain shows
		// it.
		tenda.textureB = new Texture2D(2, 2);
		View<ITEMAMCARC08StoviglieScript>("Stoviglie", "ITEM_AMCARC08_Stoviglie");
		Frames(2);

		// Moves the spider to (0, 1, 0), so the fragment it leaves can be checked at that point.
		GameObject.Find("Ragno").transform.position = Vector3.up;
		Frames(2);
		Assert.Equal("VIVO_SU_MURO", Element("ITEM_AMCARC02_Ragno").CurrentStateID);
		Element("ITEM_AMCARC02_Ragno").ChangeState("SCHIACCIANDO");
		Element("ITEM_AMCARC05_Palla").ChangeState("KICKED");
		GameObject.Find("Door").GetComponent<ITEMAMCARC05doorOpenAnimationScript>().GuardiaBussa();
		Element("ITEM_AMCARC06_Tenda").ChangeState("STRAPPATA");
		Element("ITEM_AMCARC08_Stoviglie").ChangeState("SOLLEVATO");
		Seconds(1);
		Assert.Equal(Vector3.up, GameObject.Find("InsectFrag(Clone)").transform.position);
		Assert.False(GameObject.Find("Palla").rigidbody.IsSleeping());
		Assert.NotEqual(Quaternion.identity, GameObject.Find("_DoorPlane").transform.localRotation);
		Assert.Same(tenda.textureB, GameObject.Find("Tenda").renderer.material.mainTexture);
		// The dishes rise to 1/60, about 0.0167, checked to three decimals.
		Assert.Equal(1 / 60f, GameObject.Find("Stoviglie").transform.position.y, 3);

		// Closing the door and setting the dishes back to ACTIVE return the door plane to no
		// rotation and the dishes to height 0.
		Element("ITEM_Door_AMCARC05_SCENE_AMCARC01").ChangeState("PORTA_CHIUSA");
		Element("ITEM_AMCARC08_Stoviglie").ChangeState("ACTIVE");
		Seconds(1);
		Assert.Equal(Quaternion.identity, GameObject.Find("_DoorPlane").transform.localRotation);
		Assert.Equal(0f, GameObject.Find("Stoviglie").transform.position.y, 3);
	}

	[Fact]
	public void ItemScriptsOfAmcarc12FollowTheirElementsState()
	{
		NewGame();
		Objects("Diana_Fader", typeof(MeshRenderer));
		Objects("_ViewOf_ITEM_AMCARC12_Diana", typeof(SphereCollider));
		View<ITEMAMCARC12DianaScript>("_ViewOf_ITEM_AMCARC12_Diana", "ITEM_AMCARC12_Diana");
		Objects("Steccato/steccatoParent");
		View<ITEMAMCARC12SteccatoScript>("Steccato", "ITEM_AMCARC12_Steccato");
		Objects("trappola2");
		Objects("trappola3");
		View<ITEMAMCARC12TrapPlaceScript>("TrapPlace", "ITEM_AMCARC12_TrapPlace");
		Objects("amcarc12_GI/trave");
		Objects("amcarc12_GI/legnaccio");
		View<ITEMAMCARC12TraveScript>("Trave", "ITEM_AMCARC12_Trave");
		// The avoid script starts disabled, so its being enabled shows the squirrel's IDLE state.
		Objects("Scoiattolo", typeof(Animation), typeof(AvoidScript)).GetComponent<AvoidScript>().enabled = false;
		Objects("Scoiattolo/scoiattolo", typeof(Animation));
		View<ITEMAMCARC12scoiattoloScript>("Scoiattolo/view", "ITEM_AMCARC12_Scoiattolo");
		Frames(2);
		Assert.NotNull(GameObject.Find("_ViewOf_ITEM_AMCARC12_Diana/Diana"));
		// On start the trap place hides its second trap.
		Assert.Null(GameObject.Find("trappola2"));

		Element("INFOCARC_11").ChangeState("ON");
		// The steps value is set before Diana turns visible.
		Element("ITEM_OggettoCatalizzatore_CMP01").variables.SetFloat("DIANA_STEPS", 4);
		Element("ITEM_AMCARC12_Diana").ChangeState("VISIBLE");
		Element("ITEM_AMCARC12_Steccato").ChangeState("ROMPENDO");
		Element("ITEM_AMCARC12_TrapPlace").ChangeState("CON_TRAPPOLA");
		Element("ITEM_AMCARC12_Trave").ChangeState("SPOSTANDO");
		Element("ITEM_AMCARC12_Scoiattolo").ChangeState("IDLE");
		Seconds(3);
		Assert.True(GameObject.Find("_ViewOf_ITEM_AMCARC12_Diana").collider.enabled);
		Assert.Equal(0.3f, GameObject.Find("Diana_Fader").renderer.material.GetColor("_TintColor").a, 3);
		// The fence parent turns to 269 degrees on z, checked to one decimal.
		Assert.Equal(269f, GameObject.Find("steccatoParent").transform.rotation.eulerAngles.z, 1);
		Assert.NotNull(GameObject.Find("trappola2"));
		Assert.Equal(-0.2536257f, GameObject.Find("trave").transform.localPosition.z, 3);
		Assert.True(GameObject.Find("Scoiattolo").GetComponent<AvoidScript>().enabled);

		Element("ITEM_AMCARC12_Diana").ChangeState("COMPLETE");
		Element("ITEM_AMCARC12_TrapPlace").ChangeState("TRAPPOLA_USATA");
		Frames(2);
		// COMPLETE brings Diana's fader alpha to 0, and the used trap swaps the second trap for
		// the third.
		Assert.Equal(0f, GameObject.Find("Diana_Fader").renderer.material.GetColor("_TintColor").a);
		Assert.Null(GameObject.Find("trappola2"));
		Assert.NotNull(GameObject.Find("trappola3"));
	}

	[Fact]
	public void CharacterSceneAndEasterEggScriptsFollowTheirElements()
	{
		NewGame();
		// Adds the character script to the view object of the player's character.
		AdventureViewUtils.Self.GetGameObjectOfLogicElementByID("EYMERICH").AddComponent<CHARACTERAMCARCEymerichScript>().logicID = "EYMERICH";
		SCENEAMCARC07lightManager brazier = Objects("Lights07").AddComponent<SCENEAMCARC07lightManager>();
		// Both light managers watch the chest element for its OPEN state.
		brazier.braciereID = "ITEM_AMCARC01_Baule";
		brazier.stateID = "OPEN";
		brazier.ambientColor = Color.black;
		SCENEAMVILL05lightManager torch = Objects("Lights05").AddComponent<SCENEAMVILL05lightManager>();
		torch.torciaID = "ITEM_AMCARC01_Baule";
		torch.stateID = "OPEN";
		// Fog is turned on first so that the torch manager turning it off can be seen.
		RenderSettings.fog = true;
		// Two materials, so the egg script has a second one whose texture it can set; the assert
		// expects it named after the element.
		Objects("Egg", typeof(MeshRenderer)).renderer.materials = new[] { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Diffuse")) };
		View<AdventureElementViewBehaviour>("Egg", "ITEM_AMCARC01_Chiave");
		Objects("Egg").AddComponent<ITEMEASTEREGGScript>();
		Objects("Pezzuola", typeof(MeshRenderer)).AddComponent<ITEMPezzuolaEEScript>();
		Frames(5);
		Assert.Equal(Color.black, RenderSettings.ambientLight);
		Assert.Equal("ITEM_AMCARC01_Chiave", GameObject.Find("Egg").renderer.materials[1].mainTexture.name);

		Element("ITEM_AMCARC01_Baule").ChangeState("OPEN");
		Element("ITEM_PezzuolaEE").variables.SetFloat("nPixels", 1);
		// Keeps the guard's place so the guard can be let go there later.
		string guardPlace = Element("CHARACTER_Guardia").parent.Def.ID;
		((AdventureLogic)Adventure.current.logic).SetParentOf("CHARACTER_Guardia", "EYMERICH");
		Seconds(1);
		Assert.True(RenderSettings.ambientLight.r > 0.99f);
		Assert.False(RenderSettings.fog);
		Assert.Equal("ITEM_PezzuolaEE_1", GameObject.Find("Pezzuola").renderer.material.mainTexture.name);
		Assert.NotNull(GameObject.Find("Eymerich/guardianuda(Clone)"));
		Assert.Equal("crouch", Element("EYMERICH").variables.GetString("IdleAnimation", string.Empty));
		// let go and dragged again, the guard comes back
		((AdventureLogic)Adventure.current.logic).SetParentOf("CHARACTER_Guardia", guardPlace);
		Frames(2);
		Assert.Null(GameObject.Find("Eymerich/guardianuda(Clone)"));
		((AdventureLogic)Adventure.current.logic).SetParentOf("CHARACTER_Guardia", "EYMERICH");
		Frames(2);
		Assert.NotNull(GameObject.Find("Eymerich/guardianuda(Clone)"));
	}
}
