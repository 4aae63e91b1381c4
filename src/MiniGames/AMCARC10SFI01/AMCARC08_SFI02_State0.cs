/*
 * Waiting state of the scraping mini-game. Initialize swaps the positions of Incrostazione1 and
 * IncrostazioneProva and copies the texture of Incrostazione1 onto IncrostazioneProva. CheckState
 * then either jumps to State2 when the scene is already GRATTATO or speaks a prompt. A drop of
 * ITEM_Coltellino moves to State1 and puts that item into the scene element; any other item gets a
 * refusal line.
 */
namespace MiniGames.AMCARC10SFI01 {
	using UnityEngine;
	using PelveTec.States;
	using PelveTec.AdventureEngine;
	
	public class AMCARC08_SFI02_State0 : AMCARC08_SFI02_BaseState {
		
		private GameObject _incrostazione;
		private GameObject _incrostazioneProva;
		
		private Vector3 _posIncrostazione;
		private Vector3 _posIncrostazioneProva;
		
		/// <summary>
		/// Makes sure that repeated solver steps without the knife call _parent.Exit only once.
		/// </summary>
		private bool _alreadyExit = false;
		
		
		public AMCARC08_SFI02_State0(AMCARC08_SFI02 parent_) : base(parent_)
		{
		}
		
		public override void Initialize()
		{
			base.Initialize();
			
			_incrostazione = GameObject.Find("Incrostazione1");
			_posIncrostazione = _incrostazione.transform.position;
			
			_incrostazioneProva = GameObject.Find("IncrostazioneProva");
			_posIncrostazioneProva = _incrostazioneProva.transform.position;
			
			// Writing to sharedMaterial changes the material asset itself, so every renderer that
			// uses it shows the copied texture.
			_incrostazioneProva.renderer.sharedMaterial.mainTexture= (Texture) _incrostazione.renderer.sharedMaterial.mainTexture;
			_incrostazioneProva.renderer.sharedMaterial.mainTexture.filterMode = FilterMode.Point;
			_incrostazioneProva.renderer.material.mainTexture.filterMode = FilterMode.Point;
			
			_incrostazioneProva.transform.position = _posIncrostazione;
			_incrostazione.transform.position = _posIncrostazioneProva;
			
			CheckState();
		}
		
		private void CheckState()
		{
			// On a return visit after scraping, this removes the particles and the knife, stops
			// the sound, turns off clicks on the surface, shows the material of Incrostazione6 and
			// jumps to State2 without a prompt.
			if (AdventureLogicUtils.Self.currentSceneElement.IsState("GRATTATO"))
			{
				
				GameObject incrostazione1 = GameObject.Find("Incrostazione6");
				
				GameObject incrostazioneProva = GameObject.Find("IncrostazioneProva");

				
				GameObject _coltello = GameObject.Find("Coltello");
				ParticleSystem particle1 = GameObject.Find("Particle1").GetComponent<ParticleSystem>();
				ParticleSystem particle2 = GameObject.Find("Particle2").GetComponent<ParticleSystem>();
				ParticleSystem particle3 = GameObject.Find("Particle3").GetComponent<ParticleSystem>();
			
				// Destroying the ParticleSystem components leaves their GameObjects in place.
				Object.Destroy(particle1);
				Object.Destroy(particle2);
				Object.Destroy(particle3);
				Object.Destroy(_coltello);
				
				if (incrostazioneProva.audio.isPlaying)
				{
					incrostazioneProva.audio.Stop();
				}
				incrostazioneProva.collider.enabled = false;
				incrostazioneProva.renderer.material = incrostazione1.renderer.material;
				_stateManager.Change( new AMCARC08_SFI02_State2(_parent));
				
				
			}
			else
			{
				_parent.Talk("847","847");
			}
		}
		
		
		
		
		public override void OnColtellinoDrop(string inventoryID, string itemAID, string itemBID)
		{
			if (itemAID == "ITEM_Coltellino")
			{
				
				Debug.Log("Ora puoi usare il coltellino per grattare il muro");
				Debug.Log("InventoryID " + inventoryID);
				Debug.Log("ItemAID " + itemAID);
				Debug.Log("ItemBID " + itemBID);
				_stateManager.Change( new AMCARC08_SFI02_State1(_parent));
				// Moves the knife element into the current scene. State1.Exit puts ITEM_Coltellino
				// back into the inventory if the mini-game closes during scraping.
				AdventureLogicUtils.Self.currentSceneElement.AddChild(Adventure.current.logic.GetElementByID(itemAID));
			}
			else
			{
				Debug.Log("Non posso grattare il muro con questo oggetto! Forse mi servirebbero delle lame rotanti!");
				_parent.Talk("849","849");
				
			}
			
		}
		
		
		/// <summary>
		/// Empty, because this state has taken nothing from the inventory that would need to be
		/// returned.
		/// </summary>
		public override void Exit()
		{
			
		}
		
		
		public override void Update()
		{
			base.Update();
	
		}
		
		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();
			// Without ITEM_Coltellino in the inventory, the step leaves the mini-game. With it,
			// the step drags the item onto the incrostazione element.
			if (AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_Coltellino") == false)
			{
				if (!_alreadyExit)
				{
					_parent.Exit();
				}
				_alreadyExit = true;
			}
			else
			{
				MiniGamesUtils.AutomationDragOnAdventureViewElement("ITEM_Coltellino", "incrostazione");
			}
		}
		
	}
	
}
