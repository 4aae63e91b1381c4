/*
 * Reuses the shared book-pointing state unchanged, except that leaving it hands control to
 * AMCARC07_SFI03_State0.
 */
using UnityEngine;
using PelveTec.States;


namespace MiniGames.AMCARC07SFI01
{
	/// <summary>
	/// Shows which book to use
	/// Also zooms and points (3 second) camera to the correct book we need
	/// </summary>
	public class AMCARC07_SFI03_State1: AMCARC07_SFI01_BaseState1
	{

		//------------------
		//Constructors
		//------------------
		
		#region Constructors
		
		public AMCARC07_SFI03_State1(AMCARC07_SFI01 parent_, string bookName): base(parent_, bookName){}
		
		#endregion
		

		
		protected override void BackToStandardState()
		{
			// A new state object is built on each exit, so nothing carries over from an earlier
			// visit to that state.
			_stateManager.Change( new AMCARC07_SFI03_State0(_parent) );
		}
		
	}
}
