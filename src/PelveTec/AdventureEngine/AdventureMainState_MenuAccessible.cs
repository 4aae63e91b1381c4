/*
 * Runs the accessible menu state: entering loads the MenuAccessible scene, clears the inventory
 * GUI and puts the accessible menu in its main state; Update and Destroy forward to that menu.
 */
using UnityEngine;

namespace PelveTec.AdventureEngine
{
	public class AdventureMainState_MenuAccessible : AdventureMainState
	{
		public override void Initialize ()
		{
			base.Initialize ();
			
			UnityLevelLoader.Self.Load("MenuAccessible", hSceneLoaded);
			Adventure.current.ui.DestroyGUIInventory ();
			MainMenuAccessible.Self.StateManager.Change<MainMenuAccessibleState_Main>();
		}
		
		public void hSceneLoaded(string sceneName)
		{
		}
		
		public override void Update ()
		{
			base.Update ();
			
			MainMenuAccessible.Self.Update();
		}
		
		public override void Destroy ()
		{
			base.Destroy ();
			MainMenuAccessible.Self.Destroy();
		}
		

	}
}
