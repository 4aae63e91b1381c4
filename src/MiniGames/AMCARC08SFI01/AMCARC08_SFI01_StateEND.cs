/*
 * Terminal state whose Initialize reports the mini-game as won through _parent.Success().
 */
namespace MiniGames.AMCARC08SFI01
{
	using UnityEngine;
	using PelveTec.States;
	
	public class AMCARC08_SFI01_StateEND : AMCARC08_SFI01_BaseState
	{
		public AMCARC08_SFI01_StateEND(AMCARC08_SFI01 parent_) : base(parent_)
		{
		}
		
		public override void Initialize()
		{
			base.Initialize();
			_parent.Success();
		}
	}
}
