/*
 * Final opening of the drawer. Initialize sets up the collectable items, plays a sound and speaks
 * a line. Update slides the drawer out until _opened is set. Each solver step then collects one
 * item, velenoIO before antidotoIO, and once both are in the inventory the state changes to
 * StateEND.
 */
namespace MiniGames.AMCARC08SFI01
{
	using UnityEngine;
	using PelveTec.States;
	using PelveTec.AdventureEngine;
	
	public class AMCARC08_SFI01_State6 : AMCARC08_SFI01_BaseState
	{
		protected bool _opened;
		
		public AMCARC08_SFI01_State6(AMCARC08_SFI01 parent_) : base(parent_)
		{
		}
		
		public override void Initialize()
		{
			base.Initialize();
			_parent.setupCollectableItems();
			_parent.PlaySound("open0", 1.0f);
			_parent.Talk("775", "AMCARC08_SFI01_desc01");
		}
		
		public override void Update()
		{
			base.Update();
				// Moves the drawer 3 units per second along its local z until z reaches 0.03, then
				// sets _opened on every later frame.
				if(_parent.cassettoGameObjectRef.transform.localPosition.z < 0.03000000f)
				{
					_parent.cassettoGameObjectRef.transform.Translate(0,0,3 * Time.deltaTime);
				}
				else
				{	_opened = true;

				}

		}
		
		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();
				// No item is clicked until the drawer is fully out.
				if (_opened == true)
				{

					if(!AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild(_parent.velenoIO.logic.Def.ID))
					{
						MiniGamesUtils.AutomationClickOnViewElementAction(_parent.velenoIO, 0);
					}
					else
					{
						if(!AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild(_parent.antidotoIO.logic.Def.ID))
						{
							MiniGamesUtils.AutomationClickOnViewElementAction(_parent.antidotoIO, 0);
						}
						else
						{
							_stateManager.Change( new AMCARC08_SFI01_StateEND(_parent));
						}
					}	
				}
		}
		
	}
}
