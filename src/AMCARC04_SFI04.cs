/*
 * Runs a stepwise click puzzle on a background scene, where each step is a state object from the
 * AMCARC04_SFI04 state classes. Initialize starts the state machine at State0, records where the
 * movable decor objects begin, plays the opening sound and line, and sets every puzzle object to
 * its starting visibility through ResetButtons. Clicks on the elements the states create are
 * routed through OnBottoneClick to whichever state is current. A wrong choice in the later states
 * calls Reset, which restores visibility and positions and starts again from State0. Every show or
 * hide the states do goes through ShowButton's fades.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using MiniGames.AMCARC10SFI01;



public class AMCARC04_SFI04 : InteractiveBackGround
{
	/// <summary>
	/// The states store the clickable elements they create in these fields. A state tells which one
	/// was clicked by comparing the action's parent element with a field's logic, so a field must
	/// be set before a state reads it.
	/// </summary>
	public IAdventureElementView AMCARC04_SFI04_rosone1;
	public IAdventureElementView AMCARC04_SFI04_rosone2;
	public IAdventureElementView AMCARC04_SFI04_rosone3;
	public IAdventureElementView AMCARC04_SFI04_rosone4;
	public IAdventureElementView AMCARC04_SFI04_rosone5;
	public IAdventureElementView AMCARC04_SFI04_rosone6;
	
	public IAdventureElementView AMCARC04_SFI04_pinnacolo;
	public IAdventureElementView AMCARC04_SFI04_pinnacolo2;
	
	public IAdventureElementView AMCARC04_SFI04_sferaPinnacolo;
	public IAdventureElementView AMCARC04_SFI04_sferaInserita;
	public IAdventureElementView AMCARC04_SFI04_bucosfera;
	
	public IAdventureElementView AMCARC04_SFI04_bottone1;
	public IAdventureElementView AMCARC04_SFI04_bottone2;
	public IAdventureElementView AMCARC04_SFI04_bottone3;
	public IAdventureElementView AMCARC04_SFI04_bottone4;
	public IAdventureElementView AMCARC04_SFI04_bottone5;
	public IAdventureElementView AMCARC04_SFI04_bottone6;
	public IAdventureElementView AMCARC04_SFI04_bottone7;
	public IAdventureElementView AMCARC04_SFI04_bottone8;
	public IAdventureElementView AMCARC04_SFI04_bottone9;
	public IAdventureElementView AMCARC04_SFI04_bottoneOro;
	
	public IAdventureElementView AMCARC04_SFI04_colonnina1;
	public IAdventureElementView AMCARC04_SFI04_colonnina2;
	
	public IAdventureElementView AMCARC04_SFI04_decoroSx1;
	public IAdventureElementView AMCARC04_SFI04_decoroSx2pt1;
	public IAdventureElementView AMCARC04_SFI04_decoroSx2pt2;
	
	public IAdventureElementView AMCARC04_SFI04_levaDecoro;
	
	public IAdventureElementView AMCARC04_SFI04_doppiaFasciaSanti;
	public IAdventureElementView AMCARC04_SFI04_fasciaSanti;
	
	public IAdventureElementView AMCARC04_SFI04_corniceOro;
	public IAdventureElementView AMCARC04_SFI04_strutturaLegno;
	
	/// <summary>
	/// Captured in Initialize and written back in ResetButtons, so a retry puts moved decor back
	/// where the scene began.
	/// </summary>
	private Vector3 _startDecoroAlSx01;
	private Vector3 _startDecoroAlSx02;
	private Vector3 _startLevaDecoro;
	private Vector3 _startDoppiaFasc;
	
	public GameObject _polvere;


    override public void Initialize(){
       
        base.Initialize();
        _stateManager.Change(new AMCARC04_SFI04_State0(this));
		// These captures run before ResetButtons below, which writes them back; calling
		// ResetButtons first would move the objects to the zero vector.
		_startDecoroAlSx01 = GameObject.Find("DecoroAlSx01").transform.position;  
		_startDecoroAlSx02 = GameObject.Find("DecoroAlSx02").transform.position; 
		_startLevaDecoro = GameObject.Find("LevaDecoro").transform.position; 
		_startDoppiaFasc = GameObject.Find("DoppiaFasc").transform.position; 
		
		_polvere = GameObject.Find("Polvere"); 
		
		PlaySound("Opening1", "AMCARC04_SFI02");
		Talk("853", "853");
		ResetButtons();
		
    }
	
	public void Reset()
	{
		PlaySound("mistaske", "AMCARC04_SFI02");
		Talk("1885", "1885");
		ResetButtons();
		_stateManager.Change(new AMCARC04_SFI04_State0(this));
	}
	
	public void ShowButton(GameObject buttonGo, bool show)
	{
		// Only the show path switches the renderer on; hiding leaves the renderer as it is and
		// relies on the fade out, with a duration of 1 either way.
		if(show)buttonGo.renderer.enabled = show;
		if (!show)
			buttonGo.GetComponent<FadeObject>().FadeOut(1);
		else 
			buttonGo.GetComponent<FadeObject>().FadeIn(1);
	}
	
	/// <summary>
	/// Sets the starting layout. The base pieces ColonninaO, DecoroAl01, DoppiaFasc and Pinnacolo1
	/// fade in, every other puzzle object fades out, and the moved decor returns to its captured
	/// position. Objects are looked up by name on each call, so each named object must exist in the
	/// scene.
	/// </summary>
	public void ResetButtons()
	{
		ShowButton(GameObject.Find("BottoneO01"), false);
		ShowButton(GameObject.Find("BottoneO02"), false);
		ShowButton(GameObject.Find("BottoneO03"), false);
		ShowButton(GameObject.Find("BottoneO04"), false);
		ShowButton(GameObject.Find("BottoneO05"), false);
		ShowButton(GameObject.Find("BottoneO06"), false);
		ShowButton(GameObject.Find("BottoneO07"), false);
		ShowButton(GameObject.Find("BottoneO08"), false);
		ShowButton(GameObject.Find("BottoneO09"), false);
		ShowButton(GameObject.Find("BottoneOro"), false);
		
		ShowButton(GameObject.Find("Floreale1_"), false);
		ShowButton(GameObject.Find("Floreale2_"), false);
		ShowButton(GameObject.Find("Floreale3_"), false);
		ShowButton(GameObject.Find("Floreale4_"), false);
		ShowButton(GameObject.Find("Floreale5_"), false);
		ShowButton(GameObject.Find("Floreale6_"), false);
		
		ShowButton(GameObject.Find("ColonninaO"), true);
		ShowButton(GameObject.Find("Colonnin01"), false);
		
		ShowButton(GameObject.Find("DecoroAl01"), true);
		ShowButton(GameObject.Find("DecoroAlSx01"), false);
		ShowButton(GameObject.Find("DecoroAlSx02"), false);
		ShowButton(GameObject.Find("LevaDecoro"), false);
		
		GameObject.Find("DecoroAlSx01").transform.position = _startDecoroAlSx01;
		GameObject.Find("DecoroAlSx02").transform.position = _startDecoroAlSx02;
		GameObject.Find("LevaDecoro").transform.position = _startLevaDecoro;
		
		ShowButton(GameObject.Find("DoppiaFasc"), true);
		ShowButton(GameObject.Find("FasciaSant"), false);
		ShowButton(GameObject.Find("CorniceOro"), false);
		
		GameObject.Find("DoppiaFasc").transform.position = _startDoppiaFasc;
			
		ShowButton(GameObject.Find("Pinnacolo1"), true);
		ShowButton(GameObject.Find("PinnacoloA"), false);
		ShowButton(GameObject.Find("SferaInser"), false);
		ShowButton(GameObject.Find("SferaPinna"), false);
		ShowButton(GameObject.Find("BucoSfera1"), false);
		ShowButton(GameObject.Find("StrutturaL"), false);
		
	}
	
	public void PlayRockSound()
	{
		System.Random rnd = new System.Random();
		// Next(1, 8) excludes the upper bound, so this picks one of Stone_Drag1 to Stone_Drag7.
		int rndNum = rnd.Next(1, 8);
		
		string SoundName = "Stone_Drag" + rndNum.ToString();
		PlaySound(SoundName, "AMCARC04_SFI02");
	}
	
	public void PlayMetalSound()
	{
		System.Random rnd = new System.Random();
		// Picks one of Metal_drag1 to Metal_drag3.
		int rndNum = rnd.Next(1, 4);
		
		string SoundName = "Metal_drag" + rndNum.ToString();
		PlaySound(SoundName, "AMCARC04_SFI02");
	}

	
    override public void Update()
    {
        base.Update();
    }
    
    /// <summary>
    /// The current state must derive from AMCARC04_SFI04_BaseState; otherwise the as-cast gives
    /// null and the call throws.
    /// </summary>
    public void OnBottoneClick(ActionLogic action)
    {
        (_stateManager.Current as AMCARC04_SFI04_BaseState).OnBottoneClick(action);
	}
}
