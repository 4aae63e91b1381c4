/*
 * Drives the last states of a mini game owned by AMCARC04_SFI01. The auto-complete state calls
 * OpenDoors and raises statuaC every frame, then hands over to the end state. In the end state,
 * activating the OPEN action on statuaC_serratura plays a completion sound and dialogue 1888, then
 * calls the parent's Success. The reset state plays a mistake sound, swings both doors back and
 * calls the parent's Reset once _time passes 2.4.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.States;

namespace MiniGames.AMCARC04SFI01 {
	public class AMCARC04_SFI01_StateEND : AMCARC04_SFI01_BaseState {
		
		protected IAdventureElementView serratura;
		
		protected bool _scroll;
		
		public AMCARC04_SFI01_StateEND(AMCARC04_SFI01 parent_) : 
				base(parent_) {
		}
		
		public override void Initialize() {
			base.Initialize();
			serratura = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("statuaC_serratura", "OPEN", OnSerratura);
		}
		
		public override void Update() {
			base.Update();
		}
		
		public override void OnCentralButton() {
		}
		
		public override void OnNextSolutionStep() {
			base.OnNextSolutionStep();
			// The automated step clicks the lock only after _time passes 0.5, so earlier calls do
			// nothing.
			if ((_time > 0.5f)) {
				MiniGamesUtils.AutomationClickOnViewElementAction(serratura, 0);
			}
		}
		
		public void OnSerratura(ActionLogic actionLogic) {
			_parent.PlaySound("Complete", "AMCARC04_SFI02", 1f);
			_parent.Talk("1888", "1888", delegate() {
				_parent.Success();
			});
		}
	}
	
	public class AMCARC04_SFI01_StateAUTOCOMPLETATO : AMCARC04_SFI01_BaseState {
		
		protected IAdventureElementView serratura;
		
		protected GameObject _statuaC;
		
		protected bool _scroll;
		
		public AMCARC04_SFI01_StateAUTOCOMPLETATO(AMCARC04_SFI01 parent_) : 
				base(parent_) {
		}
		
		public override void Initialize() {
			base.Initialize();
			serratura = MiniGamesUtils.CreateNewActiveViewElementOnGameObject(serraturaElementID, "OPEN", OnSerratura);
			_statuaC = GameObject.Find("statuaC");
		}
		
		public override void Update() {
			base.Update();
			OpenDoors();
			// Lerp covers 3 × deltaTime of the remaining gap each frame (0.05 at 60 fps) and also
			// pulls x and z to zero. Because y only approaches 0.058, the 0.057 test is what ends
			// the rise.
			_statuaC.transform.localPosition = Vector3.Lerp(_statuaC.transform.localPosition, (Vector3.up * 0.058f), (3f * Time.deltaTime));
			if ((_statuaC.transform.localPosition.y > 0.057f)) {
				_stateManager.Change(new AMCARC04_SFI01_StateEND(_parent));
			}
		}
		
		public override void OnCentralButton() {
		}
		
		public override void OnNextSolutionStep() {
			base.OnNextSolutionStep();
			if ((_time > 0.5f)) {
				MiniGamesUtils.AutomationClickOnViewElementAction(serratura, 0);
			}
		}
		
		public void OnSerratura(ActionLogic actionLogic) {
			// Without ITEM_ChiaveBiblioteca in the current character's inventory the click does
			// nothing. With it, dialogue 1888 runs and Success follows when it ends.
			if ((AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_ChiaveBiblioteca") == true)) {
				_parent.Talk("1888", "1888", delegate() {
					_parent.Success();
				});
			}
		}
	}
	
	public class AMCARC04_SFI01_RESET : AMCARC04_SFI01_BaseState {
		
		public AMCARC04_SFI01_RESET(AMCARC04_SFI01 parent_) : 
				base(parent_) {
		}
		
		public override void Initialize() {
			base.Initialize();
			_parent.PlaySound("Mistake", "AMCARC04_SFI02", 1f);
		}
		
		public override void Update() {
			base.Update();
			// eulerAngles.y lies in 0–360. The right door turns +50 per second around a pivot 0.3
			// right of its stored position until it reaches 355. The left door turns −50 per
			// second around a pivot 5.7 left until it is at or below 3.
			if ((_parent.doorDXRef.transform.localRotation.eulerAngles.y < 355f)) {
				_parent.doorDXRef.transform.RotateAround((_parent.doorDXoriginalPos + (Vector3.right * 0.3f)), Vector3.up, (50f * Time.deltaTime));
			}
			if ((_parent.doorSXRef.transform.localRotation.eulerAngles.y > 3f)) {
				_parent.doorSXRef.transform.RotateAround((_parent.doorSXoriginalPos + (Vector3.left * 5.7f)), Vector3.up, (-50f * Time.deltaTime));
			}
			if ((_time > 2.4f)) {
				_parent.Reset();
			}
		}
	}
}
