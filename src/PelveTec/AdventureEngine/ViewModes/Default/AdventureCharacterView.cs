/*
 * Builds and maintains a character in the scene from its logic element. Initialize loads the
 * prefab at the stored position using the scene's material suffix, tags it with an
 * AdventureElementViewBehaviour, applies the idle animation and subscribes to IdleAnimation, then
 * creates child views. For characters that can walk, it hides the renderers until an easing
 * completes, then sets up look-at targets, adds a NavMeshAgent and shows the renderers again.
 * Destroy removes the game object and the variable subscriptions added here. Talk, PlayAnimation
 * and SetIdleAnimation let scripted actions drive the character.
 */
using System;
using UnityEngine;

using PelveTec.AdventureEngine;

using PelveTec.Variables;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
    public class AdventureCharacterView : AdventureElementView, IAdventureElementView, IAdventureCharacterView
    {
		public AdventureCharacterView () : base () {}
		
        public override void Initialize ()
		{
            base.Initialize();

			prefabName = logic.variables.GetString("PrefabName", string.Empty);
			
			// Find Scene Logic
			AdventureSceneLogic currentSceneLogic = AdventureLogicUtils.Self.FindFirstParentOfType<AdventureSceneLogic>(logic);
			// The suffix comes from the enclosing scene element and is passed to the prefab
			// loader, so each scene can pick its own materials.
			string suffix = currentSceneLogic.variables.GetString("SceneMaterialsSuffix", string.Empty);
			
			if(!string.IsNullOrEmpty(prefabName))
			{
				
				Vector3 positionVector = new Vector3(
				logic.variables.GetFloat("PositionX", 0), 
				logic.variables.GetFloat("PositionY", 0), 
				logic.variables.GetFloat("PositionZ", 0));	
				// Position variables that are missing default to 0 on each axis.
				this.gameObject = ResourcesManager.Self.GetCharacterGameObjectFromPrefab(prefabName, positionVector, suffix);
				
				gameObject.AddComponent<AdventureElementViewBehaviour>();
				gameObject.GetComponent<AdventureElementViewBehaviour>().logicElementID = logic.Def.ID;
				// The current character is not selectable; every other character is.
				gameObject.GetComponent<AdventureElementViewBehaviour>().selectable = (logic != AdventureLogicUtils.Self.currentCharacterElement);
				
				if(this.gameObject != null) 
				{
					// Removes "(Clone)" from the name because AddToTargetList registers look-at
					// targets by object name.
					this.gameObject.name = this.gameObject.name.Replace("(Clone)", string.Empty);
				}
			}
			
			// The variable object is kept so Destroy can unsubscribe hIdleAnimChanged.
			this._idleAnim = logic.variables.GetVariable("IdleAnimation");
			string currentIdleAnim = logic.variables.GetString("IdleAnimation", "idle");
			float currentIdleAnimSpeed = logic.variables.GetFloat("IdleAnimationSpeed", 1);
			SkeletalAnimationManager skeletalAnimationManager = this.gameObject != null ? this.gameObject.GetComponent<SkeletalAnimationManager>() : null;
			if(skeletalAnimationManager != null) {
				
				// When StartWithPauseAnim is true, no idle animation is applied and the character
				// does not follow later IdleAnimation changes.
				if(!skeletalAnimationManager.StartWithPauseAnim()) {

					// Blend time is zeroed so the idle animation is applied without blending, then
					// restored; hIdleAnimChanged does the same.
					float tempBlendTime = skeletalAnimationManager.blendTimeIdle;
					skeletalAnimationManager.blendTimeIdle = 0;
					
					skeletalAnimationManager.speedIdle = currentIdleAnimSpeed;
					skeletalAnimationManager.SetIdleAnimation(currentIdleAnim);
					
					skeletalAnimationManager.blendTimeIdle = tempBlendTime;
					
					this._idleAnim.OnValueChange += new VariableLogic.VariableEvent(this.hIdleAnimChanged);
				}
			}
			
			PlatformManager.Self.AddBlobShadow(this.gameObject);
			
            SetUpInteractionsPoints();
            CreateChildsView();
			
			// Defaults to "yes", so a character can walk unless CanWalk is set to a different
			// value.
			bool canWalk = logic.variables.GetString("CanWalk", "yes") == "yes";
		
			if(canWalk && this.gameObject != null)
			{
			    GameObjectUtils.ToggleRendererGameObjectRecursive(this.gameObject.transform, false);
				GameObjectUtils.ToggleSkinnedCloth(this.gameObject.transform, false);
			}

			// The work inside runs on the easing's completion rather than inline, so it checks
			// gameObject again in case the character was destroyed in between.
			Easing.easeFloat(0,0,0,EasingType.Linear).setOnEasingComplete(delegate ()
			{
				if(this.gameObject == null)
				{
					return;					
				}
				
				this.SetUpLookAt();
				
				if(canWalk) {
					
					NavMeshAgent navAgent = this.gameObject.GetComponent<NavMeshAgent>();
					
					if(navAgent == null)
					{
						navAgent = this.gameObject.AddComponent<NavMeshAgent>();
						// The radius is only set on an agent created here; an agent already on the
						// prefab keeps its own radius.
						navAgent.radius = 0.11f;
					}				
					
					GameObjectUtils.ToggleRendererGameObjectRecursive(this.gameObject.transform, true);
					GameObjectUtils.ToggleSkinnedCloth(this.gameObject.transform, true);
				}
			});
			
			this.SetUpSceneFx();
		}
		
		public override void Destroy ()
		{
			if (this.gameObject != null) { 
				UnityEngine.Object.Destroy (this.gameObject);
			}
			
			if(this._lookAtVar != null) {
				this._lookAtVar.OnValueChange -= new VariableLogic.VariableEvent(this.hLookAtVarChange);
			}
			
			if(this._idleAnim != null) 
			{
				this._idleAnim.OnValueChange -= new VariableLogic.VariableEvent(this.hIdleAnimChanged);
			}
			
			base.Destroy ();
		}
		
		/// <summary>
		/// Same as the base version, except that child character logic gets no view here. A view
		/// already registered under a child's ID is destroyed and rebuilt.
		/// </summary>
		public override void CreateChildsView ()
		{
            AdventureView_Default defView = (AdventureView_Default)Adventure.current.view;
			
			foreach(AdventureElementLogic logicEl in this.logic.childs)
            {
				if(logicEl is AdventureCharacterLogic) {
					continue;
				}
				
				if(Adventure.current.view.GetElementByID(logicEl.Def.ID) != null) {
					Adventure.current.view.GetElementByID(logicEl.Def.ID).Destroy();
				}
				
				AdventureElementView el = defView.CreateElementViewFromLogic(logicEl);
                if (el != null)
                {
                    this.AddChild(el);
                }
            }
		}
		
		/// <summary>
		/// The current character collects other items and characters as look-at targets; other
		/// characters collect only other characters. Both skip themselves, their logic parent,
		/// their own children, and any ID containing "door" in any case.
		/// </summary>
		protected void SetUpLookAt()
		{
			if(this.gameObject == null)
				
				return;
			SkeletalAnimationManager skeletalAnimationManager = this.gameObject.GetComponent<SkeletalAnimationManager>();
			
			//Main char look at all item inside the scene
			if(this.logic == AdventureLogicUtils.Self.currentCharacterElement)
			{
                foreach (IAdventureElementView el in Adventure.current.view.elementsByID.Values)
                {	
					if (!(el is AdventureElementView)) {
						continue;
					}
					
					if(!(el is AdventureItemView) && !(el is AdventureCharacterView)) {
						continue;
					}
					
					if(el == this) {
						continue;
					}
					
					if(el.logic.Def.ID == logic.parent.Def.ID) {
						continue;
					}
					
					if(logic.HasChild(el.logic.Def.ID)) {
						continue;
					}
					
					// Temp fix! 
					// Should we make a robust Door system? Should we over-complicated all things?
					if(el.logic.Def.ID.ToLower().Contains("door")) {
						continue;
					}
					
					AddToTargetList(skeletalAnimationManager, el);
                }
			}
			
			//All other characters inside the scene look at main character
			else {
				
				// "no" returns before any target is added or any subscription is made.
				if(logic.variables.GetString("LookAtMode", "yes") == "no")
				{
					return;
				}
					
                foreach (IAdventureElementView el in Adventure.current.view.elementsByID.Values)
                {	
					if (!(el is AdventureElementView)) {					
						continue;
					}
					
					if(!(el is AdventureCharacterView)) {
						continue;
					}
					
					if(el == this) {
						continue;
					}
					
					if(el.logic.Def.ID == logic.parent.Def.ID) {
						continue;
					}
					
					if(logic.HasChild(el.logic.Def.ID)) {
						continue;
					}
					
					// Temp fix! Should we make a robust Door system? Should we over-complicated all things?
					if(el.logic.Def.ID.ToLower().Contains("door")) {
						continue;
					}
															

					AddToTargetList(skeletalAnimationManager, el);
					
					// Reached only when at least one other character was added, so a character
					// with no targets does not subscribe.
					this._lookAtVar = logic.variables.GetVariable("LookAtMode");
					this._lookAtVar.OnValueChange -= new VariableLogic.VariableEvent(this.hLookAtVarChange);
					this._lookAtVar.OnValueChange += new VariableLogic.VariableEvent(this.hLookAtVarChange);
                }
			}
		}
		
		private PelveTec.Variables.VariableLogic _lookAtVar;
		private PelveTec.Variables.VariableLogic _idleAnim;

		
		/// <summary>
		/// Reacts only to "no", turning look-at off; a later change back to another value does not
		/// turn it on again here.
		/// </summary>
		protected void hLookAtVarChange(object oldValue, object newValue)
		{
			if(object.Equals(newValue, "no")) {
				
				if(this.gameObject == null)				
					return;
				SkeletalAnimationManager animationManager = this.gameObject.GetComponent<SkeletalAnimationManager>();
				
				if(animationManager == null)					
					return;
				
				animationManager.SetLookAt(false);
			}
		}
		
		/// <summary>
		/// If LookAtTargetName names a descendant of the element, that child's name is registered
		/// together with the element's object name. If the name is empty or not found, the
		/// element's own object name is registered with an empty second argument.
		/// </summary>
		protected void AddToTargetList(SkeletalAnimationManager skeletalAnimationManager, IAdventureElementView elementView)
		{
			AdventureElementView el = elementView as AdventureElementView;
			
			string lookAtTargetName = el.logic.variables.GetString ("LookAtTargetName", string.Empty);
			
			if(el.gameObject == null)
			{
				return;
			}
			
			Transform findTr = GameObjectUtils.GetChildsByNameRecursive(lookAtTargetName, el.gameObject.transform);	
			
			GameObject findObj = null;
			
			if(findTr != null)
			{
				findObj = findTr.gameObject;
			}
			
			if (lookAtTargetName == string.Empty || findObj == null)
			{
				findObj = el.gameObject;	
				if(findObj != null)
				{
					skeletalAnimationManager.AddAutoLookItems(findObj.name, string.Empty);
				}
			}
            else if(findObj != null)
			{
				skeletalAnimationManager.AddAutoLookItems(findObj.name, el.gameObject.name);
			}
		}
		
		/// <summary>
		/// Wind is added only when the scene sets SceneWindEnabled to "yes". Unset bounds default
		/// to 0 and speed defaults to 1.
		/// </summary>
		protected void SetUpSceneFx()
		{
			// Find Scene Logic
			AdventureSceneLogic currentSceneLogic = AdventureLogicUtils.Self.FindFirstParentOfType<AdventureSceneLogic>(logic);
			
			if(currentSceneLogic == null)
			{
				return;
			}
			
			string sceneWindEnabled = currentSceneLogic.variables.GetString("SceneWindEnabled", "no");
			
			if(sceneWindEnabled == "yes")
			{
				SkinnedClothModifier skinnedClothModifier = gameObject.AddComponent<SkinnedClothModifier>();
			
				if(skinnedClothModifier != null)
				{
					skinnedClothModifier.minX = currentSceneLogic.variables.GetFloat("SceneWindXMin", 0);	
					skinnedClothModifier.maxX = currentSceneLogic.variables.GetFloat("SceneWindXMax", 0);
					skinnedClothModifier.speed = currentSceneLogic.variables.GetFloat("SceneWindXSpeed", 1);
				}
			}
		}

		/// <summary>
		/// Ignored while the dialogue state is active. Concatenating with string.Empty turns a null
		/// value into an empty name.
		/// </summary>
		public void hIdleAnimChanged(object oldValue, object newValue)
		{

			// TEST TO AVOID BLEND TO IDLE ON TALK TO FIRST FRAME
			if(((AdventureView_Default)Adventure.current.view).StateManager.Current is AdventureView_Default_State_Dialogue)
			{				
				return;	
			}
			// TEST TO AVOID BLEND TO IDLE ON TALK TO FIRST FRAME
			
			SkeletalAnimationManager skeletalAnimationManager = this.gameObject.GetComponent<SkeletalAnimationManager>();
			
			if(skeletalAnimationManager != null) 
			{
				float tempBlendTime = skeletalAnimationManager.blendTimeIdle;
				skeletalAnimationManager.blendTimeIdle = 0;
				
				skeletalAnimationManager.SetIdleAnimation(string.Empty + newValue);
				
				skeletalAnimationManager.blendTimeIdle = tempBlendTime;	
			}
		}
		
		/// <summary>
		/// The static fields are set before the state change; any exception is logged as a warning
		/// rather than rethrown.
		/// </summary>
		public void Talk (string textID, string audioFile)
		{
			try {
				AdventureView_Default_State_Talk.textID = textID;
				AdventureView_Default_State_Talk.audioFile = audioFile;
				AdventureView_Default_State_Talk.sourceGameObject = this.gameObject;
				
				((AdventureView_Default)Adventure.current.view).ChangeState<AdventureView_Default_State_Talk>();
				
			} catch(Exception e) {
				Debug.LogWarning(e);
			}
		}
		
		/// <summary>
		/// The delay is a string parsed with float.Parse, which throws on text that is not a number
		/// in the invariant culture. After the delay, the animation plays with zero blend.
		/// </summary>
		public void PlayAnimation (string animName, string delay)
		{
			Easing.easeFloat(0,1,float.Parse(delay, System.Globalization.CultureInfo.InvariantCulture),EasingType.Linear).setOnEasingComplete(delegate ()
			{
				if(this.gameObject != null)
				{
					SkeletalAnimationManager animationManager = this.gameObject.GetComponent<SkeletalAnimationManager>();
					if(animationManager != null)
					{
						animationManager.PlayAnimation(animName, 0, 1);
					}
				}
			});
		}

		/// <summary>
		/// Writes IdleAnim directly, without the zero-blend step used in hIdleAnimChanged.
		/// </summary>
		public void SetIdleAnimation (string animName)
		{
			if(this.gameObject != null)
			{
				SkeletalAnimationManager animationManager = this.gameObject.GetComponent<SkeletalAnimationManager>();
				if(animationManager != null)
				{
					animationManager.IdleAnim = animName;
				}
			}
		}	
    }
}
