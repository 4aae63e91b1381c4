/*
 * Base for the states of AMCARC12_SFI01. It keeps the scene owner, counts seconds spent in the
 * state, and gives no-op handlers for each forwarded action, so a state overrides only what it
 * reacts to.
 */
using PelveTec.AdventureEngine;
using PelveTec.States;
using UnityEngine;

namespace MiniGames.AMCARC10SFI01
{
	public class AMCARC12_SFI01_BaseState : MiniGameState
	{
		protected AMCARC12_SFI01 _parent;
		protected float _time = 0.0f;
		
		public AMCARC12_SFI01_BaseState (AMCARC12_SFI01 parent_)
		{
			_parent = parent_;
		}
		
		public override void Update()
		{
			base.Update();
			_time+= Time.deltaTime;
		}
		
		public virtual void OnGhianda_Take(ActionLogic action){}
		public virtual void OnGhianda_Observe(ActionLogic action){}
		public virtual void OnPietra_Push(ActionLogic action){}
		public virtual void OnPietra_Observe(ActionLogic action){}

	}
	
}
