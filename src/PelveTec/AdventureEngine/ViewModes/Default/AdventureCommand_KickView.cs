/*
 * Turns a character toward a target and plays a kick while the command runs. OnStart reads
 * SourceID and TargetID, finds the source character view and plays the "calcia" skeletal animation
 * once, guarded by _animated. Each hLogicUpdate then rotates the source toward the target element.
 */
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default.View;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureCommand_KickView : AdventureCommandView
	{
        protected string sourceID;
        protected string targetID;
        protected AdventureCharacterView sourceElementView;
		//===================
		//INIZIALIZAZIONE
        //===================
		public override void Initialize()
		{
			base.Initialize();
		}
		
		//====================
		//Gestione logica/view
        //====================
        protected bool _animated = false;
		protected override void OnStart()
		{
            base.OnStart();
			
			if(_animated)
				return;
			
			sourceID = commandLogic.variables.GetString("SourceID", string.Empty);
			targetID = commandLogic.variables.GetString("TargetID", string.Empty);
            sourceElementView = Adventure.current.view.GetElementByID(sourceID) as AdventureCharacterView;
            if (sourceElementView == null)
				return;
			if(sourceElementView.gameObject == null)
				return;
			
			var skeletalAnmManager = sourceElementView.gameObject.GetComponent<SkeletalAnimationManager>();
			if(skeletalAnmManager == null)
				return;
			
			// The flag is set only after every lookup succeeds, so an early return leaves the next
			// OnStart free to retry.
			_animated = true;
            skeletalAnmManager.PlayAnimation("calcia", .2f);
		}
		
		//===================
		//TICK SCRIPT
		//===================
		public override void hLogicUpdate (AdventureCommandLogic cmdlogic)
		{
			base.hLogicUpdate (cmdlogic);
            // Turning runs whenever the character view was found, even if no animation manager was
            // present and no kick played.
            if (sourceElementView == null)
                return;
            Quaternion targetRotation = AdventureViewUtils.Self.GetQuaternionBetweenTheViewsOfTwoLogicElementByID(sourceID, targetID);
            // Lerp with factor 10*deltaTime closes a share of the remaining angle each frame,
            // about 0.17 at 60 frames per second, so the turn eases out instead of snapping.
            sourceElementView.gameObject.transform.rotation = Quaternion.Lerp (sourceElementView.gameObject.transform.rotation, targetRotation,10*Time.deltaTime);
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
