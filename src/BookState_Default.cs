/*
 * Idle state of the book. Each frame it polls the mouse and starts a right or left page turn when
 * that half of the book is clicked, then writes the shared SuckHandlerPosition to StuckHandler. A
 * turn builds the moving page through the parent book, sets the fixed page under it, hands control
 * to BookState_PageFlipping and plays a sound.
 */
using UnityEngine;


public class BookState_Default : BookState
{

	#region Constructor
	public BookState_Default(BookFlip parentBook_) : base(parentBook_) { }
	#endregion
	

	public override void Initialize()
	{
		base.Initialize();
	}
	
	/// <summary>
	/// Static and shared: BookState_PageFlipping writes this same value to StuckHandler on every
	/// frame.
	/// </summary>
	public static Vector3 SuckHandlerPosition = new Vector3(130.0f, -40f, 0.0f);

	public override void Update()
	{
		base.Update();
		
		_parentBook.UpdateMouse();

		if(_parentBook.IsRightPartClicked())
		{
			TurnRight(false, false);
		}
		
		if(_parentBook.IsLeftPartClicked())
		{
			TurnLeft(false, false);
		}

		_parentBook.StuckHandler = SuckHandlerPosition;
	}
	
	public override void TurnRight(bool autoUnstuck, bool autoFlip)
	{
		// A right turn is refused once CurrentPage has reached MaxPage.
		if(_parentBook.CurrentPage >= _parentBook.MaxPage)
		{
			return;
		}

		_parentBook.CreateDynamicPage(1, _parentBook.CurrentPage);

		// dx and lastMx are set to 1 here and to -1 in TurnLeft.
		_parentBook.DynamicPageScript.dx = _parentBook.DynamicPageScript.lastMx = 1;

		if(autoFlip || autoUnstuck)
		{
			_parentBook.DynamicPageScript.ignoreInput = true;
		}

		// Without autoUnstuck, CurrentPage moves to BackIndex + 1 of the new moving page before
		// the fixed right page is set to it.
		if(!autoUnstuck)
		{
			_parentBook.CurrentPage = _parentBook.DynamicPageScript.BackIndex + 1;
		}
		_parentBook.SetFixedPage(1, _parentBook.CurrentPage);

		_parentBook.StateManager.Change(new BookState_PageFlipping(_parentBook, autoUnstuck, autoFlip));
		
		PlaySound("AMCARC02_SFI01_SND01");
	}


	public override void TurnLeft(bool autoUnstuck, bool autoFlip)
	{
		// With MinPage 0, a left turn needs CurrentPage 2 or more; from page 2 the moving page is
		// built at index 1.
		if(_parentBook.CurrentPage <= _parentBook.MinPage + 1)
		{
			return;
		}

		_parentBook.CreateDynamicPage(-1, _parentBook.CurrentPage-1);

		_parentBook.DynamicPageScript.dx = _parentBook.DynamicPageScript.lastMx = -1;

		_parentBook.SetFixedPage(-1, _parentBook.DynamicPageScript.FrontIndex-1);

		_parentBook.StateManager.Change(new BookState_PageFlipping(_parentBook, autoUnstuck, autoFlip));

		PlaySound("AMCARC02_SFI01_SND01");
	}

	public override void UnStuck()
	{
	}

	private void PlaySound(string sndName)
	{
		// The sound plays only when the book's Parent is an InteractiveBackGround; any other
		// parent gets no sound.
		if(_parentBook.Parent as InteractiveBackGround != null)
		{
			(_parentBook.Parent as InteractiveBackGround).PlaySound(sndName, 1f);
		}
	}
}
