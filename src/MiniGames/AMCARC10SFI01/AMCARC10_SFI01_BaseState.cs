/*
 * Shared base for the note-puzzle states. It keeps the scene owner, counts seconds since the state
 * was created, and offers no-op note, paper and dialogue hooks.
 */
using PelveTec.States;
using UnityEngine;

namespace MiniGames.AMCARC10SFI01
{
	public class AMCARC10_SFI01_BaseState : MiniGameState
	{
		protected AMCARC10_SFI01 _parent;
		protected float _time = 0.0f;
		
		public AMCARC10_SFI01_BaseState (AMCARC10_SFI01 parent_)
		{
			_parent = parent_;
		}
		
		public override void Update()
		{
			base.Update();
			_time+= Time.deltaTime;
		}
		
		public virtual void OnNote(string goName){}
		public virtual void OnPaper(){}
		
		public virtual void OnSaySomethingEnded(){}
		
	}
	
}
