/*
 * Final stage of the same puzzle: three clicks in a fixed order move the bar parts and open the
 * hatch, after which the minigame reports success. _step counts progress: steps 0 and 1 react to a
 * click on the bar container or bar head, step 2 reacts to Barra1, and clicks out of order are
 * ignored. Target positions come from marker objects in the scene.
 */
using PelveTec.AdventureEngine;
using static PelveTec.AdventureEngine.ActionLogic;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.Events;
using PelveTec.States;
using UnityEngine;

namespace MiniGames.AMCARC10SFI01
{
	public class AMCARC08_SFI02_State3 : AMCARC08_SFI02_BaseState
	{
		int _step = 0;
		public IAdventureElementView AMCARC08_SFI02_barra;
		public IAdventureElementView AMCARC08_SFI02_sbarra;
		public IAdventureElementView AMCARC08_SFI02_testaSbarra;
		
		private GameObject _barra;
		private GameObject _sbarra;
		private GameObject _sbarraTesta;
		private GameObject _botola;
		
		private Vector3 _barraGoal;
		private Vector3 _testaSbarraGoal;
		private Vector3 _sbarraGoal;
		private Vector3 _sbarraRotationGoal;
		private Vector3 _botolaGoal;
		
		public AMCARC08_SFI02_State3(AMCARC08_SFI02 parent_) : base(parent_)
		{
		}
		
		public override void Initialize()
		{
			
			base.Initialize();
			// The drop target from State2 is destroyed so no more pieces can be dropped. The
			// colliders of the three movable objects are then enabled so they can be clicked.
			AdventureElementViewBehaviour incrostazione = GameObject.Find("incrostazione").GetComponent<AdventureElementViewBehaviour>();
			MiniGamesUtils.DestroyActiveViewElementOnGameObject(incrostazione, true);

			_botola = GameObject.Find("Botola");
			
			_barra = GameObject.Find("Barra1");
			_barra.collider.enabled = true;
			
			_sbarra = GameObject.Find("SbarraContainer");
			_sbarra.collider.enabled = true;
			
			_sbarraTesta = GameObject.Find("Sbarra1_1");
			_sbarraTesta.collider.enabled = true;
			
			// Goal positions are read only once, here; moving the marker objects later has no
			// effect.
			_barraGoal = GameObject.Find("BarraGoal").transform.position;
			_testaSbarraGoal = GameObject.Find("TestaSbarraGoal").transform.position;
			_sbarraGoal = GameObject.Find("SbarraContainerGoal").transform.position;
			_sbarraRotationGoal = GameObject.Find("SbarraContainerGoal").transform.localScale;
			_botolaGoal = GameObject.Find("BotolaGoal").transform.position;
			
			AMCARC08_SFI02_barra = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Barra1", "USE", new ActionEvent(OnBarraClick));
			AMCARC08_SFI02_sbarra = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("SbarraContainer", "USE", new ActionEvent(OnSbarraClick));
			// The bar head shares OnSbarraClick with the container, so clicking either one
			// advances steps 0 and 1.
			AMCARC08_SFI02_testaSbarra = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Sbarra1_1", "USE", new ActionEvent(OnSbarraClick));
				
			
		}
		
		public void OnBarraClick(ActionLogic action)
		{
			Debug.Log("Barra premuta");
			if(_step == 2)
			{
				AnimazioneBarra();
				_step ++;
				
				
			// The timer starts at the click rather than after the bar and hatch easings, whose
			// durations add up to 3.3 against its 3.0.
			new AutomationTimer(3.0f).SetOnEnd
												   (delegate
													{
														_parent.Success();
													}
												   );
			}
		}
		
		
		public void OnSbarraClick(ActionLogic action)
		{
			Debug.Log("Sbarra premuta");
			if(_step == 0)
			{
				AnimazioneTestaSbarra();
				_step ++;
			}
			else if(_step == 1)
			{
				AnimazioneSbarra();
				_step ++;
			}
		}
		
		/// <summary>
		/// In this stage any drop is only logged.
		/// </summary>
		public override void OnColtellinoDrop(string inventoryID, string itemAID, string itemBID)
		{
			Debug.Log("Non ho bisogno di altri oggetti.");
		}
		
		/// <summary>
		/// Eases only the y coordinate to the goal over 0.8. The hatch animation starts from the
		/// completion callback, so the hatch moves only after the bar has arrived.
		/// </summary>
		public void AnimazioneBarra()
		{
				_parent.PlaySound("Mechanism1", "AMCARC04_SFI02", 1.0f);
			
				if (_barra == null)
					return;
			
				Easing.easeFloat(_barra.transform.position.y , _barraGoal.y , 0.8f, EasingType.OutCubic)
				      .setOnEasingProgressFloat
						    (
						        (Easing easing, float val) =>
						        {
							 // Null checks inside the callbacks guard against the object being
							 // destroyed while the easing still runs.
							 if (_barra != null)
										{
											_barra.transform.position = new Vector3(_barra.transform.position.x, 
											                                        val,
											                                        _barra.transform.position.z);
											
							}
						        }
						    )
				      .setOnEasingComplete
						    (
						        () =>
						        	{
							 		AnimazioneBotola();
						      		}
						    );			
		}
		
		public void AnimazioneBotola()
		{
			
			
			if (_botola == null)
				return;
			
			Vector3 originPosition = _botola.transform.position;
			
			_parent.PlaySound("Botola", 1.0f);
			
			// Only z is eased, from the hatch's position at call time to the goal, over 2.5.
			Easing.easeFloat(originPosition.z , _botolaGoal.z , 2.5f, EasingType.OutQuartic)
				.setOnEasingProgressFloat
						(
						        (Easing easing, float val) =>
						        {
							 if (_botola != null)
										{
											_botola.transform.position = new Vector3(_botola.transform.position.x, 
											                                         _botola.transform.position.y,
											                                         val);
											
							}
						        }
						    );
			
		}
		
		public void AnimazioneTestaSbarra()
		{
			_parent.PlaySound("Metal_drag1", "AMCARC04_SFI02", 1.0f);
			
			// Moves the object found by the name TestaSbarra, not the Sbarra1_1 object cached in
			// Initialize. It jumps to the goal at once, and its y scale is set to -1, which
			// mirrors it.
			GameObject sbarraOriginale = GameObject.Find("TestaSbarra");
			
			if (sbarraOriginale == null)
				return;
			
			sbarraOriginale.transform.position = _testaSbarraGoal;
			sbarraOriginale.transform.localScale = new Vector3(1.0f, -1.0f, 1.0f);
			
		}
		
		public void AnimazioneSbarra()
		{
			// Slides the container along z only, over 0.8.
			if (_sbarra == null)
				return;
			
				_parent.PlaySound("Metal_drag2", "AMCARC04_SFI02", 1.0f);
				
				Easing.easeFloat(_sbarra.transform.position.z , _sbarraGoal.z , 0.8f, EasingType.OutCubic)
				      .setOnEasingProgressFloat
						    (
						        (Easing easing, float val) =>
						        {
							 if (_sbarra != null)
										{
											_sbarra.transform.position = new Vector3(_sbarra.transform.position.x, 
											                                         _sbarra.transform.position.y,
											                                         val);
											
							}
						        }
						    );			
		}
		
		public override void Exit()
		{
		}
		
		public override void Update()
		{
			base.Update();
		}
		
		/// <summary>
		/// Steps 0 and 1 both automate a click on the container, since OnSbarraClick handles either
		/// step. From step 3 on, nothing is clicked.
		/// </summary>
		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();
			
			if (_step == 0 || _step == 1)//Passo 0 --> Sbarra testa; Passo 1 --> Sbarra base
				MiniGamesUtils.AutomationClickOnViewElementAction(AMCARC08_SFI02_sbarra);
			else if (_step == 2)//Passo 2 --> Barra
				MiniGamesUtils.AutomationClickOnViewElementAction(AMCARC08_SFI02_barra);
		}
	}
}
