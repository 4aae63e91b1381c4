/*
 * Drives one puzzle scene: Initialize records the door positions and enters the first state, and
 * from then on each click on a registered scene object reaches an On... handler here, which passes
 * it to whichever AMCARC04_SFI01_BaseState is current in _stateManager. The states decide which
 * objects are clickable by calling the setup... methods, each of which registers a click target
 * once and keeps it in a matching field. ResetButtons removes them all and clears the fields so
 * the setups can run again. Reset rebuilds the scene object from its prefab and restarts at
 * State0, and PlayRockSound and PlayMetalSound pick a random sound variant.
 */
using System;
using PelveTec.AdventureEngine;
using MiniGames.AMCARC04SFI01;
using UnityEngine;

public class AMCARC04_SFI01 : InteractiveBackGround
{
   
	//references for open doors
	public GameObject doorDXRef;
	public GameObject doorSXRef;	
	/// <summary>
	/// World positions of the doors as found in Initialize; OpenDoors offsets them to get each
	/// door's pivot.
	/// </summary>
	public Vector3 doorDXoriginalPos;
	public Vector3 doorSXoriginalPos;
	
	
	/// <summary>
	/// Registered click targets, one per scene object. A null field means the object is not
	/// registered: every setup method below checks its field and returns early, so a second call
	/// creates no second target, and ResetButtons sets all of them back to null.
	/// </summary>
	public IAdventureElementView statuaCbuttonC_IO = null;
	public IAdventureElementView statua0arm_IO = null;
	public IAdventureElementView statua0head_IO = null;
	public IAdventureElementView mdxHorizontal_IO = null;
	public IAdventureElementView mdxDxBt_IO = null;
	public IAdventureElementView mdxSxBt_IO = null;
	public IAdventureElementView statua1aureola_IO = null;
	public IAdventureElementView dxBottom_slider_IO = null;
	public IAdventureElementView statua1sword_IO = null;
	public IAdventureElementView sxBottom_button_IO = null;
	public IAdventureElementView sxBottom_bar_IO = null;
	public IAdventureElementView statua3book_IO = null;
	public IAdventureElementView statua3brickC_IO = null;
	public IAdventureElementView statua3brick1_IO = null;
	public IAdventureElementView statua3brick2_IO = null;
	public IAdventureElementView statua3brick3_IO = null;
	public IAdventureElementView statua3brickVDx_IO = null;
	public IAdventureElementView statua3brickVSx_IO = null;
	public IAdventureElementView statua3footDx_IO = null;
	public IAdventureElementView statua3footSx_IO = null;
	public IAdventureElementView statua3wingDx_IO = null;
	public IAdventureElementView statua3wingSx_IO = null;
	
	public int nFoot = 0;
	
    public override void Initialize()
	{
		base.Initialize();
		
		PlaySound("Opening2", "AMCARC04_SFI02", 1.0f);
		Talk("858", "858");
		
		// Both door lookups must come before the state change below, because State1's Update reads
		// these references and positions through OpenDoors.
		doorDXRef = GameObject.Find("doorDx");
		doorDXoriginalPos = doorDXRef.transform.position;
			
		doorSXRef = GameObject.Find("doorSx");
		doorSXoriginalPos = doorSXRef.transform.position;
		
		
		// Enters the first state; State0 registers the central button and may switch straight to
		// the autocomplete state.
		_stateManager.Change(new AMCARC04_SFI01_State0(this));
    }
	
	public void Reset()
	{
		// The click targets are removed and their fields cleared before the scene object is
		// rebuilt, so the setup methods called by the new State0 create fresh targets instead of
		// returning early.
		ResetButtons();
		
		// DestroyImmediate removes the current scene object at once rather than at the end of the
		// frame, so the Find calls below cannot return the doors of the old copy.
		GameObject.DestroyImmediate(GameObject.Find("AMCARC04-SFI01"));
		GameObject go = ResourcesManager.Self.GetGameObjectFromCommonPrefab("AMCARC04-SFI01");
		// Renamed so that the Find in the next Reset matches this instance by its exact name.
		go.name = "AMCARC04-SFI01";
		
		//references for open doors
		doorDXRef = GameObject.Find("doorDx");
		doorSXRef = GameObject.Find("doorSx");
		
		// Restarts from State0 as Initialize does, but without the opening sound and line.
		_stateManager.Change(new AMCARC04_SFI01_State0(this));
	}
	
	public override void Update()
	{
		base.Update();
	}
	
	public void setupCentralButton()
	{
		if (statuaCbuttonC_IO != null)
			return;
		
		statuaCbuttonC_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("statuaC_buttonC", "PRESS", OnCentralButton);
	}
	
	public void setupStatua0arm()
	{
		if (statua0arm_IO != null)
			return;
		
		statua0arm_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("statua0_arm", "PRESS", OnStatua0Arm);
	}
	
	public void setupStatua0head()
	{
		if (statua0head_IO != null)
			return;
		
		statua0head_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("statua0_head", "PRESS", OnStatua0Head);
	}
	
	public void setupMDxHorizontalSlider()
	{
		if (mdxHorizontal_IO != null)
			return;
		
		mdxHorizontal_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("mdx_horizo", "PRESS", OnHorizontalSlider);
	}
	
	public void setupMDxDxButton()
	{
		if (mdxDxBt_IO != null)
			return;
		
		mdxDxBt_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("mdx_dxbt", "PRESS", OnDxDxButton);
	}
	
	public void setupMDxSxButton()
	{
		if (mdxSxBt_IO != null)
			return;
		
		mdxSxBt_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("mdx_sxbt", "PRESS", OnDxSxButton);
	}
	
	public void setupStatua1aureola()
	{
		if (statua1aureola_IO != null)
			return;
		
		statua1aureola_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("statua1_aureola", "PRESS", OnStatua1Aureola);
	}
	
	public void setupDxBottom_slider()
	{
		if (dxBottom_slider_IO != null)
			return;
		
		dxBottom_slider_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("dxBottom_slider", "PRESS", OnDxBottomSlider);
	}
	
	public void setupStatua1sword()
	{
		if (statua1sword_IO != null)
			return;
		
		statua1sword_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("statua1_sword", "PRESS", OnStatua1Sword);
	}
	
	public void setupSxBottom_button()
	{
		if (sxBottom_button_IO != null)
			return;
		
		sxBottom_button_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("sxBottom", "PRESS", OnSxBottomButton);
	}
	
	public void setupSxBottom_bar()
	{
		if (sxBottom_bar_IO != null)
			return;
		
		sxBottom_bar_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("sxBottom_bar", "PRESS", OnSxBottomBar);
	}
	
	public void setupStatua3_book()
	{
		if (statua3book_IO != null)
			return;
		statua3book_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("statua3_bookA", "PRESS", OnStatua3Book);
	}
	
	public void setupStatua3_brickC()
	{
		if (statua3brickC_IO != null)
			return;
		// Unlike the other targets, this one is registered with the USE action name rather than
		// PRESS.
		statua3brickC_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("statua3_brickC", "USE", OnStatua3BrickC);
	}
	
	/// <summary>
	/// Registers three bricks that share the OnStatua3BrickN handler; only the brick1 field is
	/// checked, so a second call creates none of the three again.
	/// </summary>
	public void setupStatua3_brickN()
	{
		if (statua3brick1_IO != null)
			return;
		statua3brick1_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("statua3_brick1", "PRESS", OnStatua3BrickN);
		// brick2 is only made clickable while its Renderer is enabled; otherwise its field stays
		// null and it gets no target.
		if(GameObject.Find("statua3_brick2").GetComponent<Renderer>().enabled)
			statua3brick2_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("statua3_brick2", "PRESS", OnStatua3BrickN);
		statua3brick3_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("statua3_brick3", "PRESS", OnStatua3BrickN);
	}
	
	/// <summary>
	/// Both big bricks share OnStatua3BrickV, so the state cannot tell which one was clicked; the
	/// guard checks only the Dx field.
	/// </summary>
	public void setupStatua3_brickV()
	{
		if (statua3brickVDx_IO != null)
			return;
		statua3brickVDx_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("statua3_bigBrickDx", "PRESS", OnStatua3BrickV);
		statua3brickVSx_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("statua3_bigBrickSx", "PRESS", OnStatua3BrickV);
	}
	
	/// <summary>
	/// Same pairing as above, with one guard on the Dx field, but each foot has its own handler.
	/// </summary>
	public void setupStatua3_foot()
	{
		if (statua3footDx_IO != null)
			return;
		statua3footDx_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("footDxCollider", "PRESS", OnStatua3FootDx);
		statua3footSx_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("footSxCollider", "PRESS", OnStatua3FootSx);
	}
	
	public void setupStatua3_wingDx()
	{
		if (statua3wingDx_IO != null)
			return;
		statua3wingDx_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("wingsDx", "PRESS", OnStatua3WingDx);
	}
	
	public void setupStatua3_wingSx()
	{
		if (statua3wingSx_IO != null)
			return;
		statua3wingSx_IO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("wingsSx", "PRESS", OnStatua3WingSx);
	}
	
	/// <summary>
	/// Tears down all 22 targets and then clears every field; without the nulling, each setup
	/// method would see its old reference and skip creating a new target.
	/// </summary>
	public void ResetButtons()
	{
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(statuaCbuttonC_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(statua0arm_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(statua0head_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(mdxHorizontal_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(mdxDxBt_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(mdxSxBt_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(statua1aureola_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(dxBottom_slider_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(statua1sword_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(sxBottom_button_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(sxBottom_bar_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(statua3book_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(statua3brickC_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(statua3brick1_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(statua3brick2_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(statua3brick3_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(statua3brickVDx_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(statua3brickVSx_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(statua3footDx_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(statua3footSx_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(statua3wingDx_IO, true);
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(statua3wingSx_IO, true);
		
		statuaCbuttonC_IO = null;
		statua0arm_IO = null;
		statua0head_IO = null;
		mdxHorizontal_IO = null;
		mdxDxBt_IO = null;
		mdxSxBt_IO = null;
		statua1aureola_IO = null;
		dxBottom_slider_IO = null;
		statua1sword_IO = null;
		sxBottom_button_IO = null;
		sxBottom_bar_IO = null;
		statua3book_IO = null;
		statua3brickC_IO = null;
		statua3brick1_IO = null;
		statua3brick2_IO = null;
		statua3brick3_IO = null;
		statua3brickVDx_IO = null;
		statua3brickVSx_IO = null;
		statua3footDx_IO = null;
		statua3footSx_IO = null;
		statua3wingDx_IO = null;
		statua3wingSx_IO = null;
	}
			
	public void PlayRockSound()
	{
		// rand.Next(1, 8) excludes its upper bound, so idx runs from 1 to 7; for idx 3 the sound
		// requested is Stone_Drag3.
		System.Random rand = new System.Random();
	    int idx = rand.Next(1, 8);
		string soundName = "Stone_Drag" + idx.ToString();
		PlaySound(soundName, "AMCARC04_SFI02", 1.0f);
	}
	
	public void PlayMetalSound()
	{
		System.Random rand = new System.Random();
	    // Same scheme with an upper bound of 4: idx runs from 1 to 3, giving Metal_drag1 to
	    // Metal_drag3.
	    int idx = rand.Next(1, 4);
		string soundName = "Metal_drag" + idx.ToString();
		PlaySound(soundName, "AMCARC04_SFI02", 1.0f);
	}
	
	/* EVENTS */
	public void OnCentralButton(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnCentralButton();
	}
	
	/// <summary>
	/// Each handler, like OnCentralButton above, forwards the click to the current state; a state
	/// reacts only to the events it overrides, since every base version is empty.
	/// </summary>
	public void OnStatua0Arm(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnStatua0Arm();
	}
	
	public void OnStatua0Head(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnStatua0Head();
	}
	
	public void OnHorizontalSlider(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnHorizontalSlider();
	}
	
	public void OnDxDxButton(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnDxDxButton();
	}
	
	public void OnDxSxButton(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnDxSxButton();
	}
	
	public void OnStatua1Aureola(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnStatua1Aureola();
	}
	
	public void OnDxBottomSlider(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnDxBottomSlider();
	}
	
	public void OnStatua1Sword(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnStatua1Sword();
	}
	
	public void OnSxBottomButton(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnSxBottomButton();
	}
	
	public void OnSxBottomBar(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnSxBottomBar();
	}
	
	public void OnStatua3Book(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnStatua3Book();
	}
	
	public void OnStatua3BrickC(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnStatua3BrickC();
	}
	
	/// <summary>
	/// All three small bricks share this handler, so it passes the ID of the clicked element's
	/// definition, taken from the action, and the state can tell the bricks apart.
	/// </summary>
	public void OnStatua3BrickN(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnStatua3BrickN(action.parent.parentElement.Def.ID);
	}
	
	public void OnStatua3BrickV(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnStatua3BrickV();
	}
	
	public void OnStatua3FootDx(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnStatua3FootDx();
	}
	
	public void OnStatua3FootSx(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnStatua3FootSx();
	}
	
	public void OnStatua3WingDx(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnStatua3WingDx();
	}
	
	public void OnStatua3WingSx(ActionLogic action)
	{
		(_stateManager.Current as AMCARC04_SFI01_BaseState).OnStatua3WingSx();
	}
}
