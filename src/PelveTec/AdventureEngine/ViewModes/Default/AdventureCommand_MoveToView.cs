/*
 * Walks a character to a target element or point with a Unity NavMeshAgent and plays walk and idle
 * animations around it. StartPathFind, reached from hLogicStart or the first hLogicUpdate,
 * resolves the destination, adds or configures the agent and subscribes to changes of the
 * WalkNavmeshLayer variable. hLogicUpdate steers the facing by hand and calls Stop on arrival, on
 * a partial path or when the character has not moved for two seconds. hLogicChanged redirects to a
 * new point with a one-time speed boost, pause and resume toggle the agent, and Reset returns the
 * character to idle and drops the layer subscription.
 */
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default.View;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureCommand_MoveToView : AdventureCommandView
	{
		/// <summary>
		/// True once StartPathFind has begun; it is cleared only when no agent can be placed and in
		/// hLogicResume, which makes the next start or tick redo the setup.
		/// </summary>
		protected bool _started = false;
		protected GameObject _gameObjectSource;
		protected GameObject _gameObjectTarget;
		/// <summary>
		/// Destination in world space; for element targets it is snapped onto the navmesh, for
		/// plain points it is re-read from TargetPositionX/Y/Z every tick.
		/// </summary>
		protected Vector3 _targetCoords; 
		/// <summary>
		/// Arrival radius; overwritten from the StoppingDistance variable on start and on every
		/// tick, default 0.2.
		/// </summary>
		protected float _stoppingDistance = 0.2f;
        /// <summary>
        /// Seconds accumulated over ticks; partial paths count as failures only after it passes 1.
        /// </summary>
        protected float _moveTime;
        /// <summary>
        /// Search radius given to NavMesh.SamplePosition when snapping the target and when placing
        /// a new agent at start.
        /// </summary>
        protected int navMeshSample = 5;
		//===================
		//INIZIALIZAZIONE
		//===================
		public override void Initialize()
		{
			base.Initialize();
        }

        /// <summary>
        /// Base agent acceleration; hLogicChanged adds 2 to it for the boosted walk.
        /// </summary>
        static float DEFAULT_ACCELERATION = 0.7f;

        protected NavMeshAgent nma;
        protected GameObject _lookAtTarget;
		/// <summary>
		/// Set to false after the first subscription and never set back to true in this class, so
		/// the handler is added at most once per instance.
		/// </summary>
		protected bool _listenWalkLayerChange = true;
        /// <summary>
        /// Returns the character to idle, destroys the look-at helper object if one is held, and
        /// halts the agent by zeroing speed and acceleration and toggling it off and on. Any
        /// exception in that block is only logged. Returning early when no source object exists
        /// leaves the whole method, so the handler removal after the try block is also skipped.
        /// </summary>
        protected void Reset()
        {
            try
            {
                if (_gameObjectSource == null)
                    return;

                PlayIdleAnimation();
                if (_lookAtTarget != null)
                {
                    UnityEngine.Object.Destroy(_lookAtTarget);
                    _lookAtTarget = null;
                }

                if (nma != null)
                {
                    nma.speed = 0.0f;
                    nma.acceleration = 0f;
                    nma.enabled = false;
                    nma.enabled = true;
                }
            }
            catch (System.Exception)
            {
                Debug.LogWarning("STRANO ERRORE SOLO IOS. INDAGARE");
            }
            // Unsubscribes hWalkLayerChanged so later layer changes no longer touch this command's
            // agent.
            string sourceId = commandLogic.variables.GetString("SourceID", string.Empty);
            AdventureElementLogic sourceElement = Adventure.current.logic.GetElementByID(sourceId);
            if(sourceElement!=null)
                sourceElement.variables.GetVariable("WalkNavmeshLayer").OnValueChange -= hWalkLayerChanged; 
        }

        /// <summary>
        /// Ends the walk: Reset puts the character to idle, then the command logic is told to stop
        /// and finally the agent halts.
        /// </summary>
        protected void Stop()
        {
            Reset();
            commandLogic.Stop();
            string sourceID = commandLogic.variables.GetString("SourceID", string.Empty);
            AdventureElementLogic sourceElement = Adventure.current.logic.GetElementByID(sourceID);
            float endRot = logic.variables.GetFloat("EndRotationY", -1);
            // EndRotationY of -1, the default, keeps the current facing; any other value is eased
            // to with duration argument 1 and InOutCubic, and each step writes both the transform
            // and the element's RotationY variable so logic and view agree.
            if (endRot != -1 && _gameObjectSource != null)
                Easing.easeFloat(_gameObjectSource.transform.rotation.eulerAngles.y, endRot, 1, EasingType.InOutCubic).setOnEasingProgressFloat(delegate(Easing easing, float val) 
                    {
                        if(_gameObjectSource != null)
                            _gameObjectSource.transform.rotation = Quaternion.Euler(0, val,0);
                        if(sourceElement != null)
                            sourceElement.variables.SetFloat("RotationY",val);

                    });

            if (nma != null)
                nma.Stop();
        }
		//====================
		//Gestione logica/view
		//====================
		protected void StartPathFind()
		{
			// Marked started before any check, so an early return below is not retried on the next
			// tick; only the agent placement failure clears it again.
			_started = true;
			string sourceID = commandLogic.variables.GetString("SourceID", string.Empty);
			string targetID = commandLogic.variables.GetString("TargetID", string.Empty);
            AdventureElementLogic sourceElement = Adventure.current.logic.GetElementByID(sourceID);
			AdventureElementView sourceElementView = Adventure.current.view.GetElementByID(sourceID) as AdventureElementView;
			AdventureElementView targetElementView = null;
			Vector3 targetPosition = Vector3.zero;

            // A non-empty TargetID selects an element target; otherwise the target is the point
            // TargetPositionX/Y/Z.
            if (!string.IsNullOrEmpty(targetID))
				targetElementView = Adventure.current.view.GetElementByID(targetID) as AdventureElementView;
			else
				targetPosition = new Vector3(commandLogic.variables.GetFloat("TargetPositionX", 0f), commandLogic.variables.GetFloat("TargetPositionY", 0f), commandLogic.variables.GetFloat("TargetPositionZ", 0f));
			
			if(sourceElementView==null)
				return;

            // A point target of exactly (0,0,0) counts as no target and nothing is set up.
            if ((targetElementView == null) &&(targetPosition==Vector3.zero))
                return;

			// Only character views are moved; any other source view leaves the command without an
			// agent.
			if(sourceElementView is AdventureCharacterView)
			{
				_gameObjectSource = sourceElementView.gameObject;
				
				if(targetElementView!=null)
				{
					// Walk to the element's main interaction point when it has one, otherwise to
					// the element itself; when NextActionID is "GO", interactionPointGO takes
					// priority if set.
					_gameObjectTarget = (targetElementView.mainInteractionPoint == null? targetElementView.gameObject : targetElementView.mainInteractionPoint);
                    if (commandLogic.variables.GetString("NextActionID", string.Empty) == "GO")
                    {
                        if (targetElementView.interactionPointGO != null)
                            _gameObjectTarget = targetElementView.interactionPointGO;
                    }
                    if (_gameObjectTarget == null)
                    {
                        Stop();
                        return;
                    }
                    _targetCoords = _gameObjectTarget.transform.position;
                    NavMeshHit hit;
                    // Snaps the goal to the nearest navmesh point within navMeshSample units on
                    // the character's walkable areas; if none is found the raw position is kept.
                    if (NavMesh.SamplePosition(_targetCoords, out hit, navMeshSample, GetNavMeshLayer(sourceElement)))
                        _targetCoords = hit.position;
				}
				else
					_targetCoords = targetPosition;

                _stoppingDistance = commandLogic.variables.GetFloat("StoppingDistance", 0.2f);
                AdventureElementLogic sourceElementLogic = Adventure.current.logic.GetElementByID(sourceID);
				nma = _gameObjectSource.GetComponent<NavMeshAgent>();
                // A character without an agent is first moved onto the navmesh (any area, within
                // navMeshSample) and given one; if no navmesh point is near, _started is cleared
                // so the next tick tries again.
                if (nma == null)
                {
                    NavMeshHit hit;
                    if (NavMesh.SamplePosition(_gameObjectSource.transform.position, out hit, navMeshSample, -1))
                    {
                        _gameObjectSource.transform.position = hit.position;
                        nma = _gameObjectSource.AddComponent<NavMeshAgent>();
                    }
                    else
                    {
                        _started = false;
                        return;
                    }
                }
                nma.enabled = true;
                nma.destination = _targetCoords;
                nma.speed = sourceElementLogic.variables.GetFloat("WalkSpeed", 1f);
                // Agent rotation is off (angularSpeed 0 here, updateRotation false below) because
                // hLogicUpdate turns the character toward the steering target itself.
                nma.angularSpeed = 0.0f;

				nma.stoppingDistance = _stoppingDistance;
                nma.acceleration = DEFAULT_ACCELERATION;
                nma.radius =0.08f;
                nma.updateRotation = false;
                nma.walkableMask = GetNavMeshLayer(sourceElementLogic);


                // Walk clip name and speed are kept in fields so hLogicChanged can replay the same
                // clip faster.
                animName = sourceElementLogic.variables.GetString("WalkAnimation", "Walk"); 
                SkeletalAnimationManager skeletalAnmManager = _gameObjectSource.GetComponent<SkeletalAnimationManager>();
                if (skeletalAnmManager != null)
                {
                    animSpeed = sourceElementLogic.variables.GetFloat("WalkAnimationSpeed", 1);
                    skeletalAnmManager.PlayAnimation(animName, 1f, animSpeed);
                }
                // When the 0.2 easing completes, skinned cloth on the character is switched on,
                // guarded in case the object is gone by then.
                Easing es = Easing.easeFloat(0, 1, .2f, EasingType.Linear);
                es.setOnEasingComplete(delegate()
                    {
                        if(_gameObjectSource!=null)
                             GameObjectUtils.ToggleSkinnedCloth(_gameObjectSource.transform, true);
                    });

                if (_listenWalkLayerChange)
                { 
                    sourceElement.variables.GetVariable("WalkNavmeshLayer").OnValueChange += hWalkLayerChanged;
                    _listenWalkLayerChange = false; 
                }
                AdventureAnalytics.Self.SceneMoveTarget(_targetCoords); 
                return;
			}
		}

        /// <summary>
        /// Called when the source element's WalkNavmeshLayer variable changes; it ignores the
        /// passed values and rebuilds the mask from the element's current variable, and only while
        /// an agent exists.
        /// </summary>
        public void hWalkLayerChanged(object oldValue, object newValue)
        {
            if (nma != null)
            {
                string sourceID = commandLogic.variables.GetString("SourceID", string.Empty);
                AdventureElementLogic sourceElement = Adventure.current.logic.GetElementByID(sourceID);
                nma.walkableMask = GetNavMeshLayer(sourceElement);
            }
        }

        /// <summary>
        /// Switches the character to idle with a 0.4 blend, taking clip and speed from the owner
        /// element's IdleAnimation and IdleAnimationSpeed variables (defaults "idle" and 1). A
        /// command with no parent is first attached to the current character's command manager.
        /// </summary>
        protected void PlayIdleAnimation()
        {
            if (_gameObjectSource == null)
                return;
            var skeletalAnmManager = _gameObjectSource.GetComponent<SkeletalAnimationManager>();
            if (skeletalAnmManager != null)
            {
                skeletalAnmManager.blendTimeIdle = 0.4f;
                if (commandLogic.parent == null)
                    commandLogic.parent = AdventureLogicUtils.Self.currentCharacterElement.commandManager;
                if (commandLogic != null && commandLogic.ownerElement!=null)
                {
                    string animationName = commandLogic.ownerElement.variables.GetString("WalkAnimation", "Walk");
                    float speedIdle = commandLogic.ownerElement.variables.GetFloat("IdleAnimationSpeed", 1f);
                    skeletalAnmManager.speedIdle = speedIdle;

                    string idleAnimationName = commandLogic.ownerElement.variables.GetString("IdleAnimation", "idle");
                    skeletalAnmManager.SetIdleAnimation(idleAnimationName);
                }
                skeletalAnmManager.PlayIdleAnimation();
            }
            else
                Debug.LogWarning("ANIM MANAGER NOT FOUND O_O");
        }
        //===================
        //TICK SCRIPT
        //===================
        public override void hLogicStart(AdventureCommandLogic cmdlogic)
        {
            // Setup runs here or on the first tick, whichever comes first; the _started check
            // keeps it from running twice.
            base.hLogicStart(cmdlogic);
            if (!_started)
                StartPathFind();
		}

		//===================
		//CHIUSURA SCRIPT
		//===================
		public override void hLogicEnd (AdventureCommandLogic cmdlogic)
		{
			base.hLogicEnd (cmdlogic);
			if(cmdlogic==null)
				return;
            // Prefers the live parent manager and falls back to a lookup by lastCommandManagerID;
            // with no manager or an empty child list the character is left as it is.
            AdventureCommandManagerLogic manager = cmdlogic.parentManager;
            if (manager == null && !string.IsNullOrEmpty(cmdlogic.lastCommandManagerID))
                manager = Adventure.current.logic.GetElementByID(cmdlogic.lastCommandManagerID) as AdventureCommandManagerLogic;
			if(manager==null)
				return;
			if(manager.childs.Count<1)
				return;
            // Short walks are those with MaxTime under 3, which includes an unset MaxTime (default
            // 0). Unless all commands are being aborted, the character goes idle within 0.5 of the
            // target, otherwise it only turns toward it; ending 2 units away, for example, skips
            // Reset and only calls LookAt.
            if (!manager.abortingAllCommands && cmdlogic.variables.GetFloat("MaxTime",0)<3)
            {
                float distanceFromTarget = AdventureViewUtils.Self.GetDistanceBetweenTheViewsOfLogicElementAndAPoint(manager.parent, _targetCoords);
                if (distanceFromTarget < .5f)
                    Reset();
                else
                    AdventureViewUtils.Self.LookAt(manager.parent, _targetCoords,1);
                if (commandLogic.variables.GetString("AccessibleVersion", "false") == "true")
                    Reset();
                return;
            }
			
			// Otherwise idle is played only when the first entry in manager.childs is an empty
			// command.
			if(manager.childs[0] is AdventureCommand_EmptyLogic)
				Reset();

            //un caso particolare per la versione accessibile. 
            if (commandLogic.variables.GetString("AccessibleVersion", "false") == "true")
                Reset();
        }

        public override void hLogicUpdate(AdventureCommandLogic cmdlogic)
        {
            base.hLogicUpdate(cmdlogic);
            if (!_started)
                StartPathFind();

            // Re-read every tick so a changed StoppingDistance takes effect mid-walk.
            _stoppingDistance = cmdlogic.variables.GetFloat("StoppingDistance", 0.2f);
            _moveTime+= Time.deltaTime;

            if (nma != null)
            {
                //nel caso qualcuno si senta onesto con sè stesso il calcolo della posizione che dovrebbe avere il PG dovrebbe
                //essere fatto con cmdlogic.elementLogic.variables.GetFloat("StoppingDistance", 0.2f);
                Vector3 dir = (nma.steeringTarget - nma.gameObject.transform.position).normalized;
                // Flattened so the character only yaws; the zero check keeps LookRotation from
                // getting a zero vector when the steering target is straight above or below the
                // character.
                dir.y = 0;
                if (dir.magnitude != 0)
                {
                    Drawing.DrawRay(nma.steeringTarget, Vector3.up * 100, Color.yellow, 10f);
                    Drawing.DrawRay(nma.transform.localPosition, dir, Color.yellow, 10f);
                    // Slerp factor 4*deltaTime turns about a fifteenth of the remaining angle per
                    // frame at 60 frames per second.
                    nma.gameObject.transform.rotation = Quaternion.Slerp(nma.gameObject.transform.rotation, Quaternion.LookRotation(dir), 4 * Time.deltaTime);
                }
                // A path still partial after one second of moving is treated as unreachable and
                // the walk stops.
                if (_moveTime > 1)
                    if (nma.pathStatus == NavMeshPathStatus.PathPartial)
                        Stop();
            }
			if(_gameObjectSource!=null)
			{
				// For point targets the coordinates are re-read each tick, so a destination set by
				// hLogicChanged also moves the arrival check.
				if(_gameObjectTarget==null)
					_targetCoords = new Vector3(commandLogic.variables.GetFloat("TargetPositionX", 0f), commandLogic.variables.GetFloat("TargetPositionY", 0f), commandLogic.variables.GetFloat("TargetPositionZ", 0f));
				
				Vector3 dir = _gameObjectSource.transform.position - _targetCoords;
                dir.y = 0;
				float magnitude = (dir).magnitude;
				// Arrival is measured horizontally with 0.02 slack: with the default 0.2 the walk
				// stops within 0.22 units of the target, whatever the height difference.
				if(magnitude <= (_stoppingDistance+0.02f))
					Stop();

                // Exact position equality accumulates still time; after more than 2 seconds
                // without motion, while the object is active, an error is logged and the walk
                // stops.
                if (_gameObjectSource.transform.position == _lastPosition)
                    _moonWalkCount += Time.deltaTime;
                else
                    _moonWalkCount = 0;
                if (_moonWalkCount > 2 && _gameObjectSource.active)
                {
                    Debug.LogError(_gameObjectSource + " MoonWalk");
                    Stop();
                    _moonWalkCount = 0;
                    
                }
                _lastPosition = _gameObjectSource.gameObject.transform.position;
			}

        }

        /// <summary>
        /// Position from the previous tick, compared by exact equality for the stall check.
        /// </summary>
        protected Vector3 _lastPosition;
        protected float _moonWalkCount;
		//===================
		//ABORT SCRIPT
		//===================
		public override void hLogicAbort(AdventureCommandLogic cmdlogic)
		{
			base.hLogicAbort(cmdlogic);
            // Aborting plays idle, halts the agent and drops the layer subscription, but does not
            // call commandLogic.Stop the way Stop does.
            Reset();
		}

        public float animSpeed;
        public string animName;

        //===================
        //CHANGE SCRIPT
        //===================
        public override void hLogicChanged(AdventureCommandLogic cmdlogic)
        {
            base.hLogicChanged(cmdlogic);
            string sourceID = commandLogic.variables.GetString("SourceID", string.Empty);
            AdventureElementLogic sourceElement = Adventure.current.logic.GetElementByID(sourceID);

            if (_gameObjectSource == null)
                return;

            // Re-acquires or adds the agent like StartPathFind but searches up to 10 units for a
            // navmesh point; this only runs after a walk has started, since _gameObjectSource is
            // set there.
            nma = _gameObjectSource.GetComponent<NavMeshAgent>();
            if (nma == null)
            {
                NavMeshHit hit;
                if (NavMesh.SamplePosition(_gameObjectSource.transform.position, out hit, 10, -1))
                {
                    _gameObjectSource.transform.position = hit.position;
                    nma = _gameObjectSource.AddComponent<NavMeshAgent>();
                }
                else
                {
                    _started = false;
                    return;
                }
            }
            nma.enabled = true;
            // The new destination always comes from TargetPositionX/Y/Z, even when the walk began
            // toward an element.
            nma.destination = new Vector3(commandLogic.variables.GetFloat("TargetPositionX", 0f), commandLogic.variables.GetFloat("TargetPositionY", 0f), commandLogic.variables.GetFloat("TargetPositionZ", 0f));

            // The boost happens once per instance and only when the new destination is at least 1
            // unit away; with WalkSpeed 1 and WalkAnimationSpeed 1, for example, they become 1.3
            // and 1.15, with acceleration 2.7.
            if(nDoubleClick >0)
                return;
            if ((nma.destination - _gameObjectSource.transform.position).magnitude < 1f)
                return;
            nDoubleClick ++;
            nma.acceleration = DEFAULT_ACCELERATION + 2;
            nma.speed += 0.3f;
            SkeletalAnimationManager skeletalAnmManager = _gameObjectSource.GetComponent<SkeletalAnimationManager>();
            if (skeletalAnmManager != null)
            {
                animSpeed += 0.15f;
                skeletalAnmManager.PlayAnimation(animName, 1f, animSpeed);
            }
        }
        /// <summary>
        /// Counts boosted redirects; nothing here resets it, so later changes only move the
        /// destination.
        /// </summary>
        private int nDoubleClick = 0;
        //===================
        //PAUSE SCRIPT
        //===================
        public override void hLogicPause(AdventureCommandLogic cmdlogic)
        {
            // Disabling the agent halts it in place; base hLogicPause is not called here.
            if (nma != null)
                nma.enabled = false;
            PlayIdleAnimation();
        }
       
		//===================
		//RESUME SCRIPT
		//===================
		public override void hLogicResume(AdventureCommandLogic cmdlogic)
		{
			// Clearing _started makes the next hLogicStart or hLogicUpdate run StartPathFind
			// again, which restores destination, agent settings and walk animation from the
			// command variables.
			if(nma!=null)
				nma.enabled = true;
			_started = false;
        }

        /// <summary>
        /// Builds a navmesh area bitmask from the element's WalkNavmeshLayer variable: "Default" or
        /// "0" gives 1 (bit 0); otherwise each '|'-separated name adds 2 to the power of its layer
        /// index, so names at indices 3 and 4 give 8 + 16 = 24.
        /// </summary>
        public static int GetNavMeshLayer(AdventureElementLogic sourceElement)
        {
            int layerInt = 0;
            string navmeshLayer = sourceElement.variables.GetString("WalkNavmeshLayer", "Default");
            if (navmeshLayer == "0") //Eh si... 
                navmeshLayer = "Default";
            if (navmeshLayer == "Default")
                return (int)Mathf.Pow(2, 0);

            string[] layerList = navmeshLayer.Split('|');
            foreach (string layer in layerList)
                layerInt += (int)Mathf.Pow(2, NavMesh.GetNavMeshLayerFromName(layer));
            return layerInt;
        }
    }
}
