/*
 * Drives the accessible main menu: Start switches it to its main state and sets _menuEnabled, and
 * from then on each Update sends typed characters to the accessibility audio and then updates the
 * menu.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;



public class AudioGameEntryPoint : MonoBehaviour {
	
	
	bool _menuEnabled = false;
	
	
	// Use this for initialization
	void Start ()
	{
	StartMenu();
	}
	
	void StartMenu() {
		
	MainMenuAccessible.Self.StateManager.Change<MainMenuAccessibleState_Main>();
		_menuEnabled = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!_menuEnabled)
			return;
		
		
		if (Input.inputString.Length > 0 ) {
				AdventureAccessibility.PlayCharFromLauncher(Input.inputString);
			
		}
	
		
		MainMenuAccessible.Self.Update();
	}
	
	public void OnDestroy(){
	AdventureAccessibility.DestroyAccessibilityAudioMenu();
		
	}
}
