/*
 * Drives the lesson's book step. It starts spoken guidance, opens the book, and reopens the book
 * or shows its copy whenever either is missing. Once the page index has stayed at 5 or above for
 * over a second in total, it locks the book and moves to AMCARC07_SFI03_PreEnd. Going back to the
 * standard state does nothing here.
 */
using UnityEngine;
using PelveTec.States;

namespace MiniGames.AMCARC07SFI01
{
	public class AMCARC07_SFI03_StateBook: AMCARC07_SFI03_State1
	{
		//---------------
		//Protected Globals
		//---------------
		#region Globals
		protected bool _flag;
		protected AMCARC07_SFI03 parent3;
		/// <summary>
		/// Counts seconds spent on page 5 or later. It is never reset, so separate stays on those
		/// pages add up.
		/// </summary>
		protected float _lookAtPageCount;
		#endregion
		
		//------------------
		//Constructors
		//------------------
		
		#region Constructors
		
		public AMCARC07_SFI03_StateBook(AMCARC07_SFI01 parent_, string bookName): base(parent_, bookName){}
		
		#endregion
		
		public override void Initialize()
		{
			base.Initialize();
			// The cast throws if the parent is not an AMCARC07_SFI03.
			parent3 = (AMCARC07_SFI03) _parent;
			//a problem occurs if these two talks are high priority
			//they shutdown eachother
			//talk flag in the book controller is to blame
			//
			_parent.Talk("1297" , "AMCARC07-SFIX_diag02");
			
			Talk();
		}
		
		
		public override void Update()
		{
			//Keep this for base.Update() too
			delta = Vector3.left * 0.7f;
			_animationTime = 0f;
			
			
			base.Update();//So it updates the internals
			
			//New Ones
			if(parent3.book == null)
				((AMCARC07_SFI03)_parent).OpenBook();
			
			if(parent3.book.CurrentPage >= 5)//We are on the right book
			{
				_lookAtPageCount += Time.deltaTime;
				if(_lookAtPageCount > 1f)
				{
					parent3.book.Locked = true;
					_stateManager.Change(new AMCARC07_SFI03_PreEnd(_parent));
				}
					
			}
			
			if(parent3.bookCopy == null)
				((AMCARC07_SFI03)_parent).ShowScrapBook();
			
		}//Update
		
		protected override void Talk()
		{
			//if it already talked or is talking, then don't try to open the book
			if(talkFlag) return;
			// The flag is set before the book opens, so any later call returns at once.
			talkFlag = true;
			
			((AMCARC07_SFI03)_parent).OpenBook();
		}
			
		protected override void BackToStandardState()
		{
			//Get out of this function before calling the base. That call will return user back to standard state (b/h), but we don't want that here.
			return;
		}
		
		public override void OnNextSolutionStep()
		{
			base.OnNextSolutionStep();
			AMCARC07_SFI03 me = (AMCARC07_SFI03) _parent;
			if(me.book != null)
			{
				if(me.book.CurrentPage < 5)
				{
				// Turns one page for each solution step until the page index reaches 5.
				me.OnTurnRight();
				}
			}
		}
	}
}
