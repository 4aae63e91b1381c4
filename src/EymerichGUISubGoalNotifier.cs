/*
 * Makes the current player character speak a randomly chosen active sub-goal as a hint after a
 * stretch of idle navigation, and a sub-goal that turns on as soon as navigation resumes; it reads
 * out the open sub-goals and the completion percentage on an accessibility key. The constructor
 * finds the sub-goal container, subscribes to its children's state changes and creates a
 * GameObject whose UpdaterScript calls Update every frame. Destroy undoes all three. Update keeps
 * the sub-goal list, a hint timer and a one-shot force flag across frames.
 */
using UnityEngine;
using System.Collections.Generic;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
public class EymerichGUISubGoalNotifier : IGUI {
	
	/// <summary>
	/// Count of sub-goals in state ON, refreshed on each frame that gets past the activity checks;
	/// being static, it holds whatever the last notifier to run wrote.
	/// </summary>
	public static int N_NOTIFY;
	
	public static string SUBGOAL_CONTAINER_ELEMENT_ID   = "SUBGOAL_CONTAINER";
	
	private static string GAME_OBJECT_NAME				= "SubGoalNotifier";
	
	protected Vector2 _position;
	public Vector2 position { 
		get { return _position; } 
		set { _position= value; }
	}
	
	protected AdventureElementLogic 			subGoalContainer;
	
	protected List<AdventureElementLogic> 		subGoalsON									= new List<AdventureElementLogic>(); 
	
	protected GameObject 						go;
	
	/// <summary>
	/// One-shot request that lets a hint through the activity checks and speaks _forceElementToShow
	/// instead of a random pick; Update clears it on every frame that reaches the timer step.
	/// </summary>
	protected bool 							_forceShow									= false;
	
	protected AdventureElementLogic 			_forceElementToShow;
	
	/// <summary>
	/// Seconds counter: 100 means waiting, it climbs to 140, wraps to 0, and a hint plays once it
	/// passes 4, so a reset leads to about 40 + 4 = 44 seconds of idle navigation before speaking.
	/// </summary>
	protected float							_notifyTimer								= 0;
	
	public EymerichGUISubGoalNotifier () {
		this.subGoalContainer = Adventure.current.logic.GetElementByID( SUBGOAL_CONTAINER_ELEMENT_ID );
		this.StartListenSubGoalChanges( );
		
		this.go = new GameObject( )
		as GameObject;
		this.go.name = EymerichGUISubGoalNotifier.GAME_OBJECT_NAME;
		this.go.AddComponent<UpdaterScript>().OnUpdate += this.Update;
	}
	
	public virtual string GetLabel ( ) {
		return "SUBGOAL NOTIFIER";
	}
	
	public virtual string GetAudioID ( ) {
		return string.Empty;
	}
	
	public void Update( ) {
		if ( Adventure.current.view == null )
			return;
		if ( this.subGoalContainer == null )
			return;
		
		this.UpdateAccessibility ( );
		AdventureView_Default_State state = ( ( AdventureView )Adventure.current.view ).StateManager.Current as AdventureView_Default_State;
		// Any activity sets the timer back to 100 and restarts the full wait, unless a forced hint
		// is pending.
		if ( ! ( state is AdventureView_Default_State_Navigation ) || AutomationCommandsManager.instance.isBusy || Input.GetKeyDown( KeyCode.Tab ) || Input.GetMouseButtonUp ( 0 ) || AdventureLogicUtils.Self.currentCharacterElement .commandManager .childs .Count > 0) {
			if ( ! this._forceShow ) {
				this._notifyTimer = 100;
				return;
			}
		}
		
		if ( this._forceShow ) {
			// Returning here skips the reset at the end, so a forced hint stays pending through
			// talk, dialogue and fade-out.
			if ( state is AdventureView_Default_State_Talk || state is AdventureView_Default_State_Dialogue || state is AdventureView_Default_State_FadeOut )
				return;
		}
		
		this.subGoalsON = new List<AdventureElementLogic>();
		
		foreach ( AdventureElementLogic element in this.subGoalContainer.childs ) {
			if ( element.CurrentStateID == "ON" )
				this.subGoalsON .Add ( element );
			
		}
		
		N_NOTIFY = this.subGoalsON .Count;
		if ( this.subGoalsON .Count <= 0 )
			return;
		
		// Range with int bounds excludes the upper bound, so three active sub-goals give index 0,
		// 1 or 2.
		AdventureElementLogic randomSubGoal 	= this.subGoalsON [ UnityEngine.Random.Range( 0 , this.subGoalsON .Count ) ];
		if ( this._forceShow )
			randomSubGoal = this._forceElementToShow;
		
		// Jumping to 100 right after speaking keeps the hint from repeating until the next wrap.
		if ( this._notifyTimer > 4 && this._notifyTimer < 50 ) {
			AdventureCharacterView character	= Adventure.current.view .GetElementByID ( AdventureLogicUtils.Self .currentCharacterElement.Def.ID ) as AdventureCharacterView;
			if ( character != null ) {
				// The shared talk lock is saved, set to 2 for a forced hint, and restored right
				// after Talk.
				float timeLock					= AdventureView_Default_State_Talk.timeLock;
				if ( this._forceShow )
					AdventureView_Default_State_Talk.timeLock 		= 2f;
				character .Talk ( randomSubGoal .Def.ID, ResourcesManager.Self.GetAudioFromTextID( LanguageModes.GetTextLangID(), randomSubGoal .Def .ID ) );
				AdventureView_Default_State_Talk.timeLock		= timeLock;
			}
			
			this._notifyTimer = 100;
		}
		
		this._notifyTimer 			+= UnityEngine.Time .deltaTime;
		if ( this._notifyTimer > 140 )
			this._notifyTimer 		= 0;
		this._forceShow 			= false;
	}
	
	public void Destroy ( ) {
		this.StopListenSubGoalChanges ( );
		
		this.subGoalsON 			= new List<AdventureElementLogic>();
		this.subGoalsON 			= null;
		if ( this.go != null )
			this.go.GetComponent<UpdaterScript>().OnUpdate -= this.Update;
		UnityEngine.Object.Destroy( this.go );
	}
	
	public void StartListenSubGoalChanges () {
		if ( Adventure.current == null )
			return;
		if ( Adventure.current.logic == null )
			return;
		
		AdventureElementLogic container 		= Adventure.current.logic.GetElementByID( SUBGOAL_CONTAINER_ELEMENT_ID );
		if ( container == null )
			return;
		
		foreach ( AdventureElementLogic element in container.childs ) {
			element.OnStateChange 					+= this.hSubGloalStateChange; 
		}
	}
	
	public void StopListenSubGoalChanges () {
		if ( Adventure.current == null )
			return;
		if ( Adventure.current.logic == null )
			return;
		
		AdventureElementLogic container 		= Adventure.current.logic.GetElementByID( SUBGOAL_CONTAINER_ELEMENT_ID );
		if ( container == null )
			return;
		
		foreach ( AdventureElementLogic element in container.childs ) {
			element.OnStateChange 					-= this.hSubGloalStateChange; 
		}
	}
	
	
	/// <summary>
	/// When OnKeyUp_4 reports true, joins active sub-goal IDs with trailing percent signs, so A and
	/// B give "A%B%", then reads that string, a pause, the completion label, the step percentage
	/// and the percent word; with none active one descriptive clip plays instead.
	/// </summary>
	public void UpdateAccessibility () {
		if ( AdventureAccessibility.OnKeyUp_4 () ) {
			string subGoalListForSentenceReader		= string.Empty;
			foreach ( AdventureElementLogic element in this.subGoalContainer.childs ) {
				if ( element.CurrentStateID == "ON" )
					subGoalListForSentenceReader			= subGoalListForSentenceReader + element.Def .ID + "%";
			}
			
			
			if ( subGoalListForSentenceReader == string.Empty )
				AdventureAccessibility.PlayAudioByDescriptiveID ( "rgn1", "eymerich" );
			else {
				SentenceReader.Self.PlaySentenceFromRulesString( subGoalListForSentenceReader );
				SentenceReader.Self.PlayEmpty ( 10 );
				SentenceReader.Self.PlayPartFromTextID( LanguageModes.GetTextLangID(), "_complet" );
				SentenceReader.Self.PlayNumber( LanguageModes.GetTextLangID(), AdventureLogicUtils.Self.GetStepsPercentage(), false );
				SentenceReader.Self.PlayPartFromTextID( LanguageModes.GetTextLangID(), "_percent" );
			}
		}
	}
	
	public void hSubGloalStateChange ( AdventureElementLogic elementLogic , object args ) {
		if ( elementLogic .CurrentStateID == "ON" ) {
			// A sub-goal just turned on is spoken as a forced hint: the timer is put inside the
			// speaking window (past 4, below 50) so the next navigation frame plays it.
			this._forceShow = true;
			this._forceElementToShow = elementLogic;
			this._notifyTimer = 5;
		}
	}
}
