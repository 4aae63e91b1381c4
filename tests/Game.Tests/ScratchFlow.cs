using System.Globalization;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;
using UnityEngine;
using Xunit;
public class ScratchFlow : Play
{
	static void Log(string s) { System.Console.WriteLine("## " + s); }
	[Fact]
	public void Scratch()
	{
		Scenes.NewGame(Scenes.GameSkins);
		Seconds(1);
		Type("bidibibodibibu");
		Frames(3);
		Log("view " + (Adventure.current.view as AdventureView).StateManager.Current + " input " + GUITextCommandInput.current);
		Keys(KeyCode.Return);
		Seconds(2);
		Log("parent " + AdventureLogicUtils.Self.currentCharacterElement.parent.Def.ID);
	}
}
