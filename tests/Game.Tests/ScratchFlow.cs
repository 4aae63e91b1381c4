using PelveTec.AdventureEngine;
using UnityEngine;
using Xunit;
public class ScratchFlow : Play
{
	[Fact]
	public void Scratch()
	{
		Scenes.Gui();
		Scenes.OnLoad("MainMenu", () => { Scenes.MainMenu(); });
		Boot<EntryPoint>("_Main");
		Seconds(1);
		System.Console.WriteLine("am " + (GameObject.Find("_ApplicationManager") != null) + " cam " + (Camera.main != null) + " state " + EntryPoint.Self.currentAdventure.StateManager.Current + " sel " + MainMenu.instance.currentState.elementMananger.currentSelected);
		EnginePlayer.PressKeys(KeyCode.Return);
		EnginePlayer.Frame();
		System.Console.WriteLine("down " + Input.GetKeyDown(KeyCode.Return));
		EnginePlayer.Frame();
		System.Console.WriteLine("up " + Input.GetKeyUp(KeyCode.Return) + " " + MainMenu.instance.currentState);
	}
}
