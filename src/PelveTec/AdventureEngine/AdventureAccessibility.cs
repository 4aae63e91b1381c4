/*
 * Static helpers that voice the game for accessibility. They turn element and action IDs into
 * audio text IDs for the current language through ResourcesManager, then play them through the
 * view's AudioTalk, SentenceReader or a named AudioSource. Most entry points return early when
 * AdventureConfig.AccessibilityToggle is off. Static fields shared by these methods hold the
 * pending use-on item and the last spoken action and element, to suppress repeats during text
 * input. Further helpers automate the next action from AdventureDefStaticAnalyzer, manage numbered
 * accessible save slots in PlayerPrefs and read digit input.
 */
using UnityEngine;

using System.Linq;


using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.XMLScript;
using System.Text.RegularExpressions;
using PelveTec.AdventureEngine.ViewModes.Default;

using UnityEngine.UI;
using System.Collections.Generic;

namespace PelveTec.AdventureEngine
{
public class AdventureAccessibility
{
	public static bool SimpleMode = true;
	/// <summary>
	/// When non-empty, selecting any other element speaks a drag-this-on-that sentence instead of
	/// that element's own audio.
	/// </summary>
	public static string UseOnElementID = string.Empty;
	/// <summary>
	/// Text ID of the last action audio looked up with a non-empty result. With checkLast,
	/// PlayActionAudio skips a repeat of it; ResetTextInput clears it.
	/// </summary>
	private static string _lastActionID = string.Empty;
	/// <summary>
	/// Element ID last passed to PlayTextInputElement, used to skip speaking the same element twice
	/// in a row.
	/// </summary>
	private static string _elementIDID = string.Empty;
	
	/// <summary>
	/// Example: "ITEM_Door_Kitchen" contains "door" but not "EXIT", so "ITEM_Door_" is removed,
	/// giving "Kitchen". "ITEM_Door_EXIT_Hall" keeps its prefix on the first step, then loses its
	/// first segment, giving "Door_EXIT_Hall". The "door" test ignores case, but the removed
	/// prefixes are case-sensitive.
	/// </summary>
	private static string ManageIDExceptions(string elementID)
	{
		if(elementID.ToLower().Contains("door"))
		{
			if(!elementID.ToUpper().Contains("EXIT"))
			{
				elementID = elementID.Replace("ITEM_Door_", string.Empty);
			}
			elementID = elementID.Replace(elementID.Split('_')[0] + "_", string.Empty);
		}
		elementID = elementID.Replace("ITEM_bt", string.Empty);
		return elementID;
	}
		
	// return item audio duration
	public static float PlayElementAudio(AdventureElementLogic elementLogic)
	{


        // IDs containing this substring only log a marker and the current stack trace; the result
        // is unchanged.
        if (elementLogic.Def.ID.Contains("orda"))
        {
            Debug.Log("AAAAA");
            Debug.Log("***" + StackTraceUtility.ExtractStackTrace());
        }


        if (!AdventureConfig.AccessibilityToggle)
		{
			return 0;
		}
		// Stops any sentence in progress so the new audio does not overlap it.
		SentenceReader.Self.Stop();
		
		
		
		// Only applies when a use-on item is pending, the selected element is a different one, and
		// the item has a DRAG action. The composed sentence is played by SentenceReader, and 0 is
		// returned because its length is not known here.
		if(elementLogic.Def.ID != UseOnElementID && UseOnElementID != string.Empty)
		{
			
			AdventureElementLogic itemLogic = Adventure.current.logic.GetElementByID(UseOnElementID);
			if(itemLogic != null)
			{
				// Should execute "drag on"
				ActionLogic a = itemLogic.actions.GetActionByID("DRAG");
				if(a != null)
				{
					SentenceReader.Self.PlaySentenceFromRulesString("%audio_ACTION_DRAG%audio_ACTION_ON2%audio_" + ManageIDExceptions(elementLogic.Def.ID));
					return 0;
				}
			}
		}
		
		
		return PlayElementAudioDo(elementLogic);
	}
									
	/// <summary>
	/// Returns the AudioTalk duration when a language-specific clip exists. Otherwise it falls back
	/// to the element's scripted description and returns 0, so callers get no timing for that
	/// fallback.
	/// </summary>
	protected static float PlayElementAudioDo(AdventureElementLogic elementLogic)
	{
		string element = elementLogic.Def.ID;
        
		element = ManageIDExceptions(element);
		
		// Cerco prima un audio dalla lingua corrente.
		string textID = ResourcesManager.Self.GetAudioFromTextID(
			LanguageModes.GetTextLangID(),
			"audio_" + element
		);
		if(!string.IsNullOrEmpty(textID))
		{
			float time = Adventure.current.view.AudioTalk(
				AdventureLogicUtils.Self.currentCharacterElement,
				"audio_" + element,
				textID
			);
			return time;
		}
		
		PlayElementDescription(elementLogic, "AudioTalk");
		return 0;
	}
	
	/// <summary>
	/// Does nothing while the view is in a dialogue or talk state. The cast assumes
	/// AdventureView_Default and throws for any other view type. Conditions are scanned in order,
	/// and a condition holding neither command lets the scan continue.
	/// </summary>
	public static void PlayElementDescription(AdventureElementLogic elementLogic, string methodToCall = "AudioTalk")
	{
		if(Adventure.current == null) return;
		if(Adventure.current.view == null) return;
		
		AdventureView_Default view = (AdventureView_Default)Adventure.current.view;
		if(view.StateManager.Current is AdventureView_Default_State_Dialogue
			||
			view.StateManager.Current is AdventureView_Default_State_Talk)
		{
			return;
		}
			
		StateScriptableObjectState s = elementLogic.StateManager.Current as StateScriptableObjectState;
		if(s != null)
		{
			if(s.ScriptInstance == null) return;
			
			foreach(ScriptCondition sc in s.ScriptInstance.conditions)
			{
				// OBSERVE
				if(sc.Def.Expression.Contains("_OBSERVE_"))
				{
					
					string expAVM = sc.GetFirstOnTrueCommandContaining("Talk(");
					if(!string.IsNullOrEmpty(expAVM))
					{
						Debug.Log(sc.Def.OnTrue);
						// Replace changes every "Talk" in the command, so "Talk(" becomes, for
						// example, "AudioTalk(" with the default method name.
						sc.ExecuteCommand(
							expAVM.Replace("Talk", methodToCall)
						);
						return;
					}
					
					expAVM = sc.GetFirstOnTrueCommandContaining("ZoomOnInventoryItem");
					if(!string.IsNullOrEmpty(expAVM))
					{
						Debug.Log(sc.Def.OnTrue);
						string[] ss = expAVM.Split(',');
						// Needs at least four comma-separated parts; parts A,B,C,D become
						// "B.AudioTalk(C,D);" with the default method. Fewer parts throw
						// IndexOutOfRangeException.
						expAVM = ss[1] + "." + methodToCall + "(" + ss[2] + "," + ss[3] + ");";
						
						sc.ExecuteCommand(
							expAVM
						);
						return;
						
					}
				}
			}
		}
	}
	
	public static void PlayGUIAudio(IGUI guiComponent)
	{
		if(!AdventureConfig.AccessibilityToggle) return;
		if(Adventure.current == null) return;
		if(Adventure.current.view == null) return;

		// The component's audio ID is used both as the element key and as the text ID.
		Adventure.current.view.AudioTalk(
			AdventureLogicUtils.Self.currentCharacterElement,
			guiComponent.GetAudioID(),
			guiComponent.GetAudioID()
		);
	}
	
	public static void PlayActionAudio(ActionLogic actionLogic)
	{
		if(!AdventureConfig.AccessibilityToggle) return;
		
		float durationOfActionSound = PlayActionAudio(actionLogic.actionID);
		
		// Removing the group first cancels any chain still pending from an earlier call, so only
		// the latest action goes on to speak its element. An action with no audio returns 0 and
		// the element follows at once.
		EasingManager.removeEasingGroup("ACCESSIBILITY_AUDIO_ACTION");
		Easing.easeFloat(0, 1, durationOfActionSound, EasingType.Linear, "ACCESSIBILITY_AUDIO_ACTION")
			.setOnEasingComplete(()=>PlayElementAudio(actionLogic.parent.parentElement));
	}
		
	/// <summary>
	/// No toggle check here; callers check it. Example: "OPEN_NOT" gives the key
	/// "audio_ACTION_OPEN". _lastActionID is updated even when playback is skipped, provided the
	/// lookup was non-empty.
	/// </summary>
	public static float PlayActionAudio(string actionID, bool checkLast = false)
	{
		string actionIDAudio = "audio_ACTION_" + actionID;
		actionIDAudio = actionIDAudio.Replace("_NOT", string.Empty);
		
		string textID = ResourcesManager.Self.GetAudioFromTextID(
			LanguageModes.GetTextLangID(),
			actionIDAudio
		);
		
		bool playIt = true;
		if(checkLast)
		{
			if(_lastActionID == textID)
				playIt = false;
		}
		
		if(textID != string.Empty)
			_lastActionID = textID;
		
		if(playIt)
		{
			return Adventure.current.view.AudioTalk(
				AdventureLogicUtils.Self.currentCharacterElement,
				actionIDAudio,
				textID
			);
		}
		return 0;
	}
	
	public static void PlayAudioTalkByDescriptiveID(string descriptiveID)
	{
		if(!AdventureConfig.AccessibilityToggle) return;
		if(string.IsNullOrEmpty(descriptiveID)) return;
		SentenceReader.Self.Stop();
		Adventure.current.view.AudioTalk(
			AdventureLogicUtils.Self.currentCharacterElement,
			"EMPTY",
			ResourcesManager.Self.GetAudioFromTextID(
				LanguageModes.GetTextLangID(),
				descriptiveID
			)
		);
	}
	
	/// <summary>
	/// Plays on a GameObject found or created by name, with an AudioSource added if missing.
	/// Different source names can sound at the same time. Returns an easing in the "AUDIO_HELP"
	/// group lasting the clip length, or zero seconds when the ID is empty or no clip loads, so
	/// callers can always chain on completion.
	/// </summary>
	public static Easing PlayAudioByDescriptiveID
	(
		string descriptiveID, 
		string audioSourceGOName = "_AUDIOTALKSOURCE"
	)
	{
		SentenceReader.Self.Stop();
		
		// The dubbing language read here is put back after the lookups.
		string vtsOld = LanguageModes.currentDubbing.GetLangID();
		if(string.IsNullOrEmpty(descriptiveID)) return Easing.easeFloat(0, 1, 0, EasingType.Linear, "AUDIO_HELP");
		
		string vts = LanguageModes.currentDubbing.GetLangID();
		LanguageModes.currentDubbing.SetLangID(vtsOld);
		
		string textID = ResourcesManager.Self.GetAudioFromTextID(
			vtsOld, 
			descriptiveID
		);
		AudioClip ac = ResourcesManager.Self.LoadDubbingAudioClip(
			"eymerich",  
			textID
		);
		if(ac == null)
		{
			int numericID = 0;
			// Numeric IDs get a second lookup through the integer overload when the string lookup
			// yields no clip.
			if(int.TryParse(descriptiveID, out numericID))
			{
				ac = ResourcesManager.Self.LoadDubbingAudioClip(
					"eymerich",
					ResourcesManager.Self.GetAudioFromTextID(vtsOld, numericID)
				);
			}
		}
		
		LanguageModes.currentDubbing.SetLangID(vts);
		if(ac == null) return Easing.easeFloat(0, 1, 0, EasingType.Linear, "AUDIO_HELP");
		
		GameObject g = GameObject.Find(audioSourceGOName);
		if(g == null)
			g = new GameObject(audioSourceGOName);
			
		AudioSource a = g.GetComponent<AudioSource>();
		if(a == null)
			a = g.AddComponent<AudioSource>();
		a.Stop();
		a.clip = ac;
		a.Play();
		
		return Easing.easeFloat(0,1,ac.length, EasingType.Linear, "AUDIO_HELP");
	}
	
	public static void DestroyAccessibilityAudioMenu()
	{
		try
		{
			// Any exception from removing the group is ignored so the GameObject lookup and
			// Destroy still run.
			EasingManager.removeEasingGroup("AUDIO_HELP");
		}catch(System.Exception){}
		
		GameObject.Destroy(GameObject.Find("AUDIO_HELP"));
	}
	
	public static void ExecUseOnAction()
	{
		if(Adventure.current == null) return;
		if(Adventure.current.view == null) return;
		
		AdventureView_Default view = Adventure.current.view 
			as AdventureView_Default;
			
		if(view == null) return;
		
		// Leaves action navigation first so the automated action starts from the previous view
		// state.
		if(view.StateManager.Current is AdventureView_Default_State_ActionsNavigation)
		{
			((AdventureView_Default_State)view.StateManager.Current).CommonBackToPrevious();
		}
		
		AdventureDefStaticAnalyzer.current.Analyze(Adventure.current);
		GetNextAction();
	}
		
	/// <summary>
	/// Only conditions whose source element sits inside the current scene are tried, in analyzer
	/// order. The first one ConditionToAction carries out ends the search; the rest are ignored.
	/// </summary>
	public static void GetNextAction()
	{	
		System.Collections.Generic.List<ScriptConditionToState> sConditions =
			AdventureDefStaticAnalyzer.current.GetNextAction(
				AdventureDefStaticAnalyzer.current.GetListOfConditionsToNextStates()
			);
			
		List<ScriptConditionToState> conditionsToUse = new List<ScriptConditionToState>();
		List<ScriptConditionToState> restOfConditions = new List<ScriptConditionToState>();
		// Prendo prima quelle degli elementi nella scena corrente
		foreach(ScriptConditionToState c in sConditions)
		{
			AdventureElementLogic s = Adventure.current.logic.GetElementByID(c.sourceObject.ID);
			if(s == null) continue;
			AdventureSceneLogic e = AdventureLogicUtils.Self.FindFirstParentOfType<AdventureSceneLogic>(s);
			if(e == null) continue;
			if(e == AdventureLogicUtils.Self.currentSceneElement)
			{
				conditionsToUse.Add(c);
				if(ConditionToAction(c))
				{
					return;
				}
			}
		}
	}
	
	public static bool ConditionToAction(ScriptConditionToState condition)
	{
		Regex dragRegex = InteractiveNovel.dragRegex;
		Match match = dragRegex.Match(condition.sourceCondition.Expression);
		if(match.Success)
		{
			string elementID = match.Groups["ActionElementID"].Value;
			string actionID = match.Groups["ActionID"].Value;
			string itemID = match.Groups["ItemID"].Value;
		
			// Every ")", ";" and underscore is removed and the result trimmed. For example, a
			// captured "Hero_);" resolves to "Hero".
			elementID = elementID.Replace(")", string.Empty)
									.Replace(";", string.Empty)
									.Replace("_", string.Empty)
									.Trim();
			
			AdventureElementLogic action = 
				Adventure.current.logic.GetElementByID(elementID);
			
			if(action == null) return false;
			
			// Only drags performed by the current character are automated; its queued commands are
			// stopped before the automation takes over.
			if(action != AdventureLogicUtils.Self.currentCharacterElement)
				return false;
			
			AdventureLogicUtils.Self.currentCharacterElement.commandManager.StopAllCommands();
			
			// Se condizione è verificata e attivabile, muovo e agisco.
			if(InteractiveNovel.AutomationDragItemOnElement(condition, action, itemID))
			{
				return true;
			}
		}
		return false;
	}
	
	public static void PlayChar(string str)
	{
		if(!AdventureConfig.AccessibilityToggle) return;
		
		try
		{
		// An empty string throws here and the catch swallows it, so nothing plays.
		char c = str[str.Length-1];
		Adventure.current.view.AudioTalk(
				AdventureLogicUtils.Self.currentCharacterElement,
				"EMPTY",
				ResourcesManager.Self.GetAudioFromTextID(
					LanguageModes.GetTextLangID(),
					"alfabeto_" + c.ToString().ToUpper()
				)
			);
		}catch(System.Exception){}
	}
	
	public static void PlayCharFromLauncher(string str)
	{
		// if it's a number
		int p = 0;
		// Example: "12" parses, so "_number_2" plays on one source and "alfabeto_2" on another.
		// Non-numeric input plays only the alphabet clip.
		if(int.TryParse(str, out p))
		{
			try
			{
				char c = str[str.Length-1];
				PlayAudioByDescriptiveID("_number_" + c.ToString().ToUpper(), "AUDIO_NUMBER");
			}catch(System.Exception){}
		}
		
		try
		{
			char c = str[str.Length-1];
			PlayAudioByDescriptiveID("alfabeto_" + c.ToString().ToUpper(), "AUDIO_CHAR");
		}catch(System.Exception){}
	}
	
	public static void PlayTextInputAction(string actionID)
	{
		if(!AdventureConfig.AccessibilityToggle) return;
		
		actionID = actionID.Replace("_NOT", string.Empty);
		// checkLast is true so typing the same action again is not re-spoken.
		PlayActionAudio(actionID, true);
	}
	
	public static void PlayTextInputElement(string elementID)
	{
		if(!AdventureConfig.AccessibilityToggle) return;
		if(Adventure.current == null) return;
		AdventureElementLogic elementLogic = Adventure.current.logic.GetElementByID(elementID);
		if(elementLogic == null) return;
		
		// The element is spoken only when it changes; an unknown ID returns earlier and leaves the
		// remembered ID as it was.
		if(elementID != _elementIDID)
		{
			PlayElementAudio(elementLogic);
		}	
		_elementIDID = elementID;
	}
	
	public static void ResetTextInput()
	{
        _lastActionID = string.Empty;
        _elementIDID = string.Empty;
	}
	
	public static void PlayBell()
	{
        if (AdventureConfig.AccessibilityToggle)
        {
            // Each bell plays a one-shot clip at the main camera's position, which needs
            // Camera.main to exist.
            AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx("Sfx/singleBell"), Camera.main.transform.position);
        }
    }
	
	public static void PlayBellInventory()
	{
        if (AdventureConfig.AccessibilityToggle)
        {
            AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx("Sfx/monoBell"), Camera.main.transform.position);
        }
    }
	
	public static void PlayBellDialogueEnd()
	{
        if (AdventureConfig.AccessibilityToggle)
        {
            AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx("Sfx/jingleBell"), Camera.main.transform.position);
        }
    }

	public static void PlayMultiActions()
    {
        if (AdventureConfig.AccessibilityToggle)
        {
            AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx("Sfx/multiactions"), Camera.main.transform.position);
        }
    }
    public static int GetNumberOfTouchesUp()
	{
		int numberOfTouchesUp = 0;
		// Input.touches holds this frame's touches, so the count covers only touches ending or
		// cancelled this frame.
		foreach (Touch touch in Input.touches)
		{
			if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				numberOfTouchesUp++;
			}
		}
		return numberOfTouchesUp;
	} 
	
	public static void PlayHelp_GamePC()
	{
		SentenceReader.Self.PlaySentence("_full_guide_mobile");
	}
	
	public static void PlayHelp_Loading()
	{
		DestroyAccessibilityAudioMenu();
		PlayAudioByDescriptiveID("audio_HELP_loading", "_AUDIOTALKSOURCE");
	}
	
	public static void PlayHelp_Abort()
	{
		DestroyAccessibilityAudioMenu();
		PlayAudioByDescriptiveID("audio_HELP_abort", "_AUDIOTALKSOURCE");
	}
	
	public static Dictionary<int, string> GetAccessibleSaveSlots()
	{
		string oldSlotName = ResourcesManager.SAVESYSTEMKEYS_SLOTNAME + ResourcesManager.SAVESYSTEM_ACCESSIBILITY_SLOT;
		// Moves a game from the single legacy accessibility slot into numbered slot 1, overwriting
		// it, and deletes the legacy key.
		if(PlayerPrefs.HasKey(oldSlotName))
		{
			string sOld = PlayerPrefs.GetString(oldSlotName);
			PlayerPrefs.SetString(GetAccessibleSaveSlotKey(1), sOld);
			PlayerPrefs.DeleteKey(oldSlotName);
		}
		
		Dictionary<int, string> accessibleSlotKeys = new Dictionary<int, string>();
		// The scan stops at the first missing key. With slots 1, 2 and 4 present, only 1 and 2 are
		// returned.
		for(int n = 1; n < 800; n++)
		{
			string slotKey = GetAccessibleSaveSlotKey(n);
			if(!PlayerPrefs.HasKey(slotKey))
				break;
			accessibleSlotKeys[n] = slotKey;
		}
		return accessibleSlotKeys;
	}
	
	public static string GetAccessibleSaveSlotKey(int slotIndex)
	{
		// Accessible slots sit at SAVESYSTEM_ACCESSIBILITY_STARTSLOT plus the index in the normal
		// slot key space.
		return ResourcesManager.SAVESYSTEMKEYS_SLOTNAME + (ResourcesManager.SAVESYSTEM_ACCESSIBILITY_STARTSLOT + slotIndex);
	}
	
	public static int GetANewAccessibleSaveSlotIndex()
	{
		// With slots 1 to 3 present this returns 4; with a gap it returns the gap's index and
		// reuses it.
		return GetAccessibleSaveSlots().Count + 1;
	}
	
	public static string GetAccessibleSlotName()
	{
		System.DateTime d = System.DateTime.Now;
		string stepsPercentage = string.Empty;
		if(Adventure.current != null)
			stepsPercentage += AdventureLogicUtils.Self.GetStepsPercentage();
		// Example: 5 March, 14:07, 42 percent gives "access_5_3_14_7_42". The percent is empty
		// when no adventure is running.
		return "access_" + d.Day + "_" + d.Month + "_" + d.Hour + "_" + d.Minute + "_" + stepsPercentage;
	}
	
	public static void SaveCurrentGame()
	{
		int accessibleSaveSlotIndex = GetANewAccessibleSaveSlotIndex();
		// The display name is keyed by the relative index, while Save stores the game at the
		// absolute slot and makes it the last game.
		PlayerPrefs.SetString(ResourcesManager.SAVESYSTEMKEYS_SLOTNAME_NAME + accessibleSaveSlotIndex, GetAccessibleSlotName());
		Adventure.current.Save(ResourcesManager.SAVESYSTEM_ACCESSIBILITY_STARTSLOT + accessibleSaveSlotIndex);
	}

    /// <summary>
    /// Each OnKeyUp_ helper is true when the first character typed this frame is its digit; later
    /// characters in the same frame are ignored.
    /// </summary>
    public static bool OnKeyUp_0()
    {
        return Input.inputString.Length > 0
            &&
            Input.inputString[0] == '0';
    }

    public static bool OnKeyUp_1()
    {
        return Input.inputString.Length > 0
            &&
            Input.inputString[0] == '1';
    }

    public static bool OnKeyUp_2()
    {
        return Input.inputString.Length > 0
            &&
            Input.inputString[0] == '2';
    }

    public static bool OnKeyUp_3()
    {
        return Input.inputString.Length > 0
            &&
            Input.inputString[0] == '3';
    }

    public static bool OnKeyUp_4()
    {
        return Input.inputString.Length > 0
            &&
            Input.inputString[0] == '4';
    }
}
}
