/*
 * Confirmation dialog for a new game: OK starts a game with slot index 0 and logs it once, and
 * Escape returns to the main menu.
 */
using UnityEngine;

public class MainMenuAccessibleState_NewGame_Modal : MainMenuAccessibleState 
{
	protected bool _alreadyLoaded = false;
	
	protected override void InitializeElements ()
	{
		base.InitializeElements ();

		SentenceReader.Self.PlaySentence(2189);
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
				// Slot 0 is used here for a new game, unlike the START-offset slots used by the
				// continue and load states.
				MainMenuAccessible.Self.slotIndexToLoad = 0;
				StartAGame();
				AdventureAnalytics.Self.LogNewGame("Audiogame");
			}
			
			_alreadyLoaded = true;
		}
	}
}
