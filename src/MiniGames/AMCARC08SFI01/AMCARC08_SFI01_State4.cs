/*
 * Pushes the drawer back out while tilting it, then waits for a piece. UsePiece hands the chosen
 * piece name to State5 and schedules a sound. Without a solver step, the state times out to State1
 * once _time passes 5.
 */
namespace MiniGames.AMCARC08SFI01
{
	using UnityEngine;
	using PelveTec.States;

    public class AMCARC08_SFI01_State4 : AMCARC08_SFI01_BaseState
    {
		/// <summary>
		/// Set by the solver so that the timeout in Update no longer pulls the state back to State1
		/// while the automated click is pending.
		/// </summary>
		protected bool _nextStarted = false;
		
	
		public AMCARC08_SFI01_State4(AMCARC08_SFI01 parent_) : base(parent_)
		{
		}
		
		public override void Update()
		{
			base.Update();
			// From State3's clamp at -0.1203243 to -0.102 is about 0.018, roughly two frames at 60
			// fps at 1 unit per second. Each of those frames also tilts the drawer by -4 *
			// deltaTime degrees about x.
			if(_parent.cassettoGameObjectRef.transform.localPosition.z < -0.1020000f)
			{
				_parent.cassettoGameObjectRef.transform.Translate(0,0,1 * Time.deltaTime);
				_parent.cassettoGameObjectRef.transform.Rotate(-4 * Time.deltaTime,0,0);
			}
			if (_time > 5 && _nextStarted == false)
			{
				_stateManager.Change( new AMCARC08_SFI01_State1(_parent));
			}
		}
		
		public void UsePiece(string pieceName)
		{
			// The easing only delays the scasso0 sound by one second; the state change below
			// happens at once.
			Easing.easeFloat(0,1,1,EasingType.Linear).setOnEasingComplete(delegate(){_parent.PlaySound("scasso0", 1.0f);return;});
			_stateManager.Change( new AMCARC08_SFI01_State5(_parent, pieceName));
		}
		
		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();
			_nextStarted = true;
			// Clicks the pieceB1 entry when it exists. Otherwise it clicks the first element of
			// piecesAIO and starts a one-second AutomationTimer in the callback.
			if (_parent.piecesBIO.ContainsKey("pieceB1"))
			{
				PelveTec.AdventureEngine.MiniGamesUtils.AutomationClickOnViewElementAction(_parent.piecesBIO["pieceB1"], 0);
			}
			else
			{
				PelveTec.AdventureEngine.MiniGamesUtils.AutomationClickOnViewElementAction(_parent.piecesAIO[0], 0, delegate() {new AutomationTimer(1.0F);});
			}
		}
		
	}
}
