/*
 * Confirmation dialog for quitting: Escape returns to the main menu, and OK quits the application.
 */
using UnityEngine;

public class MainMenuAccessibleState_ExitGame_Modal : MainMenuAccessibleState 
{
	protected bool _alreadyLoaded = false;
	
	protected override void InitializeElements ()
	{
		base.InitializeElements ();
        SentenceReader.Self.PlaySentence("_confirm_exitgame_mobile");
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
			Application.Quit();
		}
	}
}
