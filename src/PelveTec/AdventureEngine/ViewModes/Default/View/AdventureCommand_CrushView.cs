/*
 * Plays the crush animation on the acting character and keeps turning it toward its target while
 * the command updates. The animation starts from OnStart, which the base calls on start and on
 * every update. It is therefore retried each update until the character view and its
 * SkeletalAnimationManager are found, and _animated stops further attempts after that.
 */
using UnityEngine;
using System.Text;

namespace PelveTec.AdventureEngine.ViewModes.Default.View
{
	public class AdventureCommand_CrushView : AdventureCommandView
	{
		protected string sourceID;
		protected string targetID;
		protected AdventureCharacterView sourceElementView;
		
		protected bool _animated = false;
		
		protected GameObject _sourceGameObject;
		protected GameObject _targetGameObject;
		public AdventureCommand_CrushView () : base()
		{
		}
		
		public override void Initialize ()
		{
			base.Initialize();
			
		}
		
		protected override void OnStart ()
		{
			base.OnStart ();
			
			if(_animated) return;
			
			sourceID = commandLogic.variables.GetString("SourceID", string.Empty);
			targetID = commandLogic.variables.GetString("TargetID", string.Empty);
				
			
			sourceElementView = Adventure.current.view.GetElementByID(sourceID) as AdventureCharacterView;
			if(sourceElementView==null) return;
			if(sourceElementView.gameObject==null) return;
				
			SkeletalAnimationManager sam = sourceElementView.gameObject.GetComponent<SkeletalAnimationManager>();
			if(sam==null) return; // il preset di animazioni vuoto !
			
			_animated = true;
			sam.PlayAnimation("schiaccia", 0.2f, 1.0f);
		
		}
		
		
		
		public override void hLogicUpdate (AdventureCommandLogic cmdlogic)
		{
			base.hLogicUpdate (cmdlogic);
			
			if(sourceElementView!=null)
			{
				Quaternion rot = AdventureViewUtils.Self.GetQuaternionBetweenTheViewsOfTwoLogicElementByID(sourceID, targetID);
				// Moves 10×deltaTime of the remaining turn each update: at 60 frames per second
				// that is about 17% a frame, so roughly 90% of the turn is done within 0.2
				// seconds.
				sourceElementView.gameObject.transform.rotation = Quaternion.Lerp(sourceElementView.gameObject.transform.rotation, rot, 10.0f*UnityEngine.Time.deltaTime);
			}
			
			// Source and target objects are looked up until found, then kept.
			if(_sourceGameObject==null)
			{
				_sourceGameObject = AdventureViewUtils.Self.GetGameObjectOfLogicElementByID(this.logic.variables.GetString("SourceID", string.Empty));
			
			}
			
			if(_targetGameObject==null)
			{
				_targetGameObject = AdventureViewUtils.Self.GetGameObjectOfLogicElementByID(this.logic.variables.GetString("TargetID", string.Empty));
			
			}
			
		}
		
		public override void hLogicEnd (AdventureCommandLogic cmdlogic)
		{
			base.hLogicEnd (cmdlogic);
		
		}
	}
}
