/*
 * Solved state. It removes the page handlers, locks the book and reports success without leaving.
 * After a talk, its callback zooms on an item. The minigame exits once _time passes 100, and
 * between seconds 1 and 2 the camera narrows its fov and turns toward _targetRotation.
 */
using UnityEngine;
using PelveTec.States;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

namespace MiniGames.AMCARC02SFI01
{
	public class AMCARC02_SFI01_State2 : AMCARC02_SFI01_BaseState
	{
		protected float _time;
		protected bool _ended;
		/// <summary>
		/// Set by the talk callback. Once it is true, hStopTalk pushes _time to 100 so the next
		/// Update exits.
		/// </summary>
		protected bool showDemetraPage;
		protected Quaternion _targetRotation = Quaternion.Euler(5.189415f, 7.333963f, -0.002935433f);
		
		#region Constructor
		public AMCARC02_SFI01_State2(AMCARC02_SFI01 parent_) : base(parent_)
		{
		}
		#endregion
		
		public override void Initialize()
		{
			base.Initialize();
			_parent.DestroyUnStuckHandler();
			_parent.DestroyPagesHandlers();
			
			_parent.book.Locked = true;
			_parent.Talk("792", "AMCARC02_SFI01_desc02", delegate() {
				showDemetraPage = true;
				((AdventureView_Default)Adventure.current.view).ZoomOnGenericItem("ITEM_DemetraPage", 
				                                                                  AdventureLogicUtils.Self.currentCharacterElement, 
				                                                                  "1300", 
				                                                                   "AMCARC02-SA02_0", 
				                                                                   false);
			});

			_parent.SuccessWithoutExit();
		}
		
		public override void Update()
		{
			_time += Time.deltaTime;
			
			// The book is locked again on every frame, not just in Initialize.
			_parent.book.Locked = true;
			
			// _ended keeps Exit to a single call. Without it, Exit would run on every frame after
			// 100.
			if(_time > 100 && !_ended)
			{
				_parent.Exit();
				_ended = true;
			}
			
			base.Update();
		}
		
		public override void hStopTalk()
		{
			if(showDemetraPage)
			{
				_time = 100;
			}
		}
		
		protected override void UpdateCamera()
		{
			if(_time > 1 && _time < 2)
			{
				// Over the one-second window the fov drops by about 10. The Slerp moves 10 *
				// deltaTime of the way toward the target each frame.
				Camera.main.fov -= Time.deltaTime * 10;
				Camera.main.transform.localRotation = 
					Quaternion.Slerp(Camera.main.transform.localRotation, _targetRotation, 10f * Time.deltaTime);
			}
		}
	}
}
