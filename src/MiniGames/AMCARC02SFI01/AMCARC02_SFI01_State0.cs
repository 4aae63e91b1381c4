/*
 * Entry state. In Initialize it changes to AMCARC02_SFI01_State1 and starts a talk by id and key,
 * passing no callback.
 */
using UnityEngine;
using PelveTec.States;
using PelveTec.AdventureEngine;

namespace MiniGames.AMCARC02SFI01
{
	public class AMCARC02_SFI01_State0 : AMCARC02_SFI01_BaseState
	{
		#region Constructor
		public AMCARC02_SFI01_State0(AMCARC02_SFI01 parent_) : base(parent_)
		{
		}
		#endregion
		
		public override void Initialize ()
		{
			base.Initialize ();
			_stateManager.Change(new AMCARC02_SFI01_State1(_parent));
			_parent.Talk("789", "AMCARC02_SFI01_diag00", null);
		}
	}
}
