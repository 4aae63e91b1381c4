/*
 * Waiting state while pages are turned. A non-B parent moves to AMCARC02_SFI01_State2 once the
 * book shows HARDCODED_SOLUTIONPAGE. OnNextSolutionStep steps the book toward that page
 * automatically.
 */
using UnityEngine;
using PelveTec.States;
using PelveTec.AdventureEngine;

namespace MiniGames.AMCARC02SFI01
{
	public class AMCARC02_SFI01_State1 : AMCARC02_SFI01_BaseState
	{
		#region Constructor
		public AMCARC02_SFI01_State1(AMCARC02_SFI01 parent_) : base(parent_)
		{
			
		}
		#endregion
		
		public override void Update()
		{
			base.Update();
			
			if(_parent == null)
				return;

			if(_parent.book == null)
				return;

			// For the AMCARC02_SFI01B variant, a page change never leaves this state here.
			if(_parent is AMCARC02_SFI01B)
			{

			}
			else
			{
				if(_parent.book.CurrentPage == HARDCODED_SOLUTIONPAGE)
				{
					_stateManager.Change(new AMCARC02_SFI01_State2(_parent));
				}
			}
		}
		
		public override void OnNextSolutionStep ()
		{
			base.OnNextSolutionStep ();
			// With the solution page at 9, pages up to 7 turn right. On page 8 the book is paused
			// and unstuckActor is clicked. Beyond that, an idle book turns left, so page 10 turns
			// back to 9.
			if(_parent.book.CurrentPage < AMCARC02_SFI01_BaseState.HARDCODED_SOLUTIONPAGE-1)
			{
				_parent.OnTurnRight();
			}
			else if(_parent.book.CurrentPage == HARDCODED_SOLUTIONPAGE-1)
			{
				_parent.book.StateManager.Change(new BookState_Paused(_parent.book));
				MiniGamesUtils.AutomationClickOnViewElementAction(_parent.unstuckActor, 0);
			}
			else if(_parent.book.StateManager.Current is BookState_Default)
			{
				_parent.OnTurnLeft();
			}
		}
	}
}
