/*
 * Shared base for this minigame's states. It holds the owning AMCARC02_SFI01 and runs the base
 * Update followed by an UpdateCamera hook. It also offers an empty hStopTalk for subclasses to
 * fill in.
 */
using UnityEngine;
using PelveTec.States;
using PelveTec.AdventureEngine;

namespace MiniGames.AMCARC02SFI01
{
	public class AMCARC02_SFI01_BaseState : MiniGameState
	{		
		/// <summary>
		/// CurrentPage of the book is compared against this in AMCARC02_SFI01_State1.
		/// </summary>
		public const int HARDCODED_SOLUTIONPAGE = 9;

		#region Constructor
		protected AMCARC02_SFI01 _parent;
		
		public AMCARC02_SFI01_BaseState(AMCARC02_SFI01 parent_)
		{
			_parent = parent_;
		}
		#endregion
		
		public override void Update()
		{
			base.Update ();
			UpdateCamera();
		}
		
		protected virtual void UpdateCamera()
		{
		}
		public virtual void hStopTalk()
		{}
	}
}
