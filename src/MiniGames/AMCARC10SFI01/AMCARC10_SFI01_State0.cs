/*
 * Idle state of the note puzzle: it eases the camera back to the intro target and waits for a note
 * or paper click.
 */
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.Events;
using PelveTec.States;
using UnityEngine;

namespace MiniGames.AMCARC10SFI01
{
	public class AMCARC10_SFI01_State0 : AMCARC10_SFI01_BaseState
	{
		public AMCARC10_SFI01_State0 (AMCARC10_SFI01 parent_) : base(parent_)
		{
		}
		
		public override void Initialize()
		{
			base.Initialize();
			
		}
		
		public override void Update()
		{
			base.Update();
			
			// A lerp factor of deltaTime moves the camera about 1/60 of the remaining distance per
			// frame at 60 fps, so it slows as it approaches.
			Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, _parent._animIntroCameraTarget.transform.localPosition, 1.0f*Time.deltaTime);//intro
			
		}
		
		//ritorna il nome del game object che e' la nota
		public override void OnNote(string goName)
		{
			// The state changes before the dialogue starts. When the dialogue ends, the view
			// switches to minigame mode.
			_stateManager.Change(new MiniGames.AMCARC10SFI01.AMCARC10_SFI01_State1(_parent, goName));
			
			_parent.Talk("785", "AMCARC10_SFI01_diag02", delegate{
					((AdventureView_Default)Adventure.current.view).StateManager.Change<AdventureView_Default_State_MiniGame>();
					
				});
			
		}
		
		public override void OnPaper()
		{
			//TTS di che ce' l'avvenuta selezione del paper
			_parent.Talk("784", "AMCARC10_SFI01_diag01");
		}
		
		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();
			
			// Clicks the note at index 2 of _NotesIO, which needs at least three notes.
			MiniGamesUtils.AutomationClickOnViewElementAction(_parent._NotesIO[2]);
				
		}
		
	}
	
}
