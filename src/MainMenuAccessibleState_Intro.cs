/*
 * First accessible state. It repeats a spoken prompt and moves to the main menu when two or more
 * touches are held for one second.
 */
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

public class MainMenuAccessibleState_Intro : MainMenuAccessibleState
{
	private bool _ready = false;
	
	private float _accessibilityTriggerTime;
	
	public override void Initialize ()
	{
		base.Initialize ();
        PlayAccessibleToggle();
	}

    private void PlayAccessibleToggle()
    {
        SentenceReader.Self.PlaySentence("_start_audiogame_mobile");

        // Re-arms itself, so the prompt repeats every 20 s while the state lives.
        Timer(20f, PlayAccessibleToggle);

        _ready = true;
    }
	
	public override void CheckChangeState ()
	{
        if (!_ready) return;

		base.CheckChangeState ();
		
		// Time builds up only while at least two fingers stay down, and any frame with fewer
		// fingers resets it; the change fires once 1 s has built up.
		if(Input.touches.Length >= 2)
		{
			_accessibilityTriggerTime += Time.deltaTime;
		}
		else
		{
			_accessibilityTriggerTime = 0;
		}
		
		if(_accessibilityTriggerTime >= 1f)
		{
			ChangeState<MainMenuAccessibleState_Main>();
			_accessibilityTriggerTime = 0;
		}
		
	}
}
