/*
 * Lazy singleton that drives the accessible main menu's state machine. The first access to Self
 * builds it and enters the Intro state, Update forwards each tick to the StateManager, and Destroy
 * cancels running commands without their callbacks before switching to the base state.
 */
using UnityEngine;
using PelveTec.States;

public class MainMenuAccessible : Stateable
{
	protected static MainMenuAccessible _instance = null;
	
	public static MainMenuAccessible Self
	{
		get
		{
			if(_instance == null) _instance = new MainMenuAccessible();
			
			return _instance;
		}
	}
	
	public MainMenuAccessible()
	{
		Initialize();
		StateManager.Change<MainMenuAccessibleState_Intro>();
	}
	
	public int slotIndexToLoad = 0;
	public string languageID = "eng";
	
	public void Update()
	{
		StateManager.Update();
	}
	
	public void Destroy()
	{
		AutomationCommandsManager.instance.DestroyAllRunningCommandsWithoutCallbacks();
		StateManager.Change<MainMenuAccessibleState>();
	}
}
