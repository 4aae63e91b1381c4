/*
 * Runs the end-of-game screen. Start localizes the labels, reads the points and steps percentages,
 * and starts easings that count both numbers up and reveal leaf objects one by one. When the leaf
 * easing completes it sets _nextFlag, and Update then waits for a click or key press to leave for
 * the main menu once.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class EndGameScript : MonoBehaviour {

	/// <summary>
	/// Stays at 100 when no adventure is running, so the full reveal plays.
	/// </summary>
	int totalPoints = 100;
	int totalSteps;

	TextMesh tm1, tm2;
	TextMesh tmP1, tmP2;
	int lastIndex = -1;
	
	bool _nextFlag ;
	bool _finalFlag;
	// Use this for initialization
	void Start (){
		
		// Localization, Texts
		GameObject.Find ("TextAdventureCompletedAt").GetComponent<TextMesh>().text = ResourcesManager.Self.GetText(
			LanguageModes.GetTextLangID(),
			"_endGame_Percentage"
		);
		GameObject.Find ("Score").GetComponent<TextMesh>().text = ResourcesManager.Self.GetText(
			LanguageModes.GetTextLangID(),
			"_endGame_Score"
		);
		
		// Texts
		if (Adventure.current != null){
			totalPoints = AdventureLogicUtils.Self.GetPointsPercentage();
			totalPoints = Mathf.Clamp(totalPoints,0,100);
			totalSteps = AdventureLogicUtils.Self.GetStepsPercentage();
			totalSteps = Mathf.Clamp(totalSteps,0,100);
		}
		
		// The objects named 100 and LeafParticles are kept only when points reach 100.
		if (totalPoints<100){
			Destroy (GameObject.Find ("100"));
			Destroy (GameObject.Find ("LeafParticles"));
		}

		tm1 = GameObject.Find ("Text01").GetComponent<TextMesh>();
		tm2 = GameObject.Find ("Text02").GetComponent<TextMesh>();
		
		tmP1 = GameObject.Find ("TextP01").GetComponent<TextMesh>();
		tmP2 = GameObject.Find ("TextP02").GetComponent<TextMesh>();

		Easing.easeFloat(0,totalPoints,2,EasingType.Linear).setOnEasingProgressFloat(delegate(Easing es,float val){
			Debug.Log (val);
			int val2 = (int)val;
			// lastIndex limits the scan to indices not yet handled: at val 12.7, val2 is 12, so
			// the leaves from foglia(lastIndex+1) to foglia11 are shown and lastIndex becomes 11.
			// Finding an already visible leaf returns from the whole callback and leaves lastIndex
			// unchanged.
			for (int i = (lastIndex+1);i<val2;i++){
				GameObject goFoglia = GameObject.Find("foglia"+i);
				if (goFoglia!=null){
					if (goFoglia.renderer.enabled){return;}
					goFoglia.renderer.enabled = true;
					Easing.easeFloat(0,1,1,EasingType.InCubic).setOnEasingProgressFloat(delegate(Easing es1,float val1){
						goFoglia.renderer.material.SetColor("_TintColor",new Color (1,1,1,val1));
					});
				}
			}
			lastIndex = val2-1;
		}).setOnEasingComplete(delegate(){
			_nextFlag = true;
		});
		
		Easing.easeFloat(0,totalPoints,2,EasingType.Linear).setOnEasingProgressFloat(delegate (Easing es, float val){
			SetTextPercentage((int)val);
		}).setOnEasingComplete(delegate (){
			// The int cast truncates progress values, so the completion writes the exact final
			// figure.
			SetTextPercentage(totalPoints);
		});
		
		Easing.easeFloat(0,totalSteps,2,EasingType.Linear).setOnEasingProgressFloat(delegate (Easing es, float val){
			SetTextScore((int)val);
		}).setOnEasingComplete(delegate (){
			SetTextScore(totalSteps);
		});
		
		ResourcesManager.Self.PlaySoundTrack("bosco_loop_01");
		
		
		string txt = "EndText";
		
		if (AdventureConfig.Self.IsSteam()){
			txt = "TextEndSteam";
		}
		
		
		GameObject.Find ("EndGameText").GetComponent<TextMesh>().text = 
						ResourcesManager.Self.GetText(
							LanguageModes.GetTextLangID(),
							txt
							);
							
		// Without a running adventure and view, inventory removal, analytics and the spoken text
		// are all skipped.
		if (Adventure.current == null){return;}
		if (Adventure.current.view == null){return;}
		Adventure.current.ui.GetGUIInventory().Destroy();
		AdventureAnalytics.Self.EndGame(totalPoints,AdventureLogicUtils.Self.GetTotalMinutes());
		
		if (AdventureConfig.AccessibilityToggle){
			string e = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(LanguageModes.currentDubbing.GetLangID(),"EndText");
			if (Adventure.current.view!=null){Adventure.current.view.AudioTalk(AdventureLogicUtils.Self.currentCharacterElement,"1876",e);}
		}
	}
	
	void SetTextPercentage(int percInt){
		string txt = percInt+"%";
		tm2.text=txt;
		tm1.text=txt;
	}
	
	void SetTextScore(int scoreInt){
		string txt = ""+scoreInt;
		tmP2.text=txt;
		tmP1.text=txt;
	}
	
	// Update is called once per frame
	void Update () {
		if (_nextFlag){
			// _finalFlag makes the menu switch happen only once, even if input keeps arriving.
			if (!_finalFlag){
				if (Input.GetMouseButtonDown(0) || Input.inputString!=string.Empty){
                    animation.Play();
					Adventure.current.StateManager.Change<AdventureMainState_Menu>();
                    AdventureMainState_Game.paused=false;
					_finalFlag=true;
				}
			}
		}
	}
}
