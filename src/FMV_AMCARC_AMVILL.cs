/*
 * Two video rooms: each hooks the main camera's FMVScript OnEnd in Initialize and calls Success
 * when the video ends. The second also removes the inventory GUI on entry, drops the mini-game
 * back icon each frame while a backIcon object exists, and calls ShowRamoFinale one second after
 * its video ends.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;

//----------     PerRoom 
public class FMV_AMCARC_AMVILL : InteractiveBackGround {

	public FMV_AMCARC_AMVILL (){
		
	}
	
	public override void Initialize (){

		base.Initialize();
	
		Camera.main.GetComponent<FMVScript>().OnEnd+=hFMVEnd;
	}
	
	public override void Update (){
		
		base.Update();
	}
	
	public override void SetupStandardExit (){
		
		
		base.SetupStandardExit();
	}
	
	public override void Exit (){

	}
	
	
	//// Handlers
	public void hFMVEnd(){
		Success();
	}
	
}

//----------     PerRoom 
public class FMV_AMVILL_END : InteractiveBackGround {

	public FMV_AMVILL_END (){
		
	}
	
	public override void Initialize (){

		base.Initialize();
	
		Camera.main.GetComponent<FMVScript>().OnEnd+=hFMVEnd;
		
		Adventure.current.ui.DestroyGUIInventory();
		
	}
	
	public override void Update (){
		
		if (GameObject.Find("backIcon")){((AdventureUI_PC)Adventure.current.ui).
			DestroyCustomComponentOfType<EymerichGUIMiniGameBar_BackIcon>("AdventureMiniGameView");}
		
		
		base.Update();
	}
	
	public override void SetupStandardExit (){
		
		
		base.SetupStandardExit();
	}
	
	public override void Exit (){

	}
	
	
	//// Handlers
	public void hFMVEnd(){
		Success();
		
		// The ease serves only as a one-second timer: it has no progress handler, so only its
		// complete handler runs, once.
		Easing.easeFloat(0,1,1,EasingType.Linear).setOnEasingComplete(delegate(){
			ShowRamoFinale();
		});
		
	}
	
	
	
	private void ShowRamoFinale(){
		
		
	}
}
