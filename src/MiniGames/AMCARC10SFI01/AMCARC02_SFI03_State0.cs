using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.States;

using PelveTec.AdventureEngine.ViewModes;
using PelveTec.AdventureEngine.ViewModes.Default;

using MiniGames.AMCARC10SFI01;

namespace MiniGames.AMCARC10SFI01 {
	/// <summary>
	/// Common base for this minigame's states; the owner casts its current state to this type to
	/// forward presses, so any state put into its state manager has to derive from it or the cast
	/// throws InvalidCastException.
	/// </summary>
	public class AMCARC02_SFI03_BaseState:MiniGameState {
		
		/// <summary>
		/// Owning scene object, used to reach the button fields, Talk and Success.
		/// </summary>
		protected AMCARC02_SFI03 _parent;
		/// <summary>
		/// Seconds accumulated from Time.deltaTime, starting at zero when the state is constructed.
		/// </summary>
		protected float _time;
		
		public AMCARC02_SFI03_BaseState(AMCARC02_SFI03 parent_){
			_parent = parent_;
		}
		
		public override void Update ()
		{
			base.Update ();
			// Advances the clock once per frame, after the base update has run.
			_time += Time.deltaTime;
		}
		
		/// <summary>
		/// Does nothing by default, so a press reaching a state without an override is ignored.
		/// </summary>
		public virtual void OnBottoneClick(ActionLogic action){
			
		}
		
	}

	//------------------------------------------------------------------------------------
	// STATO ZERO
	//------------------------------------------------------------------------------------
	
	public class AMCARC02_SFI03_State0:AMCARC02_SFI03_BaseState{
		
		/// <summary>
		/// Set by DelayedEnd two seconds after the last root is cut; while false, mouse presses in
		/// Update have no effect.
		/// </summary>
		private bool _minigameEnded;
		
		//radici tagliate da far cadere
		private GameObject _radiceTagliata1;
		/// <summary>
		/// Index n pairs with _radiceIntera n and with the owner's button n; all thirty references
		/// are filled by Initialize through GameObject.Find.
		/// </summary>
		private GameObject _radiceTagliata2;
		private GameObject _radiceTagliata3;
		private GameObject _radiceTagliata4;
		private GameObject _radiceTagliata5;
		private GameObject _radiceTagliata6;
		private GameObject _radiceTagliata7;
		private GameObject _radiceTagliata8;
		private GameObject _radiceTagliata9;
		private GameObject _radiceTagliata10;
		private GameObject _radiceTagliata11;
		private GameObject _radiceTagliata12;
		private GameObject _radiceTagliata13;
		private GameObject _radiceTagliata14;
		private GameObject _radiceTagliata15;
		
		//radici intere da spegnere
		private GameObject _radiceIntera1;
		private GameObject _radiceIntera2;
		private GameObject _radiceIntera3;
		private GameObject _radiceIntera4;
		private GameObject _radiceIntera5;
		private GameObject _radiceIntera6;
		private GameObject _radiceIntera7;
		private GameObject _radiceIntera8;
		private GameObject _radiceIntera9;
		private GameObject _radiceIntera10;
		private GameObject _radiceIntera11;
		private GameObject _radiceIntera12;
		private GameObject _radiceIntera13;
		private GameObject _radiceIntera14;
		private GameObject _radiceIntera15;
		
		//bottoni ancora da cliccare: a ogni click si decrementa e a zero parte la chiusura del minigioco
		private int _buttonCount = 15;

		/// <summary>
		/// Only stores the owner; the scene lookups wait for Initialize.
		/// </summary>
		public AMCARC02_SFI03_State0(AMCARC02_SFI03 parent_):base(parent_){
		}
		
		public override void Initialize ()
		{
			//associo le radici intere tramite gameobject find
			_radiceIntera1 = GameObject.Find("int1");
			// GameObject.Find returns null when no active object has the name, so the scene must
			// hold active objects int1 to int15 for the renderer access in OnBottoneClick to work.
			_radiceIntera2 = GameObject.Find("int2");
			_radiceIntera3 = GameObject.Find("int3");
			_radiceIntera4 = GameObject.Find("int4");
			_radiceIntera5 = GameObject.Find("int5");
			_radiceIntera6 = GameObject.Find("int6");
			_radiceIntera7 = GameObject.Find("int7");
			_radiceIntera8 = GameObject.Find("int8");
			_radiceIntera9 = GameObject.Find("int9");
			_radiceIntera10 = GameObject.Find("int10");
			_radiceIntera11 = GameObject.Find("int11");
			_radiceIntera12 = GameObject.Find("int12");
			_radiceIntera13 = GameObject.Find("int13");
			_radiceIntera14 = GameObject.Find("int14");
			_radiceIntera15 = GameObject.Find("int15");
			
			//associo le radici tagliate tramite gameobject find
			_radiceTagliata1 = GameObject.Find("tagl1");
			// Same names the owner used to create the draggable elements, so each cut root is the
			// object that carries its handle.
			_radiceTagliata2 = GameObject.Find("tagl2");
			_radiceTagliata3 = GameObject.Find("tagl3");
			_radiceTagliata4 = GameObject.Find("tagl4");
			_radiceTagliata5 = GameObject.Find("tagl5");
			_radiceTagliata6 = GameObject.Find("tagl6");
			_radiceTagliata7 = GameObject.Find("tagl7");
			_radiceTagliata8 = GameObject.Find("tagl8");
			_radiceTagliata9 = GameObject.Find("tagl9");
			_radiceTagliata10 = GameObject.Find("tagl10");
			_radiceTagliata11 = GameObject.Find("tagl11");
			_radiceTagliata12 = GameObject.Find("tagl12");
			_radiceTagliata13 = GameObject.Find("tagl13");
			_radiceTagliata14 = GameObject.Find("tagl14");
			_radiceTagliata15 = GameObject.Find("tagl15");
			
			Debug.Log("AMCARC02_SFI03_State0");
			base.Initialize ();
		}	
		
		
		public override void Update ()
		{
			base.Update ();
			
			// Once the end flag is set, a frame in which the left button goes down calls Success
			// on the owner; before that, presses are ignored here.
			if (_minigameEnded && Input.GetMouseButtonDown(0)){
				_parent.Success();
			}	
			
		}
		
		//metodo richiamato dal timer a fine attesa
		public void DelayedEnd(){
			// Only sets the flag; it is called from the timer started in OnBottoneClick.
			_minigameEnded = true;
		}
		
		//------------------------------------------------------------------------------------
		// ON BOTTONE CLICK
		//------------------------------------------------------------------------------------
		
		public override void OnBottoneClick (ActionLogic action)
		{
			//capisco quale radice è stata cliccata
			//implementazione per ogni caso: distruggo il bottone trascinabile (per evitare click doppio o trascinamento a caso) e faccio partire la radice tagliata, nascondendo la radice intera
			if ((object)action.parent.parentElement == _parent.AMCARC02_SFI03_button1.logic){
				// The object cast makes each test a plain reference comparison between the pressed
				// action's owning element and that button's logic. Only the first matching branch
				// runs, and a press matching none leaves the count unchanged. The handle is
				// destroyed before the root changes, so that element stops sending presses.
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC02_SFI03_button1,false);
				// renderer and rigidbody are GameObject's legacy component shortcuts; the cut root
				// needs both a Renderer and a Rigidbody, and turning gravity on is what makes the
				// shown piece drop.
				_radiceTagliata1.renderer.enabled = true;
				_radiceIntera1.renderer.enabled = false;
				_radiceTagliata1.rigidbody.useGravity = true;
				// Example: starting from 15, cutting the fifteenth distinct root brings this to 0,
				// which triggers the end sequence below in the same call.
				_buttonCount--;
				
			}else if ((object)action.parent.parentElement == _parent.AMCARC02_SFI03_button2.logic){
				// Same steps as branch 1 with index 2; the branches that follow differ only in
				// their index.
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC02_SFI03_button2,false);
				_radiceTagliata2.renderer.enabled = true;
				_radiceIntera2.renderer.enabled = false;
				_radiceTagliata2.rigidbody.useGravity = true;
				_buttonCount--;
				
			}else if ((object)action.parent.parentElement == _parent.AMCARC02_SFI03_button3.logic){
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC02_SFI03_button3,false);
				_radiceTagliata3.renderer.enabled = true;
				_radiceIntera3.renderer.enabled = false;
				_radiceTagliata3.rigidbody.useGravity = true;
				_buttonCount--;
				
			}else if ((object)action.parent.parentElement == _parent.AMCARC02_SFI03_button4.logic){
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC02_SFI03_button4,false);
				_radiceTagliata4.renderer.enabled = true;
				_radiceIntera4.renderer.enabled = false;
				_radiceTagliata4.rigidbody.useGravity = true;
				_buttonCount--;
				
			}else if ((object)action.parent.parentElement == _parent.AMCARC02_SFI03_button5.logic){
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC02_SFI03_button5,false);
				_radiceTagliata5.renderer.enabled = true;
				_radiceIntera5.renderer.enabled = false;
				_radiceTagliata5.rigidbody.useGravity = true;
				_buttonCount--;
				
			}else if ((object)action.parent.parentElement == _parent.AMCARC02_SFI03_button6.logic){
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC02_SFI03_button6,false);
				_radiceTagliata6.renderer.enabled = true;
				_radiceIntera6.renderer.enabled = false;
				_radiceTagliata6.rigidbody.useGravity = true;
				_buttonCount--;
				
			}else if ((object)action.parent.parentElement == _parent.AMCARC02_SFI03_button7.logic){
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC02_SFI03_button7,false);
				_radiceTagliata7.renderer.enabled = true;
				_radiceIntera7.renderer.enabled = false;
				_radiceTagliata7.rigidbody.useGravity = true;
				_buttonCount--;
				
			}else if ((object)action.parent.parentElement == _parent.AMCARC02_SFI03_button8.logic){
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC02_SFI03_button8,false);
				_radiceTagliata8.renderer.enabled = true;
				_radiceIntera8.renderer.enabled = false;
				_radiceTagliata8.rigidbody.useGravity = true;
				_buttonCount--;
				
			}else if ((object)action.parent.parentElement == _parent.AMCARC02_SFI03_button9.logic){
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC02_SFI03_button9,false);
				_radiceTagliata9.renderer.enabled = true;
				_radiceIntera9.renderer.enabled = false;
				_radiceTagliata9.rigidbody.useGravity = true;
				_buttonCount--;
				
			}else if ((object)action.parent.parentElement == _parent.AMCARC02_SFI03_button10.logic){
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC02_SFI03_button10,false);
				_radiceTagliata10.renderer.enabled = true;
				_radiceIntera10.renderer.enabled = false;
				_radiceTagliata10.rigidbody.useGravity = true;
				_buttonCount--;
				
			}else if ((object)action.parent.parentElement == _parent.AMCARC02_SFI03_button11.logic){
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC02_SFI03_button11,false);
				_radiceTagliata11.renderer.enabled = true;
				_radiceIntera11.renderer.enabled = false;
				_radiceTagliata11.rigidbody.useGravity = true;
				_buttonCount--;
				
			}else if ((object)action.parent.parentElement == _parent.AMCARC02_SFI03_button12.logic){
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC02_SFI03_button12,false);
				_radiceTagliata12.renderer.enabled = true;
				_radiceIntera12.renderer.enabled = false;
				_radiceTagliata12.rigidbody.useGravity = true;
				_buttonCount--;
				
			}else if ((object)action.parent.parentElement == _parent.AMCARC02_SFI03_button13.logic){
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC02_SFI03_button13,false);
				_radiceTagliata13.renderer.enabled = true;
				_radiceIntera13.renderer.enabled = false;
				_radiceTagliata13.rigidbody.useGravity = true;
				_buttonCount--;
				
			}else if ((object)action.parent.parentElement == _parent.AMCARC02_SFI03_button14.logic){
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC02_SFI03_button14,false);
				_radiceTagliata14.renderer.enabled = true;
				_radiceIntera14.renderer.enabled = false;
				_radiceTagliata14.rigidbody.useGravity = true;
				_buttonCount--;
				
			}else if ((object)action.parent.parentElement == _parent.AMCARC02_SFI03_button15.logic){
				MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC02_SFI03_button15,false);
				_radiceTagliata15.renderer.enabled = true;
				_radiceIntera15.renderer.enabled = false;
				_radiceTagliata15.rigidbody.useGravity = true;
				_buttonCount--;
				
			}
			
			//se non ci sono bottoni da gestire significa che le radici sono finite e quindi far partire il dialogo e poi la scritta e poi terminare il minigioco (con un delay)
			if (_buttonCount <= 0){
				_parent.Talk ("1426","1426", null);
				//faccio apparire la scritta
				DajeScrittaLapeggia();
					//delay di 2 secondi
				new AutomationTimer(2f).SetOnEnd (() => {
					//a fine tempo richiamo DelayedEnd()
					DelayedEnd();
                });
			}
			
			// Runs on every press, matched or not, after the cut and any end sequence; it requires
			// the view's current state to be AdventureView_Default_State, because the as cast
			// yields null otherwise.
			AdventureView_Default_State state = ((AdventureView)Adventure.current.view).StateManager.Current as AdventureView_Default_State;
            state.CommonBackToMainState();
		}
		
		//la scritta finale diventa gradualmente visibile
		public void DajeScrittaLapeggia(){
			// The object is looked up at call time, so an active object named MandragoraScritta
			// must exist when the last root is cut.
			GameObject scritta = GameObject.Find("MandragoraScritta");
			// Color is a struct, so tempColor is a local copy; each easing step changes only its
			// alpha and writes the whole color back, which keeps the original RGB.
			Color tempColor = scritta.renderer.material.GetColor("_TintColor");
			// The first two arguments bound the alpha between 0 and 0.75, with 4 and the
			// OutInCubic curve shaping the ramp.
			Easing.easeFloat(0f,0.75f,4f,EasingType.OutInCubic).setOnEasingProgressFloat((Easing es, float val)=>{
				tempColor.a = val;
				// Unity's overloaded == makes a destroyed object compare equal to null, so later
				// easing steps stop writing once the text object is gone.
				if (scritta != null){
					scritta.renderer.material.SetColor("_TintColor", tempColor);
				}
			});
		}
		
		public override void OnNextSolutionStep ()
		{
			base.OnNextSolutionStep ();
			
			// Walks the list in order 1 to 15 and stops after the first entry it clicks, so each
			// solution step cuts at most one root.
			for (int i = 0; i < _parent.AMCARC02_SFI03_buttonList.Length; i++) {
				// An entry whose ToString returns "null" is passed over, and the walk moves on to
				// the next index.
				if (_parent.AMCARC02_SFI03_buttonList[i].ToString() == "null"){
					continue;
				} else {
					// Simulates a press on the element with argument 0 and NextStepIterator as the
					// callback.
					MiniGamesUtils.AutomationClickOnViewElementAction (_parent.AMCARC02_SFI03_buttonList[i], 0, NextStepIterator);
					break;
				}
			}
			
		}
		
		/// <summary>
		/// Empty callback handed to the automated click, so nothing further happens when it is
		/// invoked.
		/// </summary>
		public void NextStepIterator(){
		}
		
	}
}
