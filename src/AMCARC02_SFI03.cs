using PelveTec.AdventureEngine;
using PelveTec.States;
using PelveTec.AdventureEngine.ViewModes;
using PelveTec.AdventureEngine.ViewModes.Default;

using MiniGames.AMCARC10SFI01;

public class AMCARC02_SFI03 : InteractiveBackGround {
	/// <summary>
	/// Holds the same fifteen elements as the numbered fields, in order 1 to 15; it is only filled
	/// at the end of Initialize.
	/// </summary>
	public IAdventureElementView[] AMCARC02_SFI03_buttonList;
	public IAdventureElementView AMCARC02_SFI03_button1;
	public IAdventureElementView AMCARC02_SFI03_button2;
	public IAdventureElementView AMCARC02_SFI03_button3;
	public IAdventureElementView AMCARC02_SFI03_button4;
	public IAdventureElementView AMCARC02_SFI03_button5;
	public IAdventureElementView AMCARC02_SFI03_button6;
	public IAdventureElementView AMCARC02_SFI03_button7;
	public IAdventureElementView AMCARC02_SFI03_button8;
	public IAdventureElementView AMCARC02_SFI03_button9;
	public IAdventureElementView AMCARC02_SFI03_button10;
	public IAdventureElementView AMCARC02_SFI03_button11;
	public IAdventureElementView AMCARC02_SFI03_button12;
	public IAdventureElementView AMCARC02_SFI03_button13;
	public IAdventureElementView AMCARC02_SFI03_button14;
	public IAdventureElementView AMCARC02_SFI03_button15;
	
	#region Initialization
	public override void Initialize ()
	{
		base.Initialize ();
		
		// The state is installed before the elements exist; State0 receives this instance but
		// reads the button fields only in its click and solution-step handlers, not when
		// constructed.
		_stateManager.Change (new AMCARC02_SFI03_State0(this));
		PlaySound("opening1", 1f);
		Talk ("1425", "1425", null);
		
		//bottoni trascinabili:
		AMCARC02_SFI03_button1 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject ("tagl1", "PULL", OnBottoneClick);
		// Each element is created on the GameObject with that name, uses the "PULL" action and
		// routes to OnBottoneClick; State0 looks up the same tagl names as its cut roots, so each
		// handle sits on the piece that later falls.
		AMCARC02_SFI03_button2 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject ("tagl2", "PULL", OnBottoneClick);
		AMCARC02_SFI03_button3 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject ("tagl3", "PULL", OnBottoneClick);
		AMCARC02_SFI03_button4 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject ("tagl4", "PULL", OnBottoneClick);
		AMCARC02_SFI03_button5 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject ("tagl5", "PULL", OnBottoneClick);
		AMCARC02_SFI03_button6 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject ("tagl6", "PULL", OnBottoneClick);
		AMCARC02_SFI03_button7 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject ("tagl7", "PULL", OnBottoneClick);
		AMCARC02_SFI03_button8 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject ("tagl8", "PULL", OnBottoneClick);
		AMCARC02_SFI03_button9 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject ("tagl9", "PULL", OnBottoneClick);
		AMCARC02_SFI03_button10 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject ("tagl10", "PULL", OnBottoneClick);
		AMCARC02_SFI03_button11 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject ("tagl11", "PULL", OnBottoneClick);
		AMCARC02_SFI03_button12 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject ("tagl12", "PULL", OnBottoneClick);
		AMCARC02_SFI03_button13 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject ("tagl13", "PULL", OnBottoneClick);
		AMCARC02_SFI03_button14 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject ("tagl14", "PULL", OnBottoneClick);
		AMCARC02_SFI03_button15 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject ("tagl15", "PULL", OnBottoneClick);
		
		AMCARC02_SFI03_buttonList = new IAdventureElementView[]{AMCARC02_SFI03_button1,AMCARC02_SFI03_button2,AMCARC02_SFI03_button3,AMCARC02_SFI03_button4,AMCARC02_SFI03_button5,AMCARC02_SFI03_button6,AMCARC02_SFI03_button7,AMCARC02_SFI03_button8,AMCARC02_SFI03_button9,AMCARC02_SFI03_button10,AMCARC02_SFI03_button11,AMCARC02_SFI03_button12,AMCARC02_SFI03_button13,AMCARC02_SFI03_button14,AMCARC02_SFI03_button15};
	}
	
	public void Reset ()
	{
	}
	#endregion
	
	//metodi da sovrascrivere per lo stato corrente
	public override void Update ()
	{
		// Adds nothing to the base; the per-frame logic of this minigame lives in the current
		// state's Update.
		base.Update ();
	}
	
	//------------------------------------------------------------------------------------
	// ON BOTTONE CLICK
	//------------------------------------------------------------------------------------
	
	public void OnBottoneClick (ActionLogic action){
		((AMCARC02_SFI03_BaseState)_stateManager.Current).OnBottoneClick(action);
	}
}
