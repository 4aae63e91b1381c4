/*
 * Frozen book state. Update does nothing, so clicks are ignored and StuckHandler is not written.
 * TurnRight and TurnLeft can still be called from code. They take the same steps as
 * BookState_Default, but play no sound and never set ignoreInput before switching to
 * BookState_PageFlipping.
 */
using UnityEngine;

public class BookState_Paused : BookState
{
	#region Constructor
	public BookState_Paused(BookFlip parentBook_) : base(parentBook_) { }
	#endregion
	
	public override void Initialize()
	{
		base.Initialize();
	}

	/// <summary>
	/// Empty, and it also skips base.Update, so the base per-frame work does not run while paused.
	/// </summary>
	public override void Update()
	{
	}
	
	
	public override void TurnRight(bool autoUnstuck, bool autoFlip)
	{
		if(_parentBook.CurrentPage >= _parentBook.MaxPage)
		{
			return;
		}

		_parentBook.CreateDynamicPage(1, _parentBook.CurrentPage);

		_parentBook.DynamicPageScript.dx = _parentBook.DynamicPageScript.lastMx = 1;

		// Same rule as the default state: without autoUnstuck, the current page moves to the back
		// of the new moving page.
		if(!autoUnstuck)
		{
			_parentBook.CurrentPage = _parentBook.DynamicPageScript.BackIndex + 1;
		}
		_parentBook.SetFixedPage(1, _parentBook.CurrentPage);

		_parentBook.StateManager.Change(new BookState_PageFlipping(_parentBook, autoUnstuck, autoFlip));
	}


	public override void TurnLeft(bool autoUnstuck, bool autoFlip)
	{
		if(_parentBook.CurrentPage <= _parentBook.MinPage + 1)
		{
			return;
		}

		_parentBook.CreateDynamicPage(-1, _parentBook.CurrentPage-1);

		_parentBook.DynamicPageScript.dx = _parentBook.DynamicPageScript.lastMx = -1;

		_parentBook.SetFixedPage(-1, _parentBook.DynamicPageScript.FrontIndex-1);

		_parentBook.StateManager.Change(new BookState_PageFlipping(_parentBook, autoUnstuck, autoFlip));
	}
}
