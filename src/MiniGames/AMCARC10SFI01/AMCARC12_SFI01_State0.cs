/*
 * Drives a minigame state that periodically shows "OcchioChiuso" for 0.1 seconds until
 * OnPietra_Push sets _morto. OnGhianda_Take hides "Ghianda1", adds "ITEM_CMP01_GhiandaDoppia" to
 * the inventory, marks it IN_INVENTORY and calls Success 3 seconds later. OnPietra_Push plays the
 * Pietra, Bastone and spasm animations with sounds and dispatches an easter-egg success.
 */
using UnityEngine;
namespace MiniGames.AMCARC10SFI01 {
	public class AMCARC12_SFI01_State0 : AMCARC12_SFI01_BaseState {

		private GameObject _interioraScoiattolo;
		private float _timer;
		private System.Random rand;
		private bool _morto;
		private bool OnNextSolutionFlag = false;

		public AMCARC12_SFI01_State0(AMCARC12_SFI01 parent_) : base(parent_) {
		}

		public override void Initialize() {
			base.Initialize();
			_interioraScoiattolo = GameObject.Find("PartiScoia");
			_interioraScoiattolo.renderer.enabled = false;
			rand = new System.Random();
			// rand.Next(1, 5) returns 1 to 4, so each interval between closings is a whole number
			// of seconds from 1 to 4.
			_timer = Time.time + rand.Next(1, 5);
		}

		public override void Update() {
			base.Update();
			if (!_morto && (Time.time > _timer)) {
				SbattiPalpebra();
				_timer = Time.time + rand.Next(1, 5);
			}
		}

		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();

			// With AccessibilityToggle on, only the first solution step takes the item; with it
			// off, every step calls OnGhianda_Take again.
			if (PelveTec.AdventureEngine.AdventureConfig.AccessibilityToggle)
			{
				if (!OnNextSolutionFlag)
				{
					OnGhianda_Take(null);
				}

				OnNextSolutionFlag = true;
			}
			else
			{
				OnGhianda_Take(null);
			}
		}
		public override void OnGhianda_Take(PelveTec.AdventureEngine.ActionLogic action) {
			GameObject.Find("Ghianda1").renderer.enabled = false;
			PelveTec.AdventureEngine.AdventureLogicUtils.Self.currentCharacterElement.inventory.AddItem("ITEM_CMP01_GhiandaDoppia");
			PelveTec.AdventureEngine.Adventure.current.logic.GetElementByID("ITEM_CMP01_GhiandaDoppia").ChangeState("IN_INVENTORY");
			PelveTec.AdventureEngine.MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC12_SFI01_ghianda, false);
			new AutomationTimer(3.0f).SetOnEnd(() => { _parent.Success(); });
		}

		public override void OnGhianda_Observe(PelveTec.AdventureEngine.ActionLogic action) {
			Debug.Log("Finalmente, una ghianda tutta per me!!!");
			_parent.Talk("1319", "1319", null);
		}

		public override void OnPietra_Push(PelveTec.AdventureEngine.ActionLogic action) {
			_morto = true;
			Debug.Log("Le tue sofferenze sono finite. Riposa in pace.");
			_parent.Talk("1320", "1320", null);
			_parent.PlaySound("Squirrel_splat", 1);
			// The death sound is scheduled 0.35 seconds after the splat.
			new AutomationTimer(0.35f).SetOnEnd(() => { _parent.PlaySound("Squirrel_death_02", 1); });
			_parent.PlaySound("Squirrel_splat", 1);
			GameObject scoiattolino = GameObject.Find("scoiattolo_model");
			if (scoiattolino == null)
			{
				Debug.Log("Scoiattolino non trovato");
			}

			GameObject.Find("Pietra").animation.Play();
			_interioraScoiattolo.renderer.enabled = true;
			GameObject.Find("Occhio1_1").renderer.enabled = false;
			// Plays the spasm clip at 20 times speed; the timer below stops all animation on
			// scoiattolo_model after 1 second.
			scoiattolino.animation["scoiattolo_spasmi_anim"].speed = 20;
            GameObject.Find("Bastone").animation.Play();
			new AutomationTimer(1.0f).SetOnEnd(() => { scoiattolino.animation.Stop();});

			_parent.DispatchEasterEggSuccess();
		}

		public override void OnPietra_Observe(PelveTec.AdventureEngine.ActionLogic action) {
			Debug.Log("Dovrei porre fine alle sofferenze di quest'animale.");
			_parent.Talk("1321", "1321", null);
		}
		/// <summary>
		/// Shows OcchioChiuso, and RiapriPalpebra hides it again 0.1 seconds later.
		/// </summary>
		public void SbattiPalpebra() {
			GameObject.Find("OcchioChiuso").renderer.enabled = true;
			new AutomationTimer(0.1f).SetOnEnd(() => { RiapriPalpebra(); });
		}
		public void RiapriPalpebra() {
			GameObject.Find("OcchioChiuso").renderer.enabled = false;
		}
	}
}
