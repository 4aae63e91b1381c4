/*
 * Runs a two-stage mini game. Stone buttons pt1–pt19 each turn a cross named croce a step, and
 * pt20 restarts the panel. Once 17 presses are counted, the cross itself becomes pullable, and
 * pulling it ends the game with Success. AMCARC04_SFI02 creates the clickable elements and
 * forwards every click to whichever state the state manager holds, so State0 and State1 share the
 * parent's fields and its Reset. OmbraCroce separately moves and scales a shadow object from the
 * offset and range of a tracked Light.
 */
using System;
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.States;
using MiniGames.AMCARC10SFI01;

public class AMCARC04_SFI02 : InteractiveBackGround {
	
	/// <summary>
	/// Buttons the automated solver may press, in this order: pt2, pt3, pt5–pt19. pt1, pt4 and the
	/// reset button pt20 are left out, though pt1 and pt4 still count when pressed by hand.
	/// </summary>
	public IAdventureElementView[] AMCARC04_SFI02_buttonList;
	
	public IAdventureElementView AMCARC04_SFI02_button1;
	
	public IAdventureElementView AMCARC04_SFI02_button2;
	
	public IAdventureElementView AMCARC04_SFI02_button3;
	
	public IAdventureElementView AMCARC04_SFI02_button4;
	
	public IAdventureElementView AMCARC04_SFI02_button5;
	
	public IAdventureElementView AMCARC04_SFI02_button6;
	
	public IAdventureElementView AMCARC04_SFI02_button7;
	
	public IAdventureElementView AMCARC04_SFI02_button8;
	
	public IAdventureElementView AMCARC04_SFI02_button9;
	
	public IAdventureElementView AMCARC04_SFI02_button10;
	
	public IAdventureElementView AMCARC04_SFI02_button11;
	
	public IAdventureElementView AMCARC04_SFI02_button12;
	
	public IAdventureElementView AMCARC04_SFI02_button13;
	
	public IAdventureElementView AMCARC04_SFI02_button14;
	
	public IAdventureElementView AMCARC04_SFI02_button15;
	
	public IAdventureElementView AMCARC04_SFI02_button16;
	
	public IAdventureElementView AMCARC04_SFI02_button17;
	
	public IAdventureElementView AMCARC04_SFI02_button18;
	
	public IAdventureElementView AMCARC04_SFI02_button19;
	
	public IAdventureElementView AMCARC04_SFI02_button20;
	
	public IAdventureElementView AMCARC04_SFI02_croce;
	
	/// <summary>
	/// The first state is set before the opening sound and dialogue 859 play. State0's constructor
	/// finds croce, and its Initialize creates and fades in the buttons.
	/// </summary>
	public override void Initialize() {
		base.Initialize();
		_stateManager.Change(new AMCARC04_SFI02_State0(this));
		PlaySound("opening1", 1f);
		Talk("859", "859", null);
	}
	
	/// <summary>
	/// Each restart swaps in a fresh State0, so the press count and cross goal start over, and its
	/// Initialize calls SetupButton again to recreate and fade in all twenty buttons.
	/// </summary>
	public void Reset() {
		Talk("1878", "1878", null);
		PlaySound("Mistake", 1f);
		_stateManager.Change(new AMCARC04_SFI02_State0(this));
	}
	
	public void SetupCroce() {
		AMCARC04_SFI02_croce = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("croce", "PULL", OnCroceClick);
	}
	
	/// <summary>
	/// Fades the object's FadeObject component in or out over 1, so the object must carry that
	/// component.
	/// </summary>
	public void ShowButton(GameObject buttonGo, bool show) {
		if ((show == false)) {
			buttonGo.GetComponent<FadeObject>().FadeOut(1f);
		}
		else {
			buttonGo.GetComponent<FadeObject>().FadeIn(1f);
		}
	}
	
	/// <summary>
	/// Every call reassigns the twenty element fields and rebuilds the list. pt20 alone is wired to
	/// OnResetButtonClick; the others go to OnBottoneClick.
	/// </summary>
	public void SetupButton() {
		AMCARC04_SFI02_button1 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt1", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt1"), true);
		AMCARC04_SFI02_button2 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt2", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt2"), true);
		AMCARC04_SFI02_button3 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt3", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt3"), true);
		AMCARC04_SFI02_button4 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt4", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt4"), true);
		AMCARC04_SFI02_button5 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt5", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt5"), true);
		AMCARC04_SFI02_button6 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt6", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt6"), true);
		AMCARC04_SFI02_button7 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt7", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt7"), true);
		AMCARC04_SFI02_button8 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt8", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt8"), true);
		AMCARC04_SFI02_button9 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt9", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt9"), true);
		AMCARC04_SFI02_button10 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt10", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt10"), true);
		AMCARC04_SFI02_button11 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt11", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt11"), true);
		AMCARC04_SFI02_button12 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt12", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt12"), true);
		AMCARC04_SFI02_button13 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt13", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt13"), true);
		AMCARC04_SFI02_button14 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt14", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt14"), true);
		AMCARC04_SFI02_button15 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt15", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt15"), true);
		AMCARC04_SFI02_button16 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt16", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt16"), true);
		AMCARC04_SFI02_button17 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt17", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt17"), true);
		AMCARC04_SFI02_button18 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt18", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt18"), true);
		AMCARC04_SFI02_button19 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt19", "PRESS", OnBottoneClick);
		ShowButton(GameObject.Find("pt19"), true);
		AMCARC04_SFI02_button20 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("pt20", "PRESS", OnResetButtonClick);
		ShowButton(GameObject.Find("pt20"), true);
		AMCARC04_SFI02_buttonList = new IAdventureElementView[] {
				AMCARC04_SFI02_button2,
				AMCARC04_SFI02_button3,
				AMCARC04_SFI02_button5,
				AMCARC04_SFI02_button6,
				AMCARC04_SFI02_button7,
				AMCARC04_SFI02_button8,
				AMCARC04_SFI02_button9,
				AMCARC04_SFI02_button10,
				AMCARC04_SFI02_button11,
				AMCARC04_SFI02_button12,
				AMCARC04_SFI02_button13,
				AMCARC04_SFI02_button14,
				AMCARC04_SFI02_button15,
				AMCARC04_SFI02_button16,
				AMCARC04_SFI02_button17,
				AMCARC04_SFI02_button18,
				AMCARC04_SFI02_button19};
	}
	
	public override void Update() {
		base.Update();
	}
	
	/// <summary>
	/// Clicks go to the current state. The cast requires that state to derive from
	/// AMCARC04_SFI02_BaseState, and a state that doesn't override the handler ignores the click.
	/// </summary>
	public void OnBottoneClick(ActionLogic action) {
		((AMCARC04_SFI02_BaseState)_stateManager.Current).OnBottoneClick(action);
	}
	
	public void OnResetButtonClick(ActionLogic action) {
		((AMCARC04_SFI02_BaseState)_stateManager.Current).OnResetButtonClick(action);
	}
	
	public void OnCroceClick(ActionLogic action) {
		((AMCARC04_SFI02_BaseState)_stateManager.Current).OnCroceClick(action);
	}
}

/// <summary>
/// Keeps a shadow in step with the light _luce. The shadow moves opposite to the light's
/// displacement by one fifth of it, keeping its own z, and its x and y scale shrink by 1/100 for
/// each unit the light's range drops.
/// </summary>
public class OmbraCroce : MonoBehaviour {
	
	public Light _luce;
	
	private Vector3 _luceStartPos;
	
	private float _luceStartRange;
	
	private Vector3 _ombraStartPos;
	
	private Vector3 _tempPos;
	
	private Vector3 _tempScale;
	
	// Use this for initialization
	void Start() {
		_luceStartPos = _luce.transform.position;
		_luceStartRange = _luce.range;
		_ombraStartPos = this.gameObject.transform.position;
	}
	
	// Update is called once per frame
	void Update() {
		// For example, if the light moves 1 to the right, the shadow sits 0.2 left of its start.
		// If the range falls from 10 to 5, both x and y scale become 1 − 5/100 = 0.95.
		_tempPos = (_ombraStartPos + ((_luceStartPos - _luce.transform.position) 
					/ 5));
		_tempPos.z = this.gameObject.transform.position.z;
		this.gameObject.transform.position = _tempPos;
		_tempScale.x = (1 
					- ((_luceStartRange - _luce.range) 
					/ 100));
		_tempScale.y = (1 
					- ((_luceStartRange - _luce.range) 
					/ 100));
		this.gameObject.transform.localScale = _tempScale;
	}
}

namespace MiniGames.AMCARC10SFI01 {
	/// <summary>
	/// Common base for the panel's states. _time accumulates deltaTime on each Update, and the
	/// three click handlers do nothing unless a state overrides them.
	/// </summary>
	public class AMCARC04_SFI02_BaseState : MiniGameState {
		
		protected AMCARC04_SFI02 _parent;
		
		protected float _time;
		
		public AMCARC04_SFI02_BaseState(AMCARC04_SFI02 parent_)  {
			_parent = parent_;
		}
		
		public override void Update() {
			base.Update();
			_time += Time.deltaTime;
		}
		
		public virtual void OnBottoneClick(ActionLogic action) {
		}
		
		public virtual void OnResetButtonClick(ActionLogic action) {
		}
		
		public virtual void OnCroceClick(ActionLogic action) {
		}
	}
	
	public class AMCARC04_SFI02_State0 : AMCARC04_SFI02_BaseState {
		
		private GameObject _croce;
		
		private Quaternion _croceRotationGoal;
		
		/// <summary>
		/// Presses still needed. Each press counts whether or not its button is in the automation
		/// list, and reaching 0 moves to State1.
		/// </summary>
		private int _buttonCount = 17;
		
		/// <summary>
		/// Set by an automated step and cleared by any press, so only one automated click is
		/// outstanding until a press is handled.
		/// </summary>
		private bool NStoggle;
		
		public AMCARC04_SFI02_State0(AMCARC04_SFI02 parent_) : 
				base(parent_) {
			_croce = GameObject.Find("croce");
			_croceRotationGoal = _croce.transform.localRotation;
		}
		
		public override void Initialize() {
			Debug.Log("AMCARC04_SFI02_State0");
			base.Initialize();
			_parent.SetupButton();
		}
		
		public override void Update() {
			base.Update();
		}
		
		/// <summary>
		/// Eases from the cross's current Euler z to the goal's z over 0.8 with an elastic curve.
		/// Each progress tick rewrites the rotation as (0, 180, value).
		/// </summary>
		public void MuoviCroce() {
			Vector3 temp = _croce.transform.rotation.eulerAngles;
			Easing.easeFloat(temp.z, _croceRotationGoal.z, 0.8f, EasingType.OutElasticBig).setOnEasingProgressFloat(delegate(Easing easing, float val) {
				_croce.transform.rotation = Quaternion.Euler(0, 180, val);
			});
		}
		
		private void PlayButtonSound() {
			System.Random random = new System.Random();
			// Next excludes its upper bound, so the clip is one of Stone_Drag1 to Stone_Drag7.
			int randomButtonInt = random.Next(1, 8);
			string buttonSoundName = ("Stone_Drag" + randomButtonInt.ToString());
			_parent.PlaySound(buttonSoundName, 1);
		}
		
		public override void OnBottoneClick(ActionLogic action) {
			PlayButtonSound();
			// The pressed button is found by its element ID, faded out, and its action reset.
			_parent.ShowButton(GameObject.Find(action.parent.parentElement.Def.ID), false);
			action.parent.Reset();
			Debug.Log("Click On State 0");
			_buttonCount--;
			Debug.Log(("Rimangono " 
							+ (_buttonCount.ToString() + "bottoni da premere.")));
			// Each press adds 360/136 ≈ 2.647 to the goal, so 17 presses add exactly 45.
			_croceRotationGoal.z = (_croceRotationGoal.z 
						+ (360 / 136f));
			this.MuoviCroce();
			if ((_buttonCount == 0)) {
				_stateManager.Change(new AMCARC04_SFI02_State1(_parent));
			}
			else {
				// A count of 16 means this was the first press since the state began, which
				// triggers dialogue 1877.
				if ((_buttonCount == 16)) {
					_parent.Talk("1877", "1877", null);
				}
			}
			NStoggle = false;
		}
		
		/// <summary>
		/// The counter and goal are zeroed and the cross eased back before the parent's Reset
		/// replaces this state with a new State0.
		/// </summary>
		public override void OnResetButtonClick(ActionLogic action) {
			PlayButtonSound();
			_parent.ShowButton(GameObject.Find(action.parent.parentElement.Def.ID), false);
			_buttonCount = 17;
			_croceRotationGoal.z = 0;
			this.MuoviCroce();
			_parent.Reset();
			NStoggle = false;
		}
		
		private void OnFadeCompleted() {
		}
		
		public override void OnNextSolutionStep() {
			if (NStoggle == true) {
				return;
			}
			NStoggle = true;
			Debug.Log(_buttonCount);
			base.OnNextSolutionStep();
			// Skips buttons with no actions left and auto-clicks the first one that still has an
			// action. The empty NextStepIterator is passed as the completion callback.
			foreach (IAdventureElementView buttonView in _parent.AMCARC04_SFI02_buttonList) {
				if ((buttonView.logic.actions.GetAllActions().Count == 0)) {
					continue;
				}
				MiniGamesUtils.AutomationClickOnViewElementAction(buttonView, 0, new PelveTec.AdventureEngine.Adventure.GenericDelegateVOID(NextStepIterator));
				break;
			}
		}
		
		public void NextStepIterator() {
		}
	}
	
	public class AMCARC04_SFI02_State1 : AMCARC04_SFI02_BaseState {
		
		private GameObject _croce;
		
		private Quaternion _croceRotationGoal;
		
		private int _buttonCount = 17;
		
		public AMCARC04_SFI02_State1(AMCARC04_SFI02 parent_) : 
				base(parent_) {
			_croce = GameObject.Find("croce");
			_croceRotationGoal = _croce.transform.localRotation;
			// Dialogue 1879 starts as soon as the state is built, before Initialize registers the
			// PULL action on croce.
			_parent.Talk("1879", "1879", null);
		}
		
		public override void Initialize() {
			Debug.Log("AMCARC04_SFI02_State1");
			base.Initialize();
			_parent.SetupCroce();
		}
		
		public override void Update() {
			base.Update();
		}
		
		public void MuoviCroce() {
			Vector3 temp = _croce.transform.rotation.eulerAngles;
			// Unlike State0, the ease lasts 1, and its completion callback ends the game with the
			// complete sound, dialogue 1880, then Success.
			Easing.easeFloat(temp.z, _croceRotationGoal.z, 1f, EasingType.OutElasticBig).setOnEasingProgressFloat(delegate(Easing easing, float val) {
				_croce.transform.rotation = Quaternion.Euler(0, 180, val);
			}).setOnEasingComplete(delegate() {
				this.OnCroceEnd();
			});
		}
		
		public void OnCroceEnd(){
			_parent.PlaySound("complete", 1);
			_parent.Talk("1880", "1880", delegate() {
				_parent.Success();
			});
		}
		
		public override void OnCroceClick(ActionLogic action) {
			_parent.PlaySound("Mechanism1", 1);
			action.parent.Reset();
			Debug.Log("Click On Croce");
			// The goal stays at the rotation captured when this state was built, so the pull eases
			// toward that angle and its completion drives OnCroceEnd.
			_croceRotationGoal.z = _croceRotationGoal.z;
			this.MuoviCroce();
		}
	
		
		public override void OnNextSolutionStep() {
			base.OnNextSolutionStep();
			// Once the cross has no actions left there is nothing to automate; otherwise its first
			// action is clicked.
			if ((_parent.AMCARC04_SFI02_croce.logic.actions.GetAllActions().Count <= 0)) {
				return;
			}
			MiniGamesUtils.AutomationClickOnViewElementAction(_parent.AMCARC04_SFI02_croce, 0);
		}
	}
}
