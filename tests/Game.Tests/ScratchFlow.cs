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
		Scenes.Gui(Scenes.GameSkins);
		Scenes.MainMenu();
		Boot<LogicTester>("LOGICtester");
		Seconds(1);
		Log("current " + LogicTester.current + " logic " + (LogicTester.current == null ? null : LogicTester.current.logic));
		Keys(KeyCode.Space);
		Seconds(1);
		Keys(KeyCode.N);
		Seconds(3);
		Log("e2 " + Adventure.current.logic.GetElementByID("EYMERICH2").parent.Def.ID);
		Click(Screen.width - 100, Screen.height - 38);
		Seconds(2);
		Log("view " + Adventure.current.view + " lvl " + Application.loadedLevelName);
		Log("e2 " + Adventure.current.logic.GetElementByID("EYMERICH2").parent.Def.ID);
	}
}
