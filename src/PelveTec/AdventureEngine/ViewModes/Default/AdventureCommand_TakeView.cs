/*
 * Plays a pick-up animation on the source character when the command starts and keeps the
 * character turning toward the target on each tick. OnStart reads SourceID and TargetID, finds
 * both element views and picks the clip from their vertical distance; the stored ids and source
 * view then drive the turn in hLogicUpdate. The _animated flag stops the clip from playing more
 * than once per instance.
 */
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default.View;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureCommand_TakeView : AdventureCommandView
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
			if(sourceElementView == null)
				return;
			if(sourceElementView.gameObject == null)
				return;
			AdventureElementView elementView = Adventure.current.view.GetElementByID(targetID) as AdventureElementView;
			if(elementView == null)
				return;
			if( elementView.gameObject == null)
				return;
			
			Vector3 upDown = sourceElementView.gameObject.transform.position - elementView.gameObject.transform.position;
			
			string animationName = "pick0";
			// Clip choice by vertical gap: below 0.1 is "pick0", from 0.1 to 0.8 is "pick1", and
			// anything higher keeps the default "pick0"; a gap of 0.3, for example, gives "pick1".
			float escursione = Mathf.Abs(upDown.y);
			if(escursione <0.1f)
				animationName = "pick0";
			if(escursione >= 0.1f && escursione<=0.8f)
				animationName = "pick1";
			// When IsNegativeCommand returns true nothing plays and _animated stays false, so a
			// later OnStart runs the lookups again.
			if(!IsNegativeCommand())
			{
				var skeletalAnmManager = sourceElementView.gameObject.GetComponent<SkeletalAnimationManager>();
				if(skeletalAnmManager == null)
					return;
				
				_animated = true;
				skeletalAnmManager.PlayAnimation(animationName,.2f);
			}
		}
		
		//===================
		//TICK SCRIPT
		//===================
		public override void hLogicUpdate (AdventureCommandLogic cmdlogic)
        {
            base.hLogicUpdate(cmdlogic);
            // The turn runs whenever the source view was found, even if the target lookup failed
            // or no clip played; Lerp with 10*deltaTime closes about a sixth of the remaining
            // angle per frame at 60 frames per second.
            if (sourceElementView != null)
            {
                Quaternion targetRotation = AdventureViewUtils.Self.GetQuaternionBetweenTheViewsOfTwoLogicElementByID(sourceID, targetID);
                sourceElementView.gameObject.transform.rotation = Quaternion.Lerp(sourceElementView.gameObject.transform.rotation, targetRotation, 10 * Time.deltaTime);
            }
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
