using PelveTec.AdventureEngine;
using UnityEngine;
using Xunit;
public class ScratchFlow : Play
{
	[Fact]
	public void Scratch()
	{
		Scenes.Gui();
		Scenes.OnLoad("MainMenu", () => { Scenes.MainMenu(); Objects("DescriptionPanel", typeof(MeshRenderer)); GameObject.Find("GameModePlayPlaceHolder").transform.position = new Vector3(3, 0, 0); Camera.main.transform.position = new Vector3(0, 0, -10); });
		Boot<EntryPoint>("_Main");
		Seconds(1);
		Keys(KeyCode.Return);
		Frames(2);
		GameObject ph = GameObject.Find("GameModePlayPlaceHolder");
		Vector3 play = Camera.main.WorldToScreenPoint(ph.transform.position);
		System.Console.WriteLine("state " + MainMenu.instance.currentState + " play " + play + " cam " + Camera.main.transform.position + " child " + ph.transform.childCount + " " + (ph.transform.childCount > 0 ? ph.transform.GetChild(0).position.ToString() : ""));
		RaycastHit hit;
		System.Console.WriteLine("hit " + Physics.Raycast(Camera.main.ScreenPointToRay(play), out hit) + " " + (hit.collider != null ? hit.collider.name : ""));
		Click(play.x, play.y);
		System.Console.WriteLine("sel " + MainMenu.instance.currentState.elementMananger.currentSelected.ID); Frames(3); System.Console.WriteLine("state " + MainMenu.instance.currentState);
	}
}
