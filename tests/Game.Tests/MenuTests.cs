/*
 * The main menu (V4) and the accessible audio menu, driven as a player does: the 3D menu's buttons
 * and options by clicks on the place holders of the "MainMenu" scene, the audio menu by touches.
 */
using System.IO;
using PelveTec.AdventureEngine;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void AudioNewGame()
	{
		Scenes.Gui(Scenes.GameSkins);
		Scenes.OnLoad("MenuVideo", () => Camera.main.gameObject.AddComponent<FMVScript>());
		foreach (string root in new[] { "AMCARC01", "AMCARC05", "AMCARC12_SFI01", "DEMO_END", "AMCARC_INFO", "AMCARC_MAP" })
		{
			string name = root;
			Scenes.OnLoad(name, () => Objects(name));
		}
		Scenes.OnLoad("_Main", () => Objects("_Main").AddComponent<EntryPoint>());
		Boot<AudioGameEntryPoint>();
		Seconds(1);
		Touch(1);   // new game
		Touch(2);
		Seconds(1);
		Touch(2);   // confirm
		Seconds(4);
		System.Console.WriteLine("DBG " + Application.loadedLevelName + " " + Adventure.current?.StateManager.Current);
		Keys(KeyCode.Return);
		Seconds(3);
		System.Console.WriteLine("DBG " + Application.loadedLevelName + " " + Adventure.current?.StateManager.Current);
		Seconds(5);
	}
}
