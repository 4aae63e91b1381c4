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
