/*
 * Sets up a ten-button panel for mini game AMCARC04_SFI03. It starts in State0 with dialogue 856
 * and the opening2 sound, and restarts in a fresh State0 with dialogue 1882 and a mistake sound.
 * SetupButton registers a PRESS action on Button1_1 through Button10_1, fades each one out, and
 * keeps them in order in AMCARC04_SFI03_buttonList. Every press is forwarded to the current
 * state's OnBottoneClick; the base state ignores it and counts elapsed time in _time.
 */
using System;
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.States;
using MiniGames.AMCARC10SFI01;

public class AMCARC04_SFI03 : InteractiveBackGround {
	
	public IAdventureElementView[] AMCARC04_SFI03_buttonList;
	
	public IAdventureElementView AMCARC04_SFI03_button1;
	
	public IAdventureElementView AMCARC04_SFI03_button2;
	
	public IAdventureElementView AMCARC04_SFI03_button3;
	
	public IAdventureElementView AMCARC04_SFI03_button4;
	
	public IAdventureElementView AMCARC04_SFI03_button5;
	
	public IAdventureElementView AMCARC04_SFI03_button6;
	
	public IAdventureElementView AMCARC04_SFI03_button7;
	
	public IAdventureElementView AMCARC04_SFI03_button8;
	
	public IAdventureElementView AMCARC04_SFI03_button9;
	
	public IAdventureElementView AMCARC04_SFI03_button10;

    public override void Initialize()
    {
        base.Initialize();

        _stateManager.Change(new AMCARC04_SFI03_State0(this));
        Talk("856", "856", null);
        PlaySound("opening2", "AMCARC04_SFI02", 1f);
    }
	
	/// <summary>
	/// Replacing the state with a new State0 discards whatever progress the previous state held.
	/// </summary>
	public void Reset() {
        Talk("1882", "1882", null);
        PlaySound("Mistake", "AMCARC04_SFI02", 1f);
		_stateManager.Change(new AMCARC04_SFI03_State0(this));
	}
	
	public void ShowButton(GameObject buttonGo,bool show) {
		if ((show == false)) {
			buttonGo.GetComponent<FadeObject>().FadeOut(1f);
		}
		else {
			buttonGo.GetComponent<FadeObject>().FadeIn(1f);
		}
	}
	
	public void PlayButtonSound()
    {
		System.Random random = new System.Random();
		// Next(1, 8) excludes 8, so one of Stone_Drag1 to Stone_Drag7 plays.
		int randomButtonInt = random.Next(1, 8);
		string buttonSoundName = ("Stone_Drag" + randomButtonInt.ToString());
		this.PlaySound(buttonSoundName, "AMCARC04_SFI02", 1f);
	}
	
	public void SetupButton() {
		AMCARC04_SFI03_button1 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Button1_1", "PRESS", OnBottoneClick);
		// Each button gets its PRESS action and is then faded out over 1 rather than in, unlike
		// the buttons on the SFI02 panel.
		ShowButton(GameObject.Find("Button1_1"), false);
		AMCARC04_SFI03_button2 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Button2_1", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("Button2_1"), false);
		AMCARC04_SFI03_button3 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Button3_1", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("Button3_1"), false);
		AMCARC04_SFI03_button4 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Button4_1", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("Button4_1"), false);
		AMCARC04_SFI03_button5 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Button5_1", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("Button5_1"), false);
		AMCARC04_SFI03_button6 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Button6_1", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("Button6_1"), false);
		AMCARC04_SFI03_button7 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Button7_1", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("Button7_1"), false);
		AMCARC04_SFI03_button8 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Button8_1", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("Button8_1"), false);
		AMCARC04_SFI03_button9 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Button9_1", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("Button9_1"), false);
		AMCARC04_SFI03_button10 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Button10_1", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("Button10_1"), false);
		// The list holds all ten buttons in numeric order, from Button1_1 to Button10_1.
		AMCARC04_SFI03_buttonList = new IAdventureElementView[] {
				AMCARC04_SFI03_button1,
				AMCARC04_SFI03_button2,
				AMCARC04_SFI03_button3,
				AMCARC04_SFI03_button4,
				AMCARC04_SFI03_button5,
				AMCARC04_SFI03_button6,
				AMCARC04_SFI03_button7,
				AMCARC04_SFI03_button8,
				AMCARC04_SFI03_button9,
				AMCARC04_SFI03_button10};
	}
	
	public override void Update()
    {
		base.Update();
	}
	
	/// <summary>
	/// The cast requires the current state to derive from AMCARC04_SFI03_BaseState. A state that
	/// doesn't override OnBottoneClick drops the click.
	/// </summary>
	public void OnBottoneClick(ActionLogic action) {
		((AMCARC04_SFI03_BaseState)_stateManager.Current).OnBottoneClick(action);
	}
}

namespace MiniGames.AMCARC10SFI01 {
    /// <summary>
    /// Common base for this panel's states. _parent gives access to the panel, and _time adds
    /// deltaTime on each Update, so it measures time since the state began updating.
    /// </summary>
    public class AMCARC04_SFI03_BaseState : MiniGameState
    {

        protected AMCARC04_SFI03 _parent;

        protected float _time;

        public AMCARC04_SFI03_BaseState(AMCARC04_SFI03 parent_)
        {
            _parent = parent_;
        }

        public override void Update()
        {
            base.Update();
            _time += Time.deltaTime;
        }

        public virtual void OnBottoneClick(ActionLogic action)
        {
        }
    }
}
