/*
 * Middle stage of a slot-filling puzzle. The player drops three metal pieces on the incrostazione
 * element, each one revealing its matching scene object, and once all three are in place the state
 * hands over to State3. Placed pieces are attached as children of the current scene element, which
 * lets CheckStartingState restore progress when the state is entered again. OnNextSolutionStep
 * automates the same drops one piece at a time.
 */
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.Events;
using PelveTec.States;
using UnityEngine;

namespace MiniGames.AMCARC10SFI01
{
	public class AMCARC08_SFI02_State2 : AMCARC08_SFI02_BaseState
	{
		private GameObject _triangolo;
		private GameObject _esagono;
		private GameObject _sbarra;
		private bool _esagonoOn;
		private bool _triangoloOn;
		private bool _sbarraOn;
		private int state_counter;
		
		private bool _alreadyExit = false;
		
		public AMCARC08_SFI02_State2(AMCARC08_SFI02 parent_) : base(parent_)
		{
		}
		
		public override void Initialize()
		{
			base.Initialize();
			
			// With the accessibility toggle on, all three pieces go straight into the inventory,
			// so the player can drop them without collecting them first.
			if (AdventureConfig.AccessibilityToggle)
			{
				AdventureLogicUtils.Self.currentCharacterElement.inventory.AddItem("ITEM_MetalPiece1");
				Adventure.current.logic.GetElementByID("ITEM_MetalPiece1").ChangeState("IN_INVENTORY");
						
				AdventureLogicUtils.Self.currentCharacterElement.inventory.AddItem("ITEM_MetalPiece2");
				Adventure.current.logic.GetElementByID("ITEM_MetalPiece2").ChangeState("IN_INVENTORY");
				
				AdventureLogicUtils.Self.currentCharacterElement.inventory.AddItem("ITEM_MetalPiece3");
				Adventure.current.logic.GetElementByID("ITEM_MetalPiece3").ChangeState("IN_INVENTORY");
			}
			
			AdventureLogicUtils.Self.currentSceneElement.ChangeState("GRATTATO");
			
			_triangolo = GameObject.Find("Triangolo1");
			_esagono = GameObject.Find("Esagono1");
			_sbarra = GameObject.Find("Sbarra1_1");
			//PickUP inventory AddViewElement
			Adventure.current.view.AddElement(MiniGamesUtils.CreateNewActiveViewElementOnGameObject("incrostazione", "incrostazione"));
			CheckStartingState();
		}
		
		public void CheckStartingState()
		{
			// A piece counts as placed when it is a child of the scene element, not when it is in
			// the inventory.
			foreach (AdventureElementLogic child in AdventureLogicUtils.Self.currentSceneElement.childs)
			{
				if (child.Def.ID == "ITEM_MetalPiece1")
				{
					Debug.Log("Chiave ad esagono sistemata");
					_esagono.renderer.enabled = true;
					_esagonoOn = true;
				}
				else if (child.Def.ID == "ITEM_MetalPiece2")
				{
					Debug.Log("Chiave a triangolo sistemata");
					_triangolo.renderer.enabled = true;
					_triangoloOn = true;
				}
				else if (child.Def.ID == "ITEM_MetalPiece3")
				{
					Debug.Log("Testa sbarra sistemata");
					_sbarra.renderer.enabled = true;
					_sbarraOn = true;
				}
			}
			
			if (_triangoloOn && _esagonoOn && _sbarraOn)
				_stateManager.Change(new MiniGames.AMCARC10SFI01.AMCARC08_SFI02_State3(_parent));
			
		}
		
		public override void OnColtellinoDrop (string inventoryID, string itemAID, string itemBID)
		{
            // itemAID is the dragged item. Any other item changes nothing, though the completion
            // check below still runs.
            if (itemAID == "ITEM_MetalPiece1")
            {
				_parent.PlaySound("Metal_hit1", "AMCARC04_SFI02", 1.0f);
				Debug.Log("Chiave ad esagono sistemata");
				_esagono.renderer.enabled = true;
				_esagonoOn = true;
				// Attaching the item to the scene records the placement for CheckStartingState.
				AdventureLogicUtils.Self.currentSceneElement.AddChild(Adventure.current.logic.GetElementByID(itemAID));
			}
			else if (itemAID == "ITEM_MetalPiece2")
			{
				_parent.PlaySound("Metal_hit2", "AMCARC04_SFI02", 1.0f);
				Debug.Log("Chiave a triangolo sistemata");
				_triangolo.renderer.enabled = true;
				_triangoloOn = true;
				AdventureLogicUtils.Self.currentSceneElement.AddChild(Adventure.current.logic.GetElementByID(itemAID));
			}
			else if (itemAID == "ITEM_MetalPiece3")
			{
				_parent.PlaySound("Metal_hit3", "AMCARC04_SFI02", 1.0f);
				Debug.Log("Testa sbarra sistemata");
				_sbarra.renderer.enabled = true;
				_sbarraOn = true;
				AdventureLogicUtils.Self.currentSceneElement.AddChild(Adventure.current.logic.GetElementByID(itemAID));
			}
			
			
			if (_triangoloOn && _esagonoOn && _sbarraOn)
				_stateManager.Change(new MiniGames.AMCARC10SFI01.AMCARC08_SFI02_State3(_parent));	
		
		}
		
		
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
			
			// state_counter says which piece to drag next and only advances after a drag. If that
			// piece is missing from the inventory, the minigame is exited once (guarded by
			// _alreadyExit), and later calls repeat the check without exiting again. Example: with
			// only pieces 1 and 2 held, steps one and two drag them and step three exits. Past
			// counter 2, nothing happens.
			if (state_counter == 0)
			{
				if (!AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_MetalPiece1"))
				{
					if (!_alreadyExit)
						_parent.Exit();
					
					_alreadyExit = true;
				}
				else
				{
					
				MiniGamesUtils.AutomationDragOnAdventureViewElement("ITEM_MetalPiece1", "incrostazione");
				state_counter++;
				}
				
			}
			else if (state_counter == 1)
			{
				if (!AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_MetalPiece2"))
				{
					if (!_alreadyExit)
						_parent.Exit();
					
					_alreadyExit = true;
				}
				else
				{
				MiniGamesUtils.AutomationDragOnAdventureViewElement("ITEM_MetalPiece2", "incrostazione");
				state_counter++;
				}
				
			}
			else if (state_counter == 2)
			{
				if (!AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_MetalPiece3"))
				{
					if (!_alreadyExit)
						_parent.Exit();
					
					_alreadyExit = true;
				}
				else
				{
				MiniGamesUtils.AutomationDragOnAdventureViewElement("ITEM_MetalPiece3", "incrostazione");
				state_counter++;
				}
				
			}
				
								
		}
	}
}
