/*
 * Runs a page turn that is in progress. Each frame it adds to _stateTime, settles a stuck ghost
 * page first and then the moving page, and rewrites StuckHandler. A page that lands on the far
 * side becomes the fixed page there, and one that falls back becomes the fixed page on its own
 * side. In both cases it dissolves into a fixed page script. Control returns to BookState_Default
 * only when the other moving page (StuckedGhost or DynamicPage) is gone.
 */
using UnityEngine;

public class BookState_PageFlipping : BookState
{
	protected bool _autoUnstuck;
	protected bool _autoFlip;
	/// <summary>
	/// Seconds since this state began, summed from Time.deltaTime. It gates the 0.05, 0.3 and 0.5
	/// second windows below.
	/// </summary>
	protected float _stateTime;
	
	#region Constructor
	public BookState_PageFlipping(BookFlip parentBook_) : base(parentBook_) { }
	public BookState_PageFlipping(BookFlip parentBook_, bool autoUnstuck) : base(parentBook_) { _autoUnstuck = autoUnstuck; }
	public BookState_PageFlipping(BookFlip parentBook_, bool autoUnstuck, bool autoflip) : base(parentBook_) { _autoUnstuck = autoUnstuck; _autoFlip = autoflip;}
	#endregion
	
	/// <summary>
	/// Static, so it applies to every flip. Only the value 0 makes Initialize preset the angle of
	/// an automatic turn.
	/// </summary>
	public static int MODE = 1;
	
	public override void Initialize()
	{
		base.Initialize();
		
		// With MODE 0, an automatic turn starts at 0.12, the same step that UpdateDynamicPage adds
		// per frame.
		if(MODE == 0 && (_autoUnstuck || _autoFlip) )
		{
			_parentBook.DynamicPageScript.pageAngle = 0.12f;
		}
	}

	public override void Update()
	{
		base.Update();

		_stateTime += Time.deltaTime;

		UpdateGhostPage();
		UpdateDynamicPage();

		_parentBook.StuckHandler = BookState_Default.SuckHandlerPosition;
	}



	protected void UpdateDynamicPage()
	{
		// While the book reports the mouse as down, the page is left to the user's drag.
		if(_parentBook.IsMouseDown())
		{
			return;
		}

		// In the first 0.5 s the page only moves on while mouse button 0 is held. After that it
		// moves on either way.
		if(_stateTime < 0.5f && !Input.GetMouseButton(0))
		{
			return;
		}
		
		// Changing state here does not return, so the code below still runs on this instance in
		// the same frame.
		if(_parentBook.DynamicPageScript.IsOppositePosed()) // 당신쪽에 있던 동적 페이지가 상대쪽에 있게 되었을때 (일반 케이스)
		{
			Debug.LogWarning("-->IsOppositePosed");
			if(_parentBook.DynamicPageScript.Side > 0)
			{
				_parentBook.SetFixedPage(-1, _parentBook.DynamicPageScript.BackIndex);

				_parentBook.DynamicPageScript.RotateAndFlipNormals();
				_parentBook.DynamicPageScript.Dissolve(_parentBook.FixedLeftPageScript);
			}
			else
			{
				_parentBook.SetFixedPage(1, _parentBook.DynamicPageScript.FrontIndex);
				_parentBook.CurrentPage = _parentBook.DynamicPageScript.FrontIndex;					
				_parentBook.DynamicPageScript.Dissolve(_parentBook.FixedLeftPageScript);
			}
			
			// A ghost page that is still moving keeps this state alive. UpdateGhostPage hands back
			// to the default state once that ghost settles.
			if(_parentBook.StuckedGhost == null)
			{
				_parentBook.StateManager.Change(new BookState_Default(_parentBook));
			}
		}


		// For the first 0.3 s the angle moves by 0.12 per frame in the direction of Side, so Side
		// -1 subtracts 0.12. This step ignores deltaTime. The fall-back check below only starts
		// after this window.
		if(_stateTime < 0.3f)
		{
			_parentBook.DynamicPageScript.pageAngle += 0.12f * _parentBook.DynamicPageScript.Side;
		}
		else if(_parentBook.DynamicPageScript.IsSamePosed())		// 당신쪽에 있던 동적 페이지가 당신쪽에 있을때 (조금만 넘겼다가 다시 돌아가는 케이스)
		{
			Debug.LogWarning("-->ISSAMEPOSED=" + _parentBook.DynamicPageScript.pageAngle);
			if(_parentBook.DynamicPageScript.Side > 0)
			{
				_parentBook.DynamicPageScript.Dissolve(_parentBook.FixedRightPageScript);
				_parentBook.CurrentPage = _parentBook.DynamicPageScript.FrontIndex;
				_parentBook.SetFixedPage(1, _parentBook.CurrentPage);
			}
			else
			{
				_parentBook.DynamicPageScript.RotateAndFlipNormals();
				_parentBook.DynamicPageScript.Dissolve(_parentBook.FixedRightPageScript);
				_parentBook.SetFixedPage(-1, _parentBook.CurrentPage-1);
			}
			
			if(_parentBook.StuckedGhost == null)
			{
				_parentBook.StateManager.Change(new BookState_Default(_parentBook));
			}
		}
	}

	protected void UpdateGhostPage()
	{
		// After 0.05 s of an autoUnstuck turn, a stuck moving page spawns a ghost. Clearing
		// Stucked makes sure this happens once.
		if(_parentBook.DynamicPageScript.Stucked && _autoUnstuck && _stateTime > 0.05f)
		{
			_parentBook.CreateStuckedGhost();
			_parentBook.DynamicPageScript.Stucked = false;
		}
		
		// A ghost that returns to its own side settles the same way as the fall-back branch of
		// UpdateDynamicPage.
		if(_parentBook.StuckedGhostScript != null && _parentBook.StuckedGhostScript.IsSamePosed()) 
		{
			if(_parentBook.StuckedGhostScript.Side > 0)
			{
				_parentBook.StuckedGhostScript.Dissolve(_parentBook.FixedRightPageScript);
				_parentBook.CurrentPage = _parentBook.StuckedGhostScript.FrontIndex;
				_parentBook.SetFixedPage(1, _parentBook.CurrentPage);
			}
			else
			{
				_parentBook.StuckedGhostScript.RotateAndFlipNormals();
				_parentBook.StuckedGhostScript.Dissolve(_parentBook.FixedRightPageScript);
				_parentBook.SetFixedPage(-1, _parentBook.StuckedGhostScript.BackIndex);
			}

			// Leave only once the moving page has also been cleared from the book.
			if(_parentBook.DynamicPage == null)
			{
				_parentBook.StateManager.Change(new BookState_Default(_parentBook));
			}
		}
	}
}
