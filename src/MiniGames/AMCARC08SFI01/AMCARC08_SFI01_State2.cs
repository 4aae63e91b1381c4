/*
 * Shakes the drawer briefly, then waits for OnCassettoPremi to play a sound and move to State3.
 * The solver clicks cassettoIO with action index 1 once _time passes 1.0.
 */
namespace MiniGames.AMCARC08SFI01
{
	using UnityEngine;
	using PelveTec.States;
	
	public class AMCARC08_SFI01_State2 : AMCARC08_SFI01_BaseState
	{
		public AMCARC08_SFI01_State2(AMCARC08_SFI01 parent_) : base(parent_)
		{
		}
		
		public override void Update()
		{
			base.Update();
			if (_time < 0.5f)
			{
				// The cosine of Time.time makes each frame add between -0.25 and 0.25 degrees
				// about z, which gives a wobble only while _time is under 0.5.
				_parent.cassettoGameObjectRef.transform.Rotate(0, 0, Mathf.Cos(Time.time * 50) * 0.25f);
			}
		}
		
		public override void OnCassettoPremi()
		{
			_parent.PlaySound("incasso0", 1.0f);
			_stateManager.Change( new AMCARC08_SFI01_State3(_parent));
		}
		
		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();
			if (_time > 1.0f)
			{
				PelveTec.AdventureEngine.MiniGamesUtils.AutomationClickOnViewElementAction(_parent.cassettoIO, 1);
			}
		}
	}
}
