/*
 * Shows a selected note. For the first second the camera moves toward it; after 1.5 s the note
 * image opens once and the camera returns; about 10 s later the state falls back to State0.
 * Observing the paper in the meantime checks the choice.
 */
using PelveTec.AdventureEngine;
using PelveTec.Events;
using PelveTec.States;
using UnityEngine;

namespace MiniGames.AMCARC10SFI01
{
	public class AMCARC10_SFI01_State1 : AMCARC10_SFI01_BaseState
	{
		
		protected GameObject _goRef;
		protected bool _winSuccess;
		protected bool _flag;
		protected string _goName = string.Empty;
		float counter = 1.0f;
		
		public AMCARC10_SFI01_State1 (AMCARC10_SFI01 parent_) : base(parent_)
		{
			
		}
		
		public AMCARC10_SFI01_State1 (AMCARC10_SFI01 parent_, string goName) : base(parent_)
		{
			_goName = goName;
		}
		
		public override void Initialize()
		{
			
			base.Initialize();
			
			// Relies on a game object whose name is the note's element ID, since the Update lerps
			// read it.
			_goRef = GameObject.Find(_goName);
			
		}
		
		public override void Update()
		{
			base.Update();
			
			//Mini intro
			
			if(_time < 1.0f)
			{
				Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, _goRef.transform.position, 0.8f*Time.deltaTime);
			}
			// _flag makes hClickOnNote run only on the first frame past 1.5 s, so a single quad is
			// created.
			if(_time > 1.5f)
			{
				//apro nota
				if(!_flag)
				{
					_parent.hClickOnNote(_goName);
					_flag = true;
				}
				Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, _parent._animIntroCameraTarget.transform.localPosition, 1.0f*Time.deltaTime);
				
				counter -= 0.1f*Time.deltaTime;
				
				// counter drops by 0.1 per second from 1, so State0 returns about 10 s after the
				// note opened, matching the quad's fade.
				if(counter < 0)
				{
					_stateManager.Change(new MiniGames.AMCARC10SFI01.AMCARC10_SFI01_State0(_parent));
				}
			}
		}
		
		public override void OnNote(string goName)
		{
			_parent.Talk("786", "AMCARC10_SFI01_diag03");//tornate indietro e scegliete un'altra nota
			_stateManager.Change(new MiniGames.AMCARC10SFI01.AMCARC10_SFI01_State0(_parent));
		}
		
		public override void OnPaper()
		{
			_parent.hClickOnPaper();
			//controllo la nota e verifico la vittoria oppure no
			if(_goName == _parent._autoSolutonRightNoteName)
			{
				_winSuccess = true;
				_parent.Talk("787", "AMCARC10_SFI01_diag04");
				Easing.easeFloat(0f, 1f, 10f, EasingType.Linear).setOnEasingComplete(() => { _parent.Success(); });
			}
			else
			{
				//scegliete un'altra nota
				_parent.Talk("786", "AMCARC10_SFI01_diag03");
				_stateManager.Change(new MiniGames.AMCARC10SFI01.AMCARC10_SFI01_State0(_parent));
			}
		}
		
		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();
			
			MiniGamesUtils.AutomationClickOnViewElementAction(_parent._PaperIO);
				
		}
		
	}
	
}
