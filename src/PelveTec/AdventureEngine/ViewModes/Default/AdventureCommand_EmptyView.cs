/*
 * Command view with no visible effect: initialization, each tick and the end of the logic are all
 * passed straight to AdventureCommandView, and the two GameObject fields are not touched here.
 */
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default.View;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureCommand_EmptyView : AdventureCommandView
	{
		protected GameObject _sourceGameObject;
		protected GameObject _targetGameObject;
		
		//===================
		//INIZIALIZAZIONE
		//===================
		public override void Initialize()
		{
			base.Initialize();
		}
		
		//===================
		//TICK SCRIPT
		//===================
		public override void hLogicUpdate (AdventureCommandLogic cmdlogic)
		{
			base.hLogicUpdate (cmdlogic);
		}

		//===================
		//CHIUSURA SCRIPT
		//===================
		public override void hLogicEnd (AdventureCommandLogic cmdlogic)
		{
			base.hLogicEnd (cmdlogic);
        }
	}
}
