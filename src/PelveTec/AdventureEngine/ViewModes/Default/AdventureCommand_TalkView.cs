/*
 * Runs the view side of a talk command. On start it puts the current character into its idle
 * animation, then either fades out or goes straight into the dialogue state. The dialogue id comes
 * from the target element's DialogueID variable, or from the command's Args variable when that
 * exists. NeedFade resolves the same id to decide whether a fade is needed, and hFadeEnd opens the
 * dialogue state and subscribes to its end and sentence-change events. While the command runs, the
 * speaker is turned toward the target with its NavMeshAgent and element behaviour disabled. Each
 * sentence change writes events to the target's current state.
 */
using UnityEngine;

using PelveTec.Variables;
using PelveTec.AdventureEngine.ViewModes.Default.View;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
    public class AdventureCommand_TalkView : AdventureCommandView
    {
        /// <summary>
        /// Filled lazily in hLogicUpdate from the SourceID and TargetID variables; a failed lookup
        /// leaves the field null, so the lookup is retried on the next update.
        /// </summary>
        protected GameObject _sourceGameObject;
        protected GameObject _targetGameObject;
		/// <summary>
		/// Set by hFadeEnd; its OnEnd and OnSentenceChange events call back into hEndDialogue and
		/// hSentenceChange.
		/// </summary>
		protected AdventureView_Default_State_Dialogue currentDialogueState;
		protected bool fp;
        
        public AdventureCommand_TalkView() : base()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void hLogicStart(AdventureCommandLogic cmdlogic)
        {
			base.hLogicStart(cmdlogic);
		}

        protected override void OnStart()
        {
			// The body sets fp to true at its end, so later calls while fp stays true return here
			// without replaying the idle animation or the fade.
			if(fp) return;
			
			// Only the current character gets the idle animation; if it has no game object or no
			// SkeletalAnimationManager, this step is skipped.
			GameObject ch = AdventureViewUtils.Self.GetGameObjectOfLogicElementByID(AdventureLogicUtils.Self.currentCharacterElement.Def.ID);
			if (ch != null)
			{	
				SkeletalAnimationManager animManager = ch.GetComponent<SkeletalAnimationManager>();	
				if(animManager != null)
				{
					animManager.PlayIdleAnimation();
				}					
			}
			
			// StartFade can call hFadeEnd synchronously, so the dialogue state may already be
			// entered before base.OnStart runs.
			StartFade();
			base.OnStart();
			
			fp = true;
        }
		
		/// <summary>
		/// With no fade needed, hFadeEnd runs immediately; otherwise the view switches to the
		/// FadeOut state and hFadeEnd is deferred to that state's OnEnd.
		/// </summary>
		protected void StartFade() {

			if(!NeedFade()) {	
				hFadeEnd();
				return;
			}
					
			AdventureView_Default_State_FadeOut fadeState = ((AdventureView_Default)Adventure.current.view).ChangeState<AdventureView_Default_State_FadeOut>() as AdventureView_Default_State_FadeOut;
			fadeState.OnEnd += new AdventureView_Default_State_FadeOut.FadeEvent(hFadeEnd);
		}
		
		/// <summary>
		/// Returns true when there is no DialogueView, when no dialogue id resolves, or when any
		/// dialogue character has a prefab_spawn. It returns false only when the dialogue sets
		/// ShowFade to false. Example: Args names a dialogue with no spawn entries and ShowFade
		/// false, so this returns false and the dialogue opens without a fade.
		/// </summary>
		private bool NeedFade() {
			
			DialogueView dialogueView = GameObject.FindObjectOfType(typeof(DialogueView)) as DialogueView;
			
			if(dialogueView == null)
				return true;	
			
			AdventureElementLogic targetEl = Adventure.current.logic.GetElementByID(logic.variables.GetString("TargetID", string.Empty));
			
			string dialogID = string.Empty;
			
			if(targetEl != null) {
				dialogID = targetEl.variables.GetString("DialogueID", string.Empty);
			}
					
			// Args takes precedence over the target's DialogueID, the same precedence that
			// hFadeEnd uses; the two must stay in step or the fade decision would be made on a
			// different dialogue.
			if(logic.variables.HasVariable("Args")) {
				dialogID = logic.variables.GetString("Args", string.Empty);
			}

			if(!string.IsNullOrEmpty(dialogID)) {
				
				// Init current dialogue to know if the fade is needed
				dialogueView.dialogueXml = dialogID;
				dialogueView.language = LanguageModes.currentDubbing.GetLangID();
				// dialogueXml and language are assigned before InitWithoutLoad so that
				// dialogueView.dialogue, read below, reflects this dialogue in the current dubbing
				// language.
				dialogueView.InitWithoutLoad();
				
				foreach(Dialogue.DialogueItem dItem in dialogueView.dialogue.characters) {
					
					// Always spawn if the dialogue need an npc not already spawned
					if(!string.IsNullOrEmpty(dItem.prefab_spawn))
						return true; 
				}
					
				#region NUOVO CONTROLLO	
				// Runs only after the spawn check, so ShowFade false never skips the fade for a
				// dialogue that spawns a character.
				if(dialogueView.dialogue.ShowFade == false)
				{
					Debug.Log("NON MOSTRARE IL FADE NUOVA AGGIUNTA: SHOW FADE BOOL: DA TESTARE PER OGNI DIALOGO!!!");

					return false;
				}
				#endregion
			}		
			return true;
		}
		
		/// <summary>
		/// Sets the shared static dialogueID before changing state. If there is neither a target
		/// element nor Args, the static keeps whatever value it held before.
		/// </summary>
		public void hFadeEnd() {
			
			AdventureElementLogic targetEl = Adventure.current.logic.GetElementByID(logic.variables.GetString("TargetID", string.Empty));
			if(targetEl != null) {
				AdventureView_Default_State_Dialogue.dialogueID = targetEl.variables.GetString("DialogueID", string.Empty);
			}
					
			if(logic.variables.HasVariable("Args")) {
				AdventureView_Default_State_Dialogue.dialogueID = logic.variables.GetString("Args", string.Empty);
			}
			
			currentDialogueState = ((AdventureView_Default)Adventure.current.view).ChangeState<AdventureView_Default_State_Dialogue>() as AdventureView_Default_State_Dialogue;
			currentDialogueState.OnEnd += new AdventureView_Default_State_Dialogue.DialogueEvent(this.hEndDialogue);
			currentDialogueState.OnSentenceChange += new AdventureView_Default_State_Dialogue.DialogueEvent(this.hSentenceChange);
		}

        /// <summary>
        /// After the base handling, the view always returns to the Navigation state.
        /// </summary>
        public override void hLogicEnd(AdventureCommandLogic cmdlogic)
		{
			base.hLogicEnd(cmdlogic);
			((AdventureView_Default)Adventure.current.view).ChangeState<AdventureView_Default_State_Navigation>();
		}

        public override void hLogicUpdate(AdventureCommandLogic cmdlogic)
		{
			base.hLogicUpdate(cmdlogic);
			
			if(_sourceGameObject == null)
			{
				_sourceGameObject = AdventureViewUtils.Self.GetGameObjectOfLogicElementByID(logic.variables.GetString("SourceID", string.Empty));;
			}
			
			if(_targetGameObject == null)
			{
				_targetGameObject = AdventureViewUtils.Self.GetGameObjectOfLogicElementByID(logic.variables.GetString("TargetID", string.Empty));;
			}
			
			AdventureElementLogic targetEl = Adventure.current.logic.GetElementByID(logic.variables.GetString("TargetID", string.Empty));
			
			if(targetEl != null) {
				
				// We can't block this var
				if(targetEl.variables.GetString("TalkLookAtEnabled", "yes") == "yes") {
					AdventureViewUtils.Self.LookAt(_sourceGameObject, _targetGameObject, 4);	
				}	
			}
			
			if(_sourceGameObject == null) {
				return;
			}
			
			// These components are disabled on every update while the command runs; hEndDialogue
			// re-enables the AdventureElementViewBehaviour.
			NavMeshAgent navAgent = _sourceGameObject.GetComponent<NavMeshAgent>();
			
			if(navAgent != null) {
				navAgent.enabled = false;
			}
			
			AdventureElementViewBehaviour advEngineBh = _sourceGameObject.GetComponent<AdventureElementViewBehaviour>();
			
			if(advEngineBh != null) {
				advEngineBh.enabled = false;
			}
		}
		
		/// <summary>
		/// Does nothing once the adventure view is gone. Otherwise it ends the command, removes the
		/// command logic from the adventure, and restores the source's behaviour, looking the
		/// source up again if it was never cached.
		/// </summary>
		public void hEndDialogue(int sentenceID) 
		{
			if(Adventure.current.view == null) 
				return;
			
			hLogicEnd(this.logic as AdventureCommandLogic);
			Adventure.current.logic.RemoveElement(logic);

			
			if(_sourceGameObject == null) {
				_sourceGameObject = AdventureViewUtils.Self.GetGameObjectOfLogicElementByID(logic.variables.GetString("SourceID", string.Empty));
			}
			
			if(_sourceGameObject != null) {
				
				AdventureElementViewBehaviour advEngineBh = _sourceGameObject.GetComponent<AdventureElementViewBehaviour>();
				
				if(advEngineBh != null) {
					advEngineBh.enabled = true;
				}
			}
		}
		
		
		/// <summary>
		/// Example: with ActionID empty and sentence 3, the generic event is EVENT_ACTION_PREFIX +
		/// "TALK_" + EVENT_SENTENCE_ + "3", and the specific event appends "_" and the source ID.
		/// </summary>
		public void hSentenceChange(int sentenceID) 
		{		
			// what you do on my dialogue ?
			string ActionID = logic.variables.GetString("ActionID", string.Empty);
			
			// what dialogue id you are on ?
			string TargetID = logic.variables.GetString("TargetID", string.Empty);
			
			// who you want to speak ?
			string SourceID = logic.variables.GetString("SourceID", string.Empty);

			// You want to talk with my target ?
			if(string.IsNullOrEmpty(TargetID)) {
				TargetID = AdventureLogicUtils.Self.currentCharacterElement.Def.ID;
			}

			// You want to talk with my source?
			if(string.IsNullOrEmpty(SourceID)) {
				SourceID = AdventureLogicUtils.Self.currentCharacterElement.Def.ID;
			}

			// Generic dialogue
			if(string.IsNullOrEmpty(ActionID)) {
				ActionID = "TALK";
			}

			// I need to manage also specific event talk events too
			string genericEventString = AdventureViewNames.EVENT_ACTION_PREFIX + ActionID + "_" + AdventureViewNames.EVENT_SENTENCE_ + sentenceID;
			string specificEventString = genericEventString + "_" + SourceID;
			
			// An empty TargetID has fallen back to the current character, so in that case the
			// events go to the current character's state.
			AdventureElementLogic targetAdvLogicEl = Adventure.current.logic.GetElementByID(TargetID);
			if(targetAdvLogicEl == null || targetAdvLogicEl.StateManager.Current == null) {
				return;
			}
			
			// WriteEVent generic and specific
			_eventManager.WriteEvent(targetAdvLogicEl.StateManager.Current, genericEventString);
			_eventManager.WriteEvent(targetAdvLogicEl.StateManager.Current, specificEventString);
		}	
    }
}
