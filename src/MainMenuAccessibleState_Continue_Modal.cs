/*
 * Confirmation dialog for continuing a game: Escape returns to the main menu, and OK starts the
 * game from the last accessible save slot.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class MainMenuAccessibleState_Continue_Modal : MainMenuAccessibleState 
{
	protected bool _alreadyLoaded = false;
	
	protected override void InitializeElements ()
	{
		base.InitializeElements ();
        SentenceReader.Self.PlaySentence("_confirm_continue_mobile");
	}
	
	public override void CheckChangeState ()
	{
		base.CheckChangeState ();
		
		if(OnPressEscape())
		{
			ChangeState<MainMenuAccessibleState_Main>();
		}
		
		if(OnPressOk())
		{
			if(!_alreadyLoaded)
			{
				// With 3 accessible saves this gives START+3, the highest slot listed by the load
				// menu, which numbers slots from 1 to Count.
				MainMenuAccessible.Self.slotIndexToLoad = ResourcesManager.SAVESYSTEM_ACCESSIBILITY_STARTSLOT + AdventureAccessibility.GetAccessibleSaveSlots().Count;
				StartAGame();
			}
			
			// Set after the first OK so that later OK presses never call StartAGame again.
			_alreadyLoaded = true;
		}
	}
}
