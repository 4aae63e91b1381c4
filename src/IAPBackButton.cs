using UnityEngine;



using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;

public class IAPBackButton : MonoBehaviour
{
	bool _over;
	
	
	
	// Use this for initialization
	void Start ()
	{	
	

	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	public void OnMouseOver()
	{
		_over=true;
	}
	
	public void OnMouseExit()
	{
		_over=false;
	}
	
	public void OnMouseUp()
	{
		
		if (Adventure.current==null)
		{
			Debug.Log("NO ADVENTURE");
			return;
		}
		
		Debug.LogError("Adventure.current.StateManager state ="+Adventure.current.StateManager.Current);
		
		// options
		
		AdventureMainState_Game gameState = Adventure.current.StateManager.Current as AdventureMainState_Game;
		if (gameState != null){ // questo vuol dire che sono in game e cliccando sul pulsante Options devo settare la mainState su quella di Options
			
			AdventureMainState_Game.Pause();
			Adventure.current.AutoSave();
			Adventure.current.StateManager.Change<AdventureMainState_Menu>();
			GUIPause.DestroyCurrent();
			GUISelectedElement.DestroyCurrent();//devo distruggere manualmente il cursore
			AdventureMainState_Game.paused = false;
			GUISelectedElement.DestroyCurrent();//devo distruggere manualmente il cursore
			return;
		}
			
			
			
	
		Adventure.current.StateManager.Change<AdventureMainState_Menu>();
	}
}
