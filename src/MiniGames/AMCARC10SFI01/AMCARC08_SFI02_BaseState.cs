/*
 * Shared base for the scraping states. It holds the owning mini-game, adds deltaTime to _time in
 * Update, and gives empty defaults for drops and Exit, so each state overrides only what it
 * handles.
 */
namespace MiniGames.AMCARC10SFI01 {
	using UnityEngine;
	using PelveTec.States;
	using PelveTec.AdventureEngine;

    public class AMCARC08_SFI02_BaseState : MiniGameState {
		
		protected AMCARC08_SFI02 _parent;
		protected float _time;
		
		public AMCARC08_SFI02_BaseState(AMCARC08_SFI02 parent_) {
			_parent = parent_;
		}
		
		public override void Update() {
			base.Update();
			_time += Time.deltaTime;
		}
		
		public virtual void OnColtellinoDrop(string inventoryID, string itemAID, string itemBID) {
		}
		
		public virtual void Exit()
		{
		}
		
    }

}
