using PelveTec.AdventureEngine;
using UnityEngine;
using Xunit;

public class MiniGameTestsC : Play
{
	static void Run(string elementID)
	{
		AdventureLogicUtils.Self.currentCharacterElement.commandManager.AddCommandFromScript("AdventureCommand_RunMiniGameLogic", elementID);
	}

	static void ClickOn(string name)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
		System.Console.WriteLine("CLICK " + name + " at " + p);
		Click(p.x, p.y);
	}

	static void Dump(string tag)
	{
		System.Console.WriteLine("T " + tag + " parent=" + AdventureLogicUtils.Self.currentCharacterElement.parent.Def.ID + " view=" + (Adventure.current.view as AdventureView).StateManager.Current + " mg=" + MiniGame.current + " lvl=" + Application.loadedLevelName);
	}

	static void ClickGui(string name)
	{
		EvilGuiComponent piece = EvilGui.instance().getComponent(name);
		Click(piece.rx + piece.w / 2, piece.ry + piece.h / 2);
	}

	[Fact]
	public void ExploreInfo()
	{
		Scenes.NewGame(Scenes.GameSkins);
		Scenes.OnLoad("AMCARC_INFO", () => {
			Camera.main.transform.position = new Vector3(0, 0, -10);
			foreach (string n in new[] { "_PlaneSegnalibro2", "lHnd", "rHnd", "PageTextTitle0" })
				Objects("AMCARC_INFO/" + n, typeof(MeshRenderer));
			Objects("AMCARC_INFO/PageTextTitle0", typeof(TextMesh));
			Objects("AMCARC_INFO/PageTextContainer0");
			Objects("AMCARC_INFO/PageTextContainer1");
			Objects("AMCARC_INFO/_SEGNALIBRO_1").transform.position = new Vector3(3, 0, 0);
			Objects("AMCARC_INFO/_INFO_PageRight").transform.position = new Vector3(1, -2, 0);
		});
		for (int pass = 0; pass < 2; pass++) {
		Run("AMCARC_INFO");
		Seconds(3);
		Dump("info");
		System.Console.WriteLine("PAGE " + ((AMCARC_INFO)MiniGame.current).book.CurrentPage + " " + ((AMCARC_INFO)MiniGame.current).book.StateManager.Current);
		ClickOn("_SEGNALIBRO_1");
		Seconds(2);
		System.Console.WriteLine("PAGE " + ((AMCARC_INFO)MiniGame.current).book.CurrentPage + " " + ((AMCARC_INFO)MiniGame.current).book.StateManager.Current);
		ClickOn("_INFO_PageRight");
		Seconds(2);
		Dump("read");
		System.Console.WriteLine("KEYS " + string.Join(",", EvilGui.instance().components.Keys));
		ClickGui("backIcon");
		Seconds(3);
		Dump("back");
		System.Console.WriteLine("SEGN " + Adventure.current.logic.GetElementByID("_SEGNALIBRO_1")?.actions.GetAllActions().Count);
		}
	}

	[Fact]
	public void ExploreMap()
	{
		Scenes.NewGame(Scenes.GameSkins);
		Scenes.OnLoad("AMCARC_MAP", () => {
			Camera.main.transform.position = new Vector3(0, 0, -10);
			Objects("AMCARC_MAP/ProgressionText", typeof(TextMesh));
			Objects("AMCARC_MAP/ARROWSCONTAINER/arrow_SCENE_AMCARC01", typeof(MeshRenderer));
			Objects("AMCARC_MAP/ARROWSCONTAINER/arrow_SCENE_AMCARC05", typeof(MeshRenderer));
			Objects("AMCARC_MAP/_ViewOf_btAMCARC01", typeof(MeshRenderer)).transform.position = new Vector3(-2, 0, 0);
			Objects("AMCARC_MAP/_ViewOf_btAMCARC05", typeof(MeshRenderer)).transform.position = new Vector3(2, 0, 0);
			Objects("AMCARC_MAP/CHARACTER_Vinet_0", typeof(MeshRenderer));
			Objects("AMCARC_MAP/CHARACTER_Guardia_0", typeof(MeshRenderer));
			Objects("AMCARC_MAP/pt1");
		});
		AdventureLogicUtils.Self.currentCharacterElement.commandManager.AddCommandFromScript("AdventureCommand_ChangeSceneLogic", "SCENE_AMCARC05");
		Seconds(3);
		Dump("in05");
		Run("AMCARC_MAP");
		Seconds(2);
		Dump("map");
		System.Console.WriteLine("ARROW " + GameObject.Find("arrow_SCENE_AMCARC05") + " " + GameObject.Find("arrow_SCENE_AMCARC01"));
		ClickOn("_ViewOf_btAMCARC01");
		Seconds(3);
		Dump("after");
	}

	[Fact]
	public void ExploreDemo()
	{
		Scenes.NewGame(Scenes.GameSkins);
		PlayerPrefs.SetString("FULL_VERSION_PURCHASED", "true");
		((AdventureLogic)Adventure.current.logic).GoToDemoEndScreen();
		Seconds(2);
		Dump("a");
		foreach (var k in EvilGui.instance().components.Keys) if (k.StartsWith("DEMO_END")) System.Console.WriteLine("COMP " + k + " = " + (EvilGui.instance().components[k] as EvilGuiLabel)?.text);
		System.Console.WriteLine("MASK " + Camera.main.cullingMask);
		Click(500, 300);
		Seconds(3);
		Dump("b");
		foreach (var k in EvilGui.instance().components.Keys) if (k.StartsWith("DEMO_END")) System.Console.WriteLine("COMP " + k);
		System.Console.WriteLine("MASK " + Camera.main.cullingMask);
	}

	[Fact]
	public void Explore6()
	{
		Scenes.NewGame(Scenes.GameSkins);
		Scenes.OnLoad("AMDREAM06_SFI0x", () => { Camera.main.transform.position = new Vector3(0, 0, -10); Objects("AMDREAM06_SFI0x", typeof(AMDREAM06_InitMinigame)); });
		Run("MINIGAME_AMDREAM06_SFI01");
		Seconds(2);
		Dump("a");
		Click(500, 300);
		Seconds(1);
		GameObject.Find("eym_mask1").GetComponent<AlphaPainter>().alphaPercent = 95;
		Seconds(3);
		Dump("b");
		Seconds(4);
		Dump("c");
		System.Console.WriteLine("STATE " + Adventure.current.logic.GetElementByID("MINIGAME_AMDREAM06_SFI01").CurrentStateID);
	}

	[Fact]
	public void Explore()
	{
		Scenes.NewGame(Scenes.GameSkins);
		Scenes.OnLoad("AMDREAM02_SFI0x", () => { Camera.main.transform.position = new Vector3(0, 0, -10); Objects("AMDREAM02_SFI0x", typeof(AMDREAM02_InitMinigame)); });
		Run("MINIGAME_AMDREAM02_SFI01");
		Seconds(2);
		GameObject.Find("_c1b").transform.position = new Vector3(2, 0, 0);
		Dump("a");
		System.Console.WriteLine("POS " + GameObject.Find("_c1b").transform.position + " cam " + Camera.main.transform.position + " " + Camera.main.gameObject.name + " parent " + GameObject.Find("_c1b").transform.parent.name);
		ClickOn("_c1a");
		Seconds(1);
		System.Console.WriteLine("JOINT " + GameObject.Find("_joint1b").transform.localScale);
		ClickOn("_c1b");
		Seconds(1);
		Dump("b");
		Seconds(4);
		Dump("c");
		Seconds(2);
		Dump("d");
		System.Console.WriteLine("STATE " + Adventure.current.logic.GetElementByID("MINIGAME_AMDREAM02_SFI01").CurrentStateID);
	}
}
