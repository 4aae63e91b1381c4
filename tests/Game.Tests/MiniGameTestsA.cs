/*
 * The minigame framework and minigames of AMCARC02, AMCARC04 and AMCARC05, from a new game.
 */
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using UnityEngine;
using Xunit;

public class MiniGameTestsA : Play
{
	static void State(string where)
	{
		System.Console.WriteLine("## " + where + ": MG " + MiniGame.current + " state " + (MiniGame.current == null ? null : MiniGame.current.StateManager.Current) + " scene " + AdventureLogicUtils.Self.currentSceneElement.Def.ID + " view " + (Adventure.current.view as AdventureView).StateManager.Current + " level " + Application.loadedLevelName);
	}

	// A click on the named object, brought just in front of the main camera.
	static void ClickOn(string name)
	{
		GameObject go = GameObject.Find(name);
		Transform cam = Camera.main.transform;
		go.transform.position = cam.position + cam.forward * 1f;
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		EnginePlayer.MoveMouse(p.x, p.y);
		Frames(1);
		Click(p.x, p.y);
	}

	[Fact]
	public void Experiment()
	{
		Scenes.NewGame(Scenes.GameSkins);
		Scenes.OnLoad("AMCARC05_SFI01", () => { Objects("AMCARC05_SFI01"); Objects("ITEM_Guardia_BaphometZoom"); Objects("ITEM_Guardia_EyeZoom"); Objects("ITEM_Guardia_BodyZoom"); });
		State("start");
		AdventureLogicUtils.Self.currentCharacterElement.commandManager.AddCommandFromScript("AdventureCommand_RunMiniGameLogic", "MINIGAME_AMCARC05_SFI01");
		Seconds(3);
		State("in");
		Seconds(1.5f); Keys(KeyCode.Space); Seconds(0.5f);
		State("talk ended");
		ClickOn("ITEM_Guardia_BaphometZoom");
		Seconds(1);
		State("clicked");
		Seconds(1.5f); Keys(KeyCode.Space); Seconds(0.5f);
		State("talk ended");
		System.Console.WriteLine(Adventure.current.logic.GetElementByID("MINIGAME_AMCARC05_SFI01").CurrentStateID);
		Seconds(3);
		State("end");
		System.Console.WriteLine(Adventure.current.logic.GetElementByID("MINIGAME_AMCARC05_SFI01").CurrentStateID);
	}
}
