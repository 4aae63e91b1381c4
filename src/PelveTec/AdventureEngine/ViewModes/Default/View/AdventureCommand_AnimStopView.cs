/*
 * Freezes a source element's legacy Animation component while the command is active. Initialize
 * and each update disable it. End and abort both set _restarted and re-enable it. Each call looks
 * up the game object again by SourceID instead of relying on the previous lookup.
 */
using UnityEngine;
using System.Text;

namespace PelveTec.AdventureEngine.ViewModes.Default.View
{
	/// <summary>
	/// bloccano mentre mi giro verso il target
	/// </summary>
	public class AdventureCommand_AnimStopView : AdventureCommandView
	{
		protected GameObject _sourceGameObject;
		protected bool _restarted;
		protected float _originalSpeed = 1.0f;
		public AdventureCommand_AnimStopView () : base()
		{
		}
		
		public override void Initialize ()
		{
			base.Initialize();
			StopAnimation();
		}
		
		public override void hLogicUpdate (AdventureCommandLogic cmdlogic)
		{
			base.hLogicUpdate (cmdlogic);
			
			if(!_restarted)
			{
				StopAnimation();
			}
		}
		
		
		public override void hLogicEnd (AdventureCommandLogic cmdlogic)
		{	
			base.hLogicEnd (cmdlogic);
			// Set before re-enabling, so a later update won't disable the animation again.
			_restarted = true;
			RestartAnimation();
		}
		
		public override void hLogicAbort (AdventureCommandLogic cmdlogic)
		{	
			base.hLogicAbort (cmdlogic);
			_restarted = true;
			RestartAnimation();
		}
		

		private void StopAnimation()
		{
			string sourceID = logic.variables.GetString("SourceID", string.Empty);
			_sourceGameObject = AdventureViewUtils.Self.GetGameObjectOfLogicElementByID(sourceID);
			
			if(_sourceGameObject!=null
				&& _sourceGameObject.animation!=null)
			{
				_sourceGameObject.animation.enabled = false;
			}
			
		}
		
		private void RestartAnimation()
		{
			string sourceID = logic.variables.GetString("SourceID", string.Empty);
			_sourceGameObject = AdventureViewUtils.Self.GetGameObjectOfLogicElementByID(sourceID);
			
			if(_sourceGameObject!=null
				&& _sourceGameObject.animation!=null)
			{
				 _sourceGameObject.animation.enabled=true;
			}
		}
	}
}
