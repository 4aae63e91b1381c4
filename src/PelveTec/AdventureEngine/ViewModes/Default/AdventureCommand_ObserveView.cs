/*
 * Keeps a source element turned toward a target element while the command ticks. Each hLogicUpdate
 * resolves the source and target GameObjects from the SourceID and TargetID variables, caching
 * each once found and retrying every tick while a lookup returns null, then calls LookAt with the
 * value 4.
 */
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default.View;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureCommand_ObserveView : AdventureCommandView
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
			
			if(_sourceGameObject==null)
				_sourceGameObject = AdventureViewUtils.Self.GetGameObjectOfLogicElementByID(logic.variables.GetString("SourceID", string.Empty));
			if(_targetGameObject==null)
				_targetGameObject = AdventureViewUtils.Self.GetGameObjectOfLogicElementByID(logic.variables.GetString("TargetID", string.Empty));
			AdventureViewUtils.Self.LookAt(_sourceGameObject, _targetGameObject,4);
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
