/*
 * Plays the source character's use animation when an item is used on a target, and on success
 * writes a generic and a source-specific event to the target's current state. OnStart reads the
 * IDs from the command variables and builds the generic event name. It aborts the command when
 * NegativeGenericReaction returns true, otherwise it chooses an animation from the target's
 * UseOnAnimation variable. hLogicUpdate turns the source toward the target every frame.
 */
using UnityEngine;

using PelveTec.Variables;
using PelveTec.AdventureEngine.ViewModes.Default.View;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
    public class AdventureCommand_UseOnView : AdventureCommandView
    {
		protected string sourceID;
		protected string targetID;
		protected string actionID;
		protected string itemID;
		protected AdventureCharacterView sourceElementView;
		
		/// <summary>
		/// Set once the animation starts; base.OnStart still runs on later calls, but nothing after
		/// the guard does.
		/// </summary>
		protected bool _animated = false;
		
		protected string eventStringGenericDrop;
		
        public AdventureCommand_UseOnView() : base()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void OnStart()
        {
            base.OnStart();
			if(_animated)
				return;
			
			sourceID = commandLogic.variables.GetString("SourceID", string.Empty);
			targetID = commandLogic.variables.GetString("TargetID", string.Empty);
			itemID = commandLogic.variables.GetString("ItemID", string.Empty);
			actionID = commandLogic.variables.GetString("ActionID", string.Empty);
			
			// Example: ItemID "key" and ActionID "USE" give EVENT_ACTION_PREFIX + "key_USE";
			// hLogicEnd appends "_" and the source ID to build the specific event.
			eventStringGenericDrop = AdventureViewNames.EVENT_ACTION_PREFIX + itemID + "_" + actionID;

			//Check if needed to block the execution of this command
			AdventureElementLogic targetElementLogic = Adventure.current.logic.GetElementByID(targetID);
			// When this returns true the command is aborted and no animation is played.
			if(NegativeGenericReaction(targetElementLogic, eventStringGenericDrop)) {
				commandLogic.Abort();
				return;
			}

			// The source must be an AdventureCharacterView; otherwise this field stays null, and
			// hLogicUpdate then does no rotation.
			sourceElementView = Adventure.current.view.GetElementByID(sourceID) as AdventureCharacterView;
			
			if(sourceElementView == null)
			{
				return;
			}
			
			if(sourceElementView.gameObject == null)
			{
				return;
			}

			// Any value other than "pick" is played as the animation name, with "combina" as the
			// default. For "pick", the vertical gap picks the variant: a gap of 0.3 gives "pick1",
			// a gap of 0.05 gives "pick0", and a gap above 0.6 keeps the "pick0" default.
			string animName = targetElementLogic.variables.GetString("UseOnAnimation", "combina");
			
			if(animName == "pick")
			{
				AdventureElementView targetElementView = Adventure.current.view.GetElementByID(targetID) as AdventureElementView;
						
				if(targetElementView == null)
				{
					return;
				}
							
				if(targetElementView.gameObject == null)
				{
					return;
				}				
				
				Vector3 distance = sourceElementView.gameObject.transform.position - targetElementView.gameObject.transform.position;
				
				animName = "pick0";
				
				float d = Mathf.Abs(distance.y);
				if(d < 0.1f) animName = "pick0";
				if(d >= 0.1f && d <= 0.6f) animName = "pick1";
			}
			
			SkeletalAnimationManager skeletalAnimationManager = sourceElementView.gameObject.GetComponent<SkeletalAnimationManager>();
			if(skeletalAnimationManager == null)
				return;

			// Set only when an animation manager exists, so a source without one repeats these
			// lookups on each OnStart.
			_animated = true;
			skeletalAnimationManager.PlayAnimation(animName, 0.2f, 1);
        }
		
        public override void hLogicUpdate(AdventureCommandLogic cmdlogic)
		{
			base.hLogicUpdate(cmdlogic);
			
			if(sourceElementView != null)
			{
				Quaternion quaternion = AdventureViewUtils.Self.GetQuaternionBetweenTheViewsOfTwoLogicElementByID(sourceID, targetID);
				// A factor of 10*deltaTime at 60 fps is about 0.17, so each frame covers roughly a
				// sixth of the remaining turn.
				sourceElementView.gameObject.transform.rotation = Quaternion.Lerp(sourceElementView.gameObject.transform.rotation, quaternion, 10*Time.deltaTime);
			}
		}

        public override void hLogicEnd(AdventureCommandLogic cmdlogic)
        {
			// A failed command returns before base.hLogicEnd and writes no events.
			if(!cmdlogic.success)
				return;
			
			AdventureElementLogic targetElementLogic = Adventure.current.logic.GetElementByID(targetID);
			
			if(targetElementLogic == null)
			{
				Debug.LogWarning("This command has no target");
				return;
			}
			
			// I need to manage also specific event use on events too
			string specificEventStringGenericDrop = eventStringGenericDrop + "_" + sourceID;
			// Both events are written only when the target has a current state.
			if(targetElementLogic.StateManager.Current != null) {
				
				// Generic
				_eventManager.WriteEvent(targetElementLogic.StateManager.Current, eventStringGenericDrop);
				
				// Specific
				_eventManager.WriteEvent(targetElementLogic.StateManager.Current, specificEventStringGenericDrop);
			}
			
			base.hLogicEnd(cmdlogic);
		}
    }
}
