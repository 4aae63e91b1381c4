/*
 * Resting state of the drawer puzzle. Each frame eases cassettoGameObjectRef back to a stored
 * local position and to identity rotation, and OnCassettoApri plays a hit sound and moves to
 * State2. State3 and State4 also fall back here, so the Talk line in the constructor plays again
 * on every return.
 */
namespace MiniGames.AMCARC08SFI01
{
	using UnityEngine;
	using PelveTec.States;
	
	public class AMCARC08_SFI01_State1 : AMCARC08_SFI01_BaseState
	{
		protected Vector3 _originalCassettoLocalPosition = new Vector3(0.001973248f, 0.003576398f, -0.1166368f);

		public AMCARC08_SFI01_State1(AMCARC08_SFI01 parent_) : base(parent_)
		{
			_parent.Talk("1891", "1891");
		}
		
		public override void Update()
		{
			base.Update();
			// Lerp with t = 10 * deltaTime closes about a sixth of the remaining gap per frame at
			// 60 fps. At 10 fps or slower, t reaches 1 and the drawer snaps straight into place.
			_parent.cassettoGameObjectRef.transform.localPosition = Vector3.Lerp(
                _parent.cassettoGameObjectRef.transform.localPosition,
                _originalCassettoLocalPosition,
                10 * Time.deltaTime
            );
			
			_parent.cassettoGameObjectRef.transform.localRotation = Quaternion.Lerp(
                _parent.cassettoGameObjectRef.transform.localRotation,
                Quaternion.identity,
                10 * Time.deltaTime
            );
		}
		
		public override void OnCassettoApri()
		{
			_parent.PlaySound("colpo1", 1.0f);
			_stateManager.Change( new AMCARC08_SFI01_State2(_parent));
		}
		
		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();
			// The automated click, with action index 2, waits until _time passes 1.0.
			if (_time > 1.0f)
			{
				PelveTec.AdventureEngine.MiniGamesUtils.AutomationClickOnViewElementAction(_parent.cassettoIO, 2);
			}
		}
	}
}
