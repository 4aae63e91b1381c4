/*
 * Base for the AMCARC04_SFI04 puzzle states: it holds the owning scene, adds each frame's delta to
 * _time, and has a do-nothing click handler for states to override.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

namespace MiniGames.AMCARC10SFI01
{
	public class AMCARC04_SFI04_BaseState : MiniGameState
	{
		protected AMCARC04_SFI04 _parent;
		
		protected float _time = 0.0f;
		
		public AMCARC04_SFI04_BaseState(AMCARC04_SFI04 parent_)
		{
			_parent = parent_;
		}
		
		override public void Update()
		{
			base.Update();
			_time += Time.deltaTime;
			
		}
		

		public virtual void OnBottoneClick(ActionLogic action) {}
		
		
	}
}
