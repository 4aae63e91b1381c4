using PelveTec.AdventureEngine;
using UnityEngine;
using Xunit;

public class InGameUiTestsA : Play
{
	[Fact]
	public void Explore()
	{
		Scenes.OnLoad("AMCARC01", () => {
			Objects("AMCARC01/_PlaceHolder_ITEM_AMCARC01_Quadro").transform.position = new Vector3(-2, 0, 6);
			Objects("AMCARC01/_PlaceHolder_ITEM_AMCARC01_Chiave").transform.position = new Vector3(0, 0, 6);
			Objects("AMCARC01/_PlaceHolder_ITEM_AMCARC01_Baule").transform.position = new Vector3(2, 0, 6);
			Objects("AMCARC01/_PlaceHolder_EYMERICH").transform.position = new Vector3(0, -2, 6);
		});
		Adventure adventure = Scenes.NewGame(Scenes.GameSkins);
		System.Console.WriteLine("=== after newgame");
		foreach (GameObject g in (GameObject[])Object.FindObjectsOfType(typeof(GameObject))) if (g.transform.parent == null) System.Console.WriteLine("GO " + g.name + " " + string.Join(",", System.Array.ConvertAll(g.GetComponents<Component>(), c => c.GetType().Name)) + " pos " + g.transform.position);
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(-2, 0, 6));
		System.Console.WriteLine("=== click " + p + " cam " + Camera.main.transform.position);
		EnginePlayer.MoveMouse(p.x, p.y);
		Frames(3);
		System.Console.WriteLine("=== over gui " + EvilGui.over + " scene " + adventure.ui.inputManager.GetOver() + " sel " + AdventureViewSelectionManager.Self.selectedLogicElement + " ui " + adventure.ui.enabled);
		Click(p.x, p.y);
		System.Console.WriteLine("=== over gui " + EvilGui.over + " scene " + adventure.ui.inputManager.GetOver() + " sel " + AdventureViewSelectionManager.Self.selectedLogicElement + " actions " + PelveTec.AdventureEngine.UIs.PC.GUIActions.current);
		Seconds(1);
		System.Console.WriteLine("=== state " + ((AdventureView)adventure.view).StateManager.Current);
		Seconds(3);
		System.Console.WriteLine("=== state " + ((AdventureView)adventure.view).StateManager.Current);
	}
}
