/*
 * Pulls the drawer inward to a fixed z limit and waits for OnCassettoSpintaUp, which plays a sound
 * and advances to State4. If _time passes 15 first, it speaks a line and returns to State1.
 */
namespace MiniGames.AMCARC08SFI01
{
	using UnityEngine;
	using PelveTec.States;
	
	
	public class AMCARC08_SFI01_State3 : AMCARC08_SFI01_BaseState
	{
		public AMCARC08_SFI01_State3(AMCARC08_SFI01 parent_) : base(parent_)
		{
		}
		
		public override void Update()
		{
			base.Update();
			// Translate moves along the drawer's own z. From State1's z of -0.1166368, the gap to
			// -0.1203243 is about 0.0037, less than the 0.0167 step of one frame at 60 fps. The
			// drawer therefore overshoots and the else branch clamps it on the next frame.
			if (_parent.cassettoGameObjectRef.transform.localPosition.z > -0.1203243f)
			{
				_parent.cassettoGameObjectRef.transform.Translate(0, 0, -1 * Time.deltaTime);
			}
			else
			{
				Vector3 _lp = _parent.cassettoGameObjectRef.transform.localPosition;
				_lp.z = -0.1203243f;
				_parent.cassettoGameObjectRef.transform.localPosition = _lp;
			}
			if (_time > 15)
			{
				_parent.Talk("774", "AMCARC08_SFI01_diag05");
				_stateManager.Change( new AMCARC08_SFI01_State1(_parent));
			}
		}
		
		public override void OnCassettoSpintaUp()
		{
			_parent.PlaySound("incasso1", 1.0f);
			_stateManager.Change( new AMCARC08_SFI01_State4(_parent));
		}
		
		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();
			if (_time > 1.0f)
			{
				PelveTec.AdventureEngine.MiniGamesUtils.AutomationClickOnViewElementAction(_parent.cassettoIO, 3);
			}
		}
	}
}
