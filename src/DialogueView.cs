/*
 * Drives a dialogue in a Unity scene. It loads a Dialogue from XML, finds or spawns the character
 * prefabs and an animation manager, and then Update advances a clock through the current sentence.
 * Along the way it starts talk audio, expressions and animations at their set times, and on
 * timeout it follows the sentence's LINK to the next one. Init, or InitWithoutLoad followed by
 * UpdateDialogueViewItems, must run before StartDialogue. The characters list is matched by index
 * both to dialogue.characters and to each sentence's chars_timeline. PauseDialogue saves each
 * character's animation state, and ResumeDialogue restores it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogueView : MonoBehaviour
{		
	public Dialogue dialogue;
    public bool showCtrlGUI = false;
   
	//-----------------------------------------------------------------------------------------------------------------------------
    // XML FIELDS
	//-----------------------------------------------------------------------------------------------------------------------------

    
    public string dialogueXml = string.Empty;
    public string language = "ita";
    /// <summary>
    /// When true, Start calls Init without loading a scene, and the result is ignored.
    /// </summary>
    public bool InitAtStart = true;
    public bool showOnGUI = true;
    

    //-----------------------------------------------------------------------------------------------------------------------------
    // MEMBERS
    //-----------------------------------------------------------------------------------------------------------------------------
    List<GameObject> characters;
    /// <summary>
    /// Scene object named by dialogue.nameAnimManager, and it may be null. Pause, resume, end,
    /// cleanup and the environment step all check it before use.
    /// </summary>
    GameObject animManager;

    AudioClip _clipTalk = null;

    /// <summary>
    /// UpdateDialogueViewItems returns false when the loaded level's name differs from this value.
    /// Init clears it and SetScene sets it.
    /// </summary>
    String scene = string.Empty;

    bool _performDialogue = false;
    bool _pauseDialogue = false;

	float _globalTime = 0.0f; // how long has this been running?
    /// <summary>
    /// Together with _globalTime, it bounds the window from _lastTime to _globalTime that Update
    /// scans for due events on each tick.
    /// </summary>
    float _lastTime = 0.0f; // got to update this after event has run

    /// <summary>
    /// Set by PlayCurrentSentence. When it is set, Update stops after the current sentence times
    /// out instead of following its LINK.
    /// </summary>
    bool _playSingle = false;

    /// <summary>
    /// Set by JumpNextAndPause and JumpPrevAndPause. At the next timeout with no visible answers,
    /// Update pauses instead of advancing, then clears the flag.
    /// </summary>
    bool _pauseEndSentence = false;

    /// <summary>
    /// Last result of dialogue.GetVisibleAnswers in Update. Null means no answer choice is pending,
    /// so the sentence may advance.
    /// </summary>
    int[] visible_answers = null;

    /// <summary>
    /// Plain copy of one dialogue character's spawn data, filled in by GetCharacters.
    /// </summary>
    public class DialogueCharacter
    {
        public Vector3 pos;
        public Quaternion rot;
        public bool fixPos;
        public string logic_ID = string.Empty;
        public string spawn_prefab = string.Empty;
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // MONOBEHAVIOUR HOOKS
    //-----------------------------------------------------------------------------------------------------------------------------

    // Use this for initialization
    void Start()
	{
        
        if (InitAtStart)
            Init();
       
	}
	
    /// <summary>
    /// Adds each entry to the dialogue as an event, and GetParameters reads them back. The dialogue
    /// must exist, so call this after Init.
    /// </summary>
    public void SetParameters(string[] parameters)
    {
        for (int i=0; i<parameters.Length; i++)
        {
            dialogue.AddEvent(parameters[i]);
        }
    }

    public string[] GetParameters()
    {
        return dialogue.GetEvents();
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // INITIALIZION
    //-----------------------------------------------------------------------------------------------------------------------------
    public bool Init(bool _loadScene=false)
    {
        // Returns only LoadDialogue's result, so a failure to place characters does not change it.
        // An empty dialogueXml returns false and keeps the previous dialogue.
        bool loaded = false;
        // The list is replaced, not emptied, so objects it held stay in the scene and
        // UpdateDialogueViewItems can find them again by name.
        characters = new List<GameObject>();
        scene = string.Empty;

        if (dialogueXml != string.Empty)
        {
            dialogue = new Dialogue();

            if (!string.IsNullOrEmpty(language))
            {
                dialogue.language = language;
            }

            loaded = dialogue.LoadDialogue(dialogueXml);
            
            if (_loadScene)
            {
                // The object must survive the level change so that the callback can run
                // UpdateDialogueViewItems after the dialogue's scene loads. Until then, characters
                // stays empty.
                DontDestroyOnLoad(gameObject);
                PelveTec.AdventureEngine.UnityLevelLoader.Self.Load(dialogue.scene, delegate(string level) { UpdateDialogueViewItems(); });
            }
            else
                UpdateDialogueViewItems();
           
        }

        return loaded;
    }

    /// <summary>
    /// Loads the dialogue like Init but places no characters, so characters stays empty until
    /// UpdateDialogueViewItems is called.
    /// </summary>
    public void InitWithoutLoad()
    {
        characters = new List<GameObject>();
          
        if (dialogueXml != string.Empty)
        {
            dialogue = new Dialogue( );

            if (!string.IsNullOrEmpty(language))
            {
                dialogue.language = language;
            }
            dialogue.LoadDialogue(dialogueXml);
        }
    }

    /// <summary>
    /// Sets both the view's and the dialogue's scene name, which UpdateDialogueViewItems compares
    /// with the loaded level.
    /// </summary>
    public void SetScene(string namescene)
    {
        scene = namescene;
        dialogue.scene = namescene;
    }

    public GameObject BringItemInScene(string path, string name_prefab)
    {
        // An object already in the scene with the prefab's name is reused. Otherwise the prefab at
        // path plus name is instantiated and renamed, so later Find calls match it. For example,
        // path "Prefabs/Characters/" with name "Guard" loads "Prefabs/Characters/Guard".
        GameObject obj = GameObject.Find(name_prefab);
        if (obj == null)
        {
            obj = (GameObject)Instantiate(Resources.Load(path+name_prefab)); //istanceo il prefab
            obj.name = name_prefab;
        }

        return obj;
    }

    public GameObject LoadCharacterInScene(string name_prefab)
    {
        return BringItemInScene("Prefabs/Characters/", name_prefab);
    }

    public void RemoveCharacter(string name)
    {
        // Looks the object up by name, drops it from the view's list, destroys it at once and
        // removes it from the dialogue.
        GameObject chara = GameObject.Find(name);
        characters.Remove(chara);
        DestroyImmediate(chara);
        dialogue.RemoveCharacter(name);
    }

    public void RemoveAnimManager()
    {
        DestroyImmediate(animManager);
    }

    public DialogueCharacter[] GetCharacters()
    {
        // Returns null rather than an empty array when there is no dialogue or it has no
        // characters.
        DialogueCharacter[] _arrayChars = null;

        if( dialogue != null && dialogue.characters.Count>0)
        {
            _arrayChars = new DialogueCharacter[dialogue.characters.Count];
            for (int i=0; i< dialogue.characters.Count; i++)
            {
                _arrayChars[i] = new DialogueCharacter();
                _arrayChars[i].logic_ID = dialogue.characters[i].logic_ID;
                _arrayChars[i].spawn_prefab = dialogue.characters[i].prefab_spawn;
                _arrayChars[i].pos = dialogue.characters[i].init_pos;
                _arrayChars[i].rot = dialogue.characters[i].init_rot;
                _arrayChars[i].fixPos = dialogue.characters[i].fixedPos;
            }
        }

        return _arrayChars;
       
    }

    public void SetCharacterStartPosition()
    {
        // Relies on characters[i] matching dialogue.characters[i]. Only fixedPos characters are
        // moved, and their skinned cloth is left switched off.
        for (int i = 0; i < dialogue.characters.Count; i++)
        {
            if (dialogue.characters[i].fixedPos)
            {
                GameObjectUtils.ToggleSkinnedCloth( characters[i].transform, false );

                // Y snaps to init_pos only when it is off by more than 0.03. A current y of 0.02
                // against an init of 0.0 gives a diff of 0.02 and keeps 0.02, while a current y of
                // 0.5 snaps to 0.0. X and z always come from init_pos.
                float _ydiff = Mathf.Abs(characters[i].transform.position.y - dialogue.characters[i].init_pos.y);

                float _finaly = (_ydiff > 0.03) ? dialogue.characters[i].init_pos.y : characters[i].transform.position.y;

                characters[i].transform.position = new Vector3(dialogue.characters[i].init_pos.x,
                                                               _finaly,
                                                               dialogue.characters[i].init_pos.z);


                characters[i].transform.rotation = dialogue.characters[i].init_rot;
            }
        }
    }

    public void CleanDialogueViewItems()
    {
        if (characters != null)
        {
            // Tracked characters are destroyed from the back of the list, then the list is
            // cleared.
            for (int i = characters.Count-1; i>=0; i--)
            {
                DestroyImmediate(characters[i]);
            }
            characters.Clear();
        }


       
        // Also destroys any scene object that carries a dialogue prefab name but was not in the
        // list. This step requires dialogue to be set.
        for (int i = 0; i < dialogue.characters.Count; i++)
        {
            
            GameObject _obj = GameObject.Find(dialogue.characters[i].prefab_name);
            if (_obj != null)
                DestroyImmediate(_obj);
        }

        if (animManager != null)
            DestroyImmediate(animManager);

    }

    public bool UpdateDialogueViewItems()
	{
        if (dialogue != null)
        {
            // Refills the list in dialogue.characters order, which every index-based loop in this
            // class depends on.
            characters.Clear();

            for (int i = 0; i < dialogue.characters.Count; i++)
            {
                GameObject _obj = GameObject.Find(dialogue.characters[i].prefab_name);
                if (_obj == null)
                {
                    UnityEngine.Object _res = Resources.Load("Prefabs/Characters/" + dialogue.characters[i].prefab_name);
                    // A missing prefab aborts with false, so characters holds only the entries
                    // placed before the failed one.
                    if (_res == null)
                        return false;

                    _obj = (GameObject)Instantiate(_res);
                    if (_obj == null)
                        return false;

                    _obj.name = dialogue.characters[i].prefab_name;
                }

                characters.Add(_obj);

                // Uses the same y-snap rule as SetCharacterStartPosition, with a 0.03 tolerance.
                if (dialogue.characters[i].fixedPos)
                {
                    bool sk = GameObjectUtils.SkinnedClothEnabled(characters[i].transform);
                    GameObjectUtils.ToggleSkinnedCloth(characters[i].transform, false);

                    float _ydiff = Mathf.Abs(characters[i].transform.position.y - dialogue.characters[i].init_pos.y);

                    float _finaly = (_ydiff > 0.03) ? dialogue.characters[i].init_pos.y : characters[i].transform.position.y;


                    characters[i].transform.position = new Vector3(dialogue.characters[i].init_pos.x,
                                                                   _finaly,
                                                                   dialogue.characters[i].init_pos.z);
                    characters[i].transform.rotation = dialogue.characters[i].init_rot;
                    characters[i].transform.rotation = dialogue.characters[i].init_rot;

                }
            }

            // Null when no scene object has that name.
            animManager = GameObject.Find(dialogue.nameAnimManager);

            // Returns false when the active level is not the one stored in scene, even though the
            // characters were already placed.
            if (Application.loadedLevelName != scene)
                return false;
        }

        // With no dialogue there is nothing to place, and that counts as success.
        return true;
	}

	/// <summary>
	/// Plays only the sentence that is already selected, starting at time_init. Update fires its
	/// events from that time and stops at timeout without following LINK.
	/// </summary>
	public void PlayCurrentSentence(float time_init)
    {
        _globalTime = time_init;
        _lastTime = time_init;
        _performDialogue = true;
        _playSingle = true;
    }

	public void StopDialogue()
	{
		EndDialogue();
	}

	public void ResetTime()

	{
		_globalTime = 0;
		_lastTime = 0;
	}
    
    /// <summary>
    /// JumpToNextSentence clears _pauseEndSentence, so the flag has to be set after the jump.
    /// </summary>
    public void JumpNextAndPause()
    {
        JumpToNextSentence();
        _pauseEndSentence = true;
        
    }

    public void JumpPrevAndPause()
    {
        JumpToPrevSentence();
        _pauseEndSentence = true;
    }

    public void JumpToNextSentence()
    {
        _pauseEndSentence = false;
        // Resuming first restores the saved animation speeds and paused talk before the characters
        // are sent to idle.
        ResumeDialogue();

        if (_performDialogue)
        {
            _pauseDialogue = false;
            if (dialogue.GetCurrentSentence() != null)
            {
                // While answers are visible, the jump does nothing and the sentence stays
                // selected.
                int[] _visibleAnswers = dialogue.GetVisibleAnswers();
                if (_visibleAnswers == null)
                {
                    // Each character is returned to its idle animation and idle expression, its
                    // talk is stopped and its labial state is reset before the next sentence is
                    // selected.
                    ResetTime();

                    for (int i = 0; i < characters.Count; i++)
                    {
                        characters[i].GetComponent<SkeletalAnimationManager>().PlayIdleAnimation();
                        characters[i].GetComponent<SkinnedMeshMorphManager>().PerformExpression("idle", 0.1f);

                        characters[i].GetComponent<SkinnedMeshMorphManager>().StopTalk();
                        characters[i].GetComponent<SkinnedMeshMorphManager>().ForceDisableLabial(DisableLabialFilter(false));
                    }

                    // Follows the current sentence's LINK. When SelectSentence returns null, the
                    // dialogue ends.
                    if (dialogue.SelectSentence(dialogue.GetCurrentSentence().LINK) == null)
                    {
                        EndDialogue();
                    }
                }
            }

        }
    }

    public void JumpToPrevSentence()
    {
        _pauseEndSentence = false;
        ResumeDialogue();

        if (_performDialogue)
        {
            _pauseDialogue = false;
            if (dialogue.GetCurrentSentence() != null)
            {
                // The time into the current sentence is read before ResetTime clears it.
                float _actualTime = _globalTime;

                ResetTime();

                for (int i = 0; i < characters.Count; i++)
                {
                    characters[i].GetComponent<SkeletalAnimationManager>().PlayIdleAnimation();
                    characters[i].GetComponent<SkinnedMeshMorphManager>().PerformExpression("idle", 0.1f);

                    characters[i].GetComponent<SkinnedMeshMorphManager>().StopTalk();
                    characters[i].GetComponent<SkinnedMeshMorphManager>().ForceDisableLabial(DisableLabialFilter(false));

                }

                // Within the first 2 seconds (for example at 1.5), or on a sentence with answers,
                // the previous sentence is selected. Later on (for example at 4.0), or at exactly
                // 0, the current sentence restarts from zero.
                if ((_actualTime > 0 && _actualTime < 2) || dialogue.GetCurrentSentence().answers.Count>0 )
                {
                    dialogue.SelectSentence( dialogue.FindPreviousSentence() );
                }
                else
                {
                    dialogue.SelectSentence(dialogue.GetCurrentSentence().ID_sentence);
                }
            }

        }
    }

	public void StartDialogue()
	{
		
		dialogue.ResetAnswerVisibility(); // set all to false
		// Every run begins at the sentence with ID S_start, with a fresh clock and with
		// single-sentence mode off.
		dialogue.SelectSentence("S_start");
		ResetTime();
        _performDialogue = true;
        _playSingle = false;
       
        for (int i=0; i<characters.Count; i++)
        {
            // Look-at and pause animations are switched off for the dialogue. EndDialogue switches
            // them back on unless a clip is holding its last frame.
            characters[i].GetComponent<SkeletalAnimationManager>().SetLookAt(false);
            characters[i].GetComponent<SkeletalAnimationManager>().EnablePauseAnim = false;

            characters[i].GetComponent<SkinnedMeshMorphManager>().ForceDisableLabial(DisableLabialFilter(false));

        }

		
	}

    public void PauseDialogue()
    {
        _pauseDialogue = true;

        for (int i = 0; i < characters.Count; i++)
        {
            if (characters[i] != null)
            {
                // The playing clip's name, speed and time are saved on the character's
                // SkeletalAnimationManager for ResumeDialogue. Setting the speed to 0 then freezes
                // the pose.
                String actual_anim = characters[i].GetComponent<SkeletalAnimationManager>().GetCurrentAnim();

                characters[i].GetComponent<SkeletalAnimationManager>()._lastSpeed = characters[i].animation[actual_anim].speed;
                characters[i].GetComponent<SkeletalAnimationManager>()._lastTimeAnim = characters[i].animation[actual_anim].time;
                characters[i].GetComponent<SkeletalAnimationManager>()._lastAnim = actual_anim;

                characters[i].animation[actual_anim].speed = 0;

                // Talk is paused only for a character that is currently talking.
                if (characters[i].GetComponent<SkinnedMeshMorphManager>().IsTalking())
                {
                    characters[i].GetComponent<SkinnedMeshMorphManager>().PauseTalk();
                }
            }
        }

        if (animManager != null)
        {
            animManager.GetComponent<AnimationManager>().PauseAllAnimations();
        }
    }

    public void ResumeDialogue()
    {
        _pauseDialogue = false;

        for (int i = 0; i < characters.Count; i++)
        {
            if (characters[i] != null)
            {
                // Restores the clip time and speed that PauseDialogue saved. If the saved name has
                // no animation state, the animation is left as it is.
                String last = characters[i].GetComponent<SkeletalAnimationManager>()._lastAnim;
                if(characters[i].animation[last] != null)
                {
                    characters[i].animation[last].time = characters[i].GetComponent<SkeletalAnimationManager>()._lastTimeAnim;
                    characters[i].animation[last].speed = characters[i].GetComponent<SkeletalAnimationManager>()._lastSpeed;
                }

                if (characters[i].GetComponent<SkinnedMeshMorphManager>().IsTalking())
                {
                    characters[i].GetComponent<SkinnedMeshMorphManager>().ResumeTalk();
                }

                
            }
        }


        if (animManager != null)
        {
            animManager.GetComponent<AnimationManager>().ResumeAllAnimations();
        }
    }

    public bool DialogueIsPaused()
    {
        return _pauseDialogue;
    }

    /// <summary>
    /// Clears the pause flag and calls Play on each character's animation and audio. Unlike
    /// ResumeDialogue, it does not restore saved clip times or speeds.
    /// </summary>
    public void PlayDialogue()
    {
        _pauseDialogue = false;

		for (int i=0; i < characters.Count; i++)
		{
			if (characters[i] != null)
            {
                characters[i].animation.Play();
                characters[i].audio.Play();
            }
		}
    }

    /// <summary>
    /// Moves the clock directly. Moving it forward makes the next Update fire every event that was
    /// skipped, even while paused. Moving it backward fires nothing.
    /// </summary>
    public void SetTime(float t)
    {
        _globalTime = t;
    }

    public float GetTime()
    {
        return _globalTime;
    }

    public bool DialogueIsPlaying()
    {
        return _performDialogue;
    }

	public void EndDialogue()
	{
        ResetTime();
        _performDialogue = false;
	
		bool bAnimationHoldOnLastFrame = false;

		// A character whose playing clip uses ClampForever keeps its final pose. Every other
		// character gets look-at, pause animations, its idle animation and its idle expression
		// back. Talking stops for all characters.
		for (int i=0; i < characters.Count; i++)
		{
            bAnimationHoldOnLastFrame = false;

            foreach (AnimationState state in characters[i].animation)
            {
                if (characters[i].animation.IsPlaying(state.name) && state.wrapMode == WrapMode.ClampForever)
                {
                    bAnimationHoldOnLastFrame = true;
                }
            }
           
			if( !bAnimationHoldOnLastFrame)
			{
				characters[i].GetComponent<SkeletalAnimationManager>().SetLookAt(true);
                characters[i].GetComponent<SkeletalAnimationManager>().EnablePauseAnim = true;
                characters[i].GetComponent<SkeletalAnimationManager>().PlayIdleAnimation();
                characters[i].GetComponent<SkinnedMeshMorphManager>().PerformExpression("idle", 0.1f);

			}

            characters[i].GetComponent<SkinnedMeshMorphManager>().StopTalk();

		}
        
        // Environment animations are stopped along with the characters.
        if (animManager != null)
        {
            animManager.GetComponent<AnimationManager>().StopAllAnimations();
        }

	}


	//-----------------------------------------------------------------------------------------------------------------------------
    // TICK
    //-----------------------------------------------------------------------------------------------------------------------------
 

    //-----------------------------------------------------------------------------------------------------------------------------
	// If the dialogue has not timed out, check to see if we need to perform an event this frame interval and if so do it.
	// If the dialogue has timed out, advance to the next dialogue sentence.
	//-----------------------------------------------------------------------------------------------------------------------------
	void Update()
	{
		if (_performDialogue)
		{
            // The clock advances only when not paused, although SetTime can still move it during a
            // pause.
            if( !_pauseDialogue )
			    _globalTime += Time.deltaTime;
            
			DialogueSentence _dialogueSentence = dialogue.GetCurrentSentence();
			if (_dialogueSentence == null)
				return;
			
			if (_globalTime > _dialogueSentence.timeout)
			{
                if (!_playSingle)
                {
                    
                    // The clock restarts on every timeout. With answers visible, the sentence
                    // therefore stays selected and is timed again from zero.
                    ResetTime();

                    visible_answers = dialogue.GetVisibleAnswers();
                    if (visible_answers == null)
                    {
                        for (int i=0; i<characters.Count; i++)
                        {
                            characters[i].GetComponent<SkinnedMeshMorphManager>().ForceDisableLabial( DisableLabialFilter(false) );

                        }

                        // A pending pause-at-end stops here instead of following LINK. The flag is
                        // cleared, so the next timeout advances normally.
                        if (_pauseEndSentence)
                        {
                            PauseDialogue();
                            _pauseEndSentence = false;
                         
                           
                            return;
                        }



                        // LINK names the next sentence. When SelectSentence returns null, the
                        // dialogue ends.
                        if (dialogue.SelectSentence(_dialogueSentence.LINK) == null)
                        {
                            EndDialogue();
                        }
                    }
                }
                else
                {
                    
                    // Single-sentence playback just stops. Characters are not sent to idle the way
                    // EndDialogue would do it.
                    _playSingle = false;
					_performDialogue = false;
                }
                           
			}
			else if (!_pauseDialogue || _globalTime != _lastTime)
			{
				// Perform this tick's events on all characters
                float time_event = 0.0f;


				// Talk starts when t_initTalk falls between _lastTime and _globalTime, both ends
				// included. With _lastTime 1.00, _globalTime 1.02 and t_initTalk 1.01, it fires on
				// this tick. While paused, this branch runs only if the clock was moved, for
				// example by SetTime.
				time_event = _dialogueSentence.t_initTalk;

                if (time_event >= _lastTime && time_event <= _globalTime)
                {
                    for (int i = 0; i < characters.Count; i++)
                    {
                        // Only the character whose object name equals the sentence's character
                        // speaks. Its clip loads from
                        // Localizations/language/Dubbing/character/fileAudio, and a missing clip
                        // means no talk at all.
                        if (characters[i].name == _dialogueSentence.character)
                        {
                            // Load Audio
                            if (_dialogueSentence.fileAudio != string.Empty)
                            {
                                _clipTalk = (AudioClip)Resources.Load("Localizations/"+dialogue.language+"/Dubbing/" + _dialogueSentence.character + "/" + _dialogueSentence.fileAudio);

                                if (_clipTalk != null)
                                {
                                    characters[i].GetComponent<SkinnedMeshMorphManager>().SetLabialIntensity(_dialogueSentence.labialIntensity);
                                    characters[i].GetComponent<SkinnedMeshMorphManager>().SetTimeBlendLabial(_dialogueSentence.timeblendLabial);
                                    characters[i].GetComponent<SkinnedMeshMorphManager>().Talk(_clipTalk);
                                }
                            }
                        }
                    }
				}
                
                // Controlla eventi della timeline
                for (int i = 0; i < _dialogueSentence.timeline.chars_timeline.Count; i++)
                {
                    // chars_timeline[i] drives characters[i], so the timeline must not have more
                    // entries than the characters list.
                    for (int j = 0; j < _dialogueSentence.timeline.chars_timeline[i].morphs.Count; j++)
                    {
                        time_event = _dialogueSentence.timeline.chars_timeline[i].morphs[j].time;

                        if (time_event >= _lastTime && time_event<= _globalTime)
                        {
                            // The tag names trigger a blink, switch labial off or switch labial
                            // on. Any other name is an expression to blend to. DisableLabialFilter
                            // can force labial off whatever is requested.
                            if (_dialogueSentence.timeline.chars_timeline[i].morphs[j].name == "<BLINK>")
                            {
                                characters[i].GetComponent<SkinnedMeshMorphManager>().Blink(_dialogueSentence.timeline.chars_timeline[i].morphs[j].timeblend, 
                                                                                            _dialogueSentence.timeline.chars_timeline[i].morphs[j].speed);
                            }
                            else
                            if (_dialogueSentence.timeline.chars_timeline[i].morphs[j].name == "<DIS_LAB>")
                            {
                                
                                characters[i].GetComponent<SkinnedMeshMorphManager>().ForceDisableLabial( DisableLabialFilter(true) );
                               
                            }
                            else
                            if (_dialogueSentence.timeline.chars_timeline[i].morphs[j].name == "<EN_LAB>")
                            {
                                
                                characters[i].GetComponent<SkinnedMeshMorphManager>().ForceDisableLabial( DisableLabialFilter(false) );
                                
                            }
                            else
                            {
                                characters[i].GetComponent<SkinnedMeshMorphManager>().PerformExpression(_dialogueSentence.timeline.chars_timeline[i].morphs[j].name,
                                                                                                    _dialogueSentence.timeline.chars_timeline[i].morphs[j].timeblend);
                            }
                        }
                    }

                    // Skeletal and environment animations are skipped while paused, but
                    // expressions still apply when the clock is moved.
                    if (!_pauseDialogue)
                    {
                        for (int j = 0; j < _dialogueSentence.timeline.chars_timeline[i].skanim.Count; j++)
                        {
                            time_event = _dialogueSentence.timeline.chars_timeline[i].skanim[j].time;
                            if (time_event >= _lastTime && time_event <= _globalTime)
                            {
                                characters[i].GetComponent<SkeletalAnimationManager>().PlayAnimation(_dialogueSentence.timeline.chars_timeline[i].skanim[j].name,
                                                                                                    _dialogueSentence.timeline.chars_timeline[i].skanim[j].timeblend,
                                                                                                    _dialogueSentence.timeline.chars_timeline[i].skanim[j].speed);
                            }
                        }
                    }
                }

                // Animazioni di ambiente
                if ( !_pauseDialogue && animManager!=null)
                {
                    for (int i = 0; i < _dialogueSentence.timeline.anims_timeline.Count; i++)
                    {
                        time_event = _dialogueSentence.timeline.anims_timeline[i].time;
                        if (time_event >= _lastTime && time_event <= _globalTime)
                        {
                            animManager.GetComponent<AnimationManager>().PlayAnimation(_dialogueSentence.timeline.anims_timeline[i].name
                                                                                    , _dialogueSentence.timeline.anims_timeline[i].speed);
                        }
                    }
                }


                // The next tick's window starts where this one ended.
                _lastTime = _globalTime;

			}
		}

	}

    /// <summary>
    /// True if any character's talk audio is playing, and false when there are no characters.
    /// </summary>
    public bool CharacterIsTalking()
    {
        for (int i = 0; i < characters.Count; i++)
        {
            if (characters[i].GetComponent<SkinnedMeshMorphManager>().IsTalkAudioPlaying())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// When NoGfxToggle is set, every request becomes true, so labial animation is always disabled.
    /// Otherwise the requested value passes through unchanged.
    /// </summary>
    public bool DisableLabialFilter(bool requestedBool)
    {
        if (PelveTec.AdventureEngine.AdventureConfig.NoGfxToggle)
            return true;

        return requestedBool;
    }


    //-----------------------------------------------------------------------------------------------------------------------------
}
