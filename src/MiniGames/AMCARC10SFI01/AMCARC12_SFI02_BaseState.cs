/*
 * Base for the AMCARC12_SFI02 states: keeps the owning minigame, adds each frame's delta time to
 * _time, and gives OnGhianda_Observe an empty default.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.States;
namespace MiniGames.AMCARC10SFI01 {
	public class AMCARC12_SFI02_BaseState : MiniGameState {
		protected AMCARC12_SFI02 _parent;
		protected float _time;

		public AMCARC12_SFI02_BaseState(AMCARC12_SFI02 parent_) {
			_parent = parent_;
		}

		public override void Update() {
			base.Update();

			_time += Time.deltaTime;
		}

		public virtual void OnGhianda_Observe(ActionLogic action) { }
	}
}
