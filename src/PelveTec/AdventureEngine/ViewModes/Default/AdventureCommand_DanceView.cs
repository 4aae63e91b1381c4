/*
 * Plays a dance on a character when the command starts and undoes it when the logic ends. OnStart
 * looks up the character view by the id stored under TargetID, plays the "balla" skeletal
 * animation and, if the character has one, the "balla" morph expression, then grows the scene
 * object named "bulbo" into view. hLogicEnd shrinks that object back and sets the morph expression
 * to "idle". The _animated flag limits the start work to one run per instance.
 */
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default.View;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureCommand_DanceView : AdventureCommandView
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
			
			sourceID = commandLogic.variables.GetString("TargetID", string.Empty);
			sourceElementView = Adventure.current.view.GetElementByID(sourceID) as AdventureCharacterView;
			if(sourceElementView == null)
				return;
			if(sourceElementView.gameObject == null)
				return;
			
			var skeletalAnmManager = sourceElementView.gameObject.GetComponent<SkeletalAnimationManager>();
			if(skeletalAnmManager == null)
				return;
			
			// Set only after the animation manager is found, so a start that returned early above
			// can run again on a later OnStart.
			_animated = true;
			skeletalAnmManager.PlayAnimation("balla",.2f);
            morphManager = sourceElementView.gameObject.GetComponent<SkinnedMeshMorphManager>();
            if (morphManager != null)
                morphManager.PerformExpression("balla", .4f);
            AddBulbo();
		}
        protected SkinnedMeshMorphManager morphManager;

        GameObject _bulbo; 
        /// <summary>
        /// Full scale of the bulbo object; both easings multiply it by the eased value, so a value
        /// of 0.5 gives half of each axis.
        /// </summary>
        static Vector3 _bulboTargetScale = new Vector3(0.133465f, 0.1215015f, 0.1370763f);
        //===================
		//CHIUSURA SCRIPT
        //===================
        public override void hLogicEnd (AdventureCommandLogic cmdlogic)
        {
            RemoveBulbo();
            if (morphManager != null)
                morphManager.PerformExpression("idle", .4f);
            base.hLogicEnd (cmdlogic);
        }

        void AddBulbo()
        {
            // Looked up by name each time; if no such object exists nothing is shown, and
            // RemoveBulbo later does nothing because _bulbo stays null.
            _bulbo = GameObject.Find("bulbo");
            if (_bulbo == null) return; 
            Easing es = Easing.easeFloat(0, 1, .5f, EasingType.Linear);
            es.setOnEasingProgressFloat(delegate(Easing _es, float val)
                   {
                        // The callback runs after this method returns, so the object is checked
                        // again in case it was destroyed meanwhile.
                        if(_bulbo!=null)
                            _bulbo.transform.localScale = _bulboTargetScale*val;
                    });
        }

        void RemoveBulbo()
        {
            if (_bulbo == null) return; 
            Easing es = Easing.easeFloat(1, 0, .5f, EasingType.Linear);
            es.setOnEasingProgressFloat(delegate(Easing _es, float val) 
                {
                    if(_bulbo!=null)
                         _bulbo.transform.localScale =  _bulboTargetScale*val;
                    
                });
        }
	}
}
