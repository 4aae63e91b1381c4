/*
 * Holds the puzzle's states, each entered through _stateManager.Change with a new instance, so
 * fields such as _time start at zero on every entry. AMCARC04_SFI01_BaseState keeps the parent
 * scene, empty handlers for every click event and the shared OpenDoors and Reset helpers; each
 * numbered state overrides only the events it accepts. Each state registers the next target,
 * removes the one just used, and animates its part in Update. OnNextSolutionStep clicks the
 * expected target automatically once enough time has passed in the state.
 */
using PelveTec.AdventureEngine;
using PelveTec.States;
using UnityEngine;

namespace MiniGames.AMCARC04SFI01
{
	public class AMCARC04_SFI01_BaseState : MiniGameState
	{
		protected AMCARC04_SFI01 _parent;
		
		/// <summary>
		/// Seconds since this state was created, summed from Time.deltaTime in Update; the
		/// automatic solution steps wait on it.
		/// </summary>
		protected float _time; 
		
		/// <summary>
		/// Lock element and the state checked by State0 to decide whether to switch to the
		/// autocomplete state on entry.
		/// </summary>
		protected string serraturaElementID = "ITEM_AMCARC04_Serratura";
		protected string serraturaServeChiaveState = "SERVE_CHIAVE";
		
		public AMCARC04_SFI01_BaseState(AMCARC04_SFI01 parent_)
		{
			_parent = parent_;
		}
		public override void Initialize()
		{
			base.Initialize();
			
			Debug.Log("**************************************" + GetType().Name + "****");
		}
		
		public override void Update()
		{
			base.Update();
			
			_time += Time.deltaTime;
		}
		
		/* EVENTS */
		public virtual void OnCentralButton()
		{
		}
		
		public virtual void OnStatua0Arm()
		{
		}
		
		public virtual void OnStatua0Head()
		{
		}
		
		public virtual void OnHorizontalSlider()
		{
		}
		
		public virtual void OnDxDxButton()
		{
		}
		
		public virtual void OnDxSxButton()
		{
		}
		
		public virtual void OnStatua1Aureola()
		{
		}
		
		public virtual void OnDxBottomSlider()
		{
		}
		
		public virtual void OnStatua1Sword()
		{
		}
		
		public virtual void OnSxBottomButton()
		{
		}
		
		public virtual void OnSxBottomBar()
		{
		}
		
		public virtual void OnStatua3Book()
		{
		}
		
		public virtual void OnStatua3BrickC()
		{
		}
		
		public virtual void OnStatua3BrickN(string actorName)
		{
		}
		
		public virtual void OnStatua3BrickV()
		{
		}
		
		public virtual void OnStatua3FootDx()
		{
		}
		
		public virtual void OnStatua3FootSx()
		{
		}
		
		public virtual void OnStatua3WingDx()
		{
		}
		
		public virtual void OnStatua3WingSx()
		{
		}
		
		protected void OpenDoors()
		{
			// eulerAngles.y is reported from 0 to 360. The right door keeps turning at -50 degrees
			// per second about a pivot 0.3 units right of its start until it reads 240 or less; at
			// 60 frames per second that is about 0.83 degrees a frame.
			if (_parent.doorDXRef.transform.localRotation.eulerAngles.y > 240)
			{
				_parent.doorDXRef.transform.RotateAround(_parent.doorDXoriginalPos + Vector3.right * 0.3f, Vector3.up, -50*Time.deltaTime);
			}
			
			// The left door turns the other way, about a pivot 5.7 units left of its start, until
			// it reads 120 or more; both checks run every frame, so the rotation stops by itself.
			if (_parent.doorSXRef.transform.localRotation.eulerAngles.y < 120)
			{
				_parent.doorSXRef.transform.RotateAround(_parent.doorSXoriginalPos + Vector3.left * 5.7f, Vector3.up, 50*Time.deltaTime);
			}
		}
		
		protected void Reset()
		{
			_stateManager.Change(new AMCARC04_SFI01_RESET(_parent));
		}
	}
	
	public class AMCARC04_SFI01_State0 : AMCARC04_SFI01_BaseState
	{
		public AMCARC04_SFI01_State0(AMCARC04_SFI01 parent_) : base(parent_)
		{}
		
		public override void Initialize()
		{
			base.Initialize();
			
			_parent.setupCentralButton();
			
			AdventureElementLogic el = Adventure.current.logic.GetElementByID(serraturaElementID);
			
			// When the lock element is already in the SERVE_CHIAVE state, the puzzle leaves State0
			// straight after entering it.
			if(el.CurrentStateID == serraturaServeChiaveState)
				_stateManager.Change(new AMCARC04_SFI01_StateAUTOCOMPLETATO(_parent));
		}
		
		public override void OnCentralButton()
		{
			_parent.Talk("1887", "1887");
			_stateManager.Change(new AMCARC04_SFI01_State1(_parent));
		}
		
		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();
			MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statuaCbuttonC_IO, 0);
		}
	}
	
	public class AMCARC04_SFI01_State1 : AMCARC04_SFI01_BaseState
	{
		public AMCARC04_SFI01_State1(AMCARC04_SFI01 parent_) : base(parent_)
		{}
		
		public override void Initialize()
		{
			base.Initialize();
			
			_parent.setupStatua0arm();
			_parent.setupSxBottom_button();
			
			// The central button is removed and its field cleared, so it cannot be pressed again
			// in this run.
			MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statuaCbuttonC_IO, true);
			_parent.statuaCbuttonC_IO = null;
			
			_parent.PlaySound("Mecahnism3", "AMCARC04_SFI02", 1.0f);
		}
		
		public override void Update()
		{
			base.Update();
			//open doors
			OpenDoors();
		}
		
		public override void OnStatua0Arm()
		{
			_stateManager.Change(new AMCARC04_SFI01_State2(_parent));
		}
		
		public override void OnSxBottomButton()
		{
			Reset();
		}
		
		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();
			// The automatic step clicks the arm only after 2 seconds in this state.
			if(_time>2){
			MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statua0arm_IO, 0);
			}
		}
	}
	
	public class AMCARC04_SFI01_State2 : AMCARC04_SFI01_BaseState
	{
		protected GameObject _arm;
		protected Vector3 _hardcodedArmPos = new Vector3(8.41809f, 0.7370291f, 6.175547f);
		public AMCARC04_SFI01_State2(AMCARC04_SFI01 parent_) : base(parent_)
		{}
		
		public override void Initialize()
		{
			base.Initialize();
			
			// The arm target already exists from State1, so this call returns early and only
			// supplies the reference read on the next line.
			_parent.setupStatua0arm();
			_arm = (_parent.statua0arm_IO as AdventureElementViewBehaviour).gameObject;
			_parent.setupStatua0head();
			MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statua0arm_IO, true);
			
			_parent.PlayRockSound();
		}
		
		public override void Update()
		{
			base.Update();
			
			_arm.transform.RotateAround(_hardcodedArmPos, Vector3.forward, -20*Time.deltaTime);

			// Euler angles wrap to 0 to 360, so the upper limit of 180 keeps readings near 360
			// from passing; the state moves on once z is above 29.
			if(_arm.transform.localRotation.eulerAngles.z > 29 &&
			   _arm.transform.localRotation.eulerAngles.z < 180)
			{
				_stateManager.Change(new AMCARC04_SFI01_State3(_parent));
			}
		}
	}
	
	public class AMCARC04_SFI01_State3 : AMCARC04_SFI01_BaseState
	{
		protected GameObject _head;
		
		public AMCARC04_SFI01_State3(AMCARC04_SFI01 parent_) : base(parent_)
		{}
		
		public override void Initialize()
		{
			base.Initialize();
			
			_parent.setupStatua0head();
			_head = (_parent.statua0head_IO as AdventureElementViewBehaviour).gameObject;
			
			MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statua0arm_IO, true);		
			
			_parent.PlayRockSound();
			_parent.PlayRockSound();
		}
		
		public override void Update()
		{
			base.Update();
			
			// Each frame moves the head a fraction 10*deltaTime of the way to y = 0; at deltaTime
			// 0.02 that fraction is 0.2, so y goes 1, 0.8, 0.64, 0.51, 0.41.
			_head.transform.localPosition = Vector3.Lerp(_head.transform.localPosition, new Vector3(_head.transform.localPosition.x, 0, _head.transform.localPosition.z), 10*Time.deltaTime);
		}
		
		public override void OnStatua0Head()
		{
			// A click counts only after the head has sunk below 0.5, so earlier clicks are
			// ignored.
			if(_head.transform.localPosition.y < 0.5f)
			{
				_stateManager.Change(new AMCARC04_SFI01_State4(_parent));
			}
		}
		
		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();
			if(_time>1){
			MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statua0head_IO, 0);
			}
		}
	}
	
	public class AMCARC04_SFI01_State4 : AMCARC04_SFI01_BaseState
	{
		protected GameObject _head;
		protected GameObject _verticalSlider;
		
		public AMCARC04_SFI01_State4(AMCARC04_SFI01 parent_) : base(parent_)
		{}
		
		public override void Initialize()
		{
			base.Initialize();
			
			_parent.setupStatua0head();
			_head = (_parent.statua0head_IO as AdventureElementViewBehaviour).gameObject;
			
			_parent.setupMDxHorizontalSlider();
			_verticalSlider = GameObject.Find("mdx_vertic");
			
			MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statua0head_IO, true);
			_parent.statua0head_IO = null;
			_parent.PlayRockSound();
		}
		
		public override void Update()
		{
			base.Update();
			
			_verticalSlider.transform.localPosition = Vector3.Lerp(_verticalSlider.transform.localPosition, new Vector3(_verticalSlider.transform.localPosition.x, -0.03150835f, _verticalSlider.transform.localPosition.z), 10*Time.deltaTime);
		}

		public override void OnHorizontalSlider()
		{
			_stateManager.Change(new AMCARC04_SFI01_State5(_parent));
		}
		
		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();
			if(_time > 1)
				MiniGamesUtils.AutomationClickOnViewElementAction(_parent.mdxHorizontal_IO, 0);
		}
	}
	
	public class AMCARC04_SFI01_State5 : AMCARC04_SFI01_BaseState
	{
		protected GameObject _horizontalSlider;
				
		public AMCARC04_SFI01_State5(AMCARC04_SFI01 parent_) : base(parent_)
		{}
		
		public override void Initialize()
		{
			base.Initialize();
			
			_parent.setupMDxHorizontalSlider();
			_horizontalSlider = (_parent.mdxHorizontal_IO as AdventureElementViewBehaviour).gameObject;
			
			_parent.setupMDxDxButton();
			
			MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.mdxHorizontal_IO, true);
			_parent.PlayRockSound();
		}
		
		public override void Update()
		{
			// The slider moves before base.Update adds to _time, the reverse of the other states;
			// the lerp on z follows the same fraction-per-frame rule as the head.
			_horizontalSlider.transform.localPosition = Vector3.Lerp(_horizontalSlider.transform.localPosition, new Vector3(_horizontalSlider.transform.localPosition.x, _horizontalSlider.transform.localPosition.y, 0.00767794f), 10*Time.deltaTime);
			
			base.Update();
		}
		
		public override void OnDxDxButton()
		{
			_stateManager.Change(new AMCARC04_SFI01_State6(_parent));
		}
		
		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();
			// After one second the automatic step presses the Dx button, which leads to State6.
			if(_time > 1)
				MiniGamesUtils.AutomationClickOnViewElementAction(_parent.mdxDxBt_IO, 0);
		}
	}
};
