/*
 * Accessible main menu. On entry it turns on the "ACCESSIBILITY" mode, welcomes the player, and
 * repeats a help prompt. Its elements open the language, new game, continue, load and exit states,
 * and Escape goes back to the intro.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class MainMenuAccessibleState_Main : MainMenuAccessibleState 
{
	private bool _ready = false;
	
	public override void Initialize ()
	{
		// Added before base.Initialize on every entry into this state.
		AdventureConfig.Self.modes.Add("ACCESSIBILITY");
		base.Initialize ();
		
		SentenceReader.Self.PlaySentence("_msg_welcome");
		
		// The first help prompt comes 4 s after the welcome, and PlayHelp then re-arms itself
		// every 20 s.
		Timer(4f,PlayHelp);
	}
	
	protected void PlayHelp()
    {
		SentenceReader.Self.PlaySentence("_select_mainmenu_mobile");
		
		Timer(20f,PlayHelp);
	}
	
	protected override void InitializeElements ()
	{
		base.InitializeElements ();
		AddElement(MainMenuAccessibleElement_Standard.Create("Language","select language","_mainmenu_language",
		   null,
		   delegate() {
				ChangeState<MainMenuAccessibleState_LanguageSelection>();
			})
		);
		
		AddElement(MainMenuAccessibleElement_Standard.Create("NewGame","start a new game","_mainmenu_newgame",
			null,
			delegate() {
				ChangeState<MainMenuAccessibleState_NewGame_Modal>();
			})
		);
		
		// Continue and Load are offered only when accessible saves exist; with none, the menu
		// holds Language, NewGame and Exit only.
		if(AdventureAccessibility.GetAccessibleSaveSlots().Count>0)
		{
			AddElement(MainMenuAccessibleElement_Standard.Create("Continue","continue a game","_mainmenu_continuegame",
				null,
				delegate() {
					ChangeState<MainMenuAccessibleState_Continue_Modal>();
				})
			);
			
			AddElement(MainMenuAccessibleElement_Standard.Create("Load","load a game","_mainmenu_loadgame",
				null,
				delegate() {
					ChangeState<MainMenuAccessibleState_LoadGame>();
				})
			);
		}
		
		AddElement(MainMenuAccessibleElement_Standard.Create("Exit","exit","_mainmenu_exitgame",
			null,
			delegate() {
                ChangeState<MainMenuAccessibleState_ExitGame_Modal>();
			})
		);
	}
	
	public override void CheckChangeState ()
	{
		base.CheckChangeState ();

		if(OnPressEscape())
		{//go back to the intro
			ChangeState<MainMenuAccessibleState_Intro>();
		}
	}
	
	public override void hOnElementSelect (MainMenuAccessibleElement element)
	{
		base.hOnElementSelect (element);
		// Moving to any element cancels all running automation commands without running their
		// callbacks.
		AutomationCommandsManager.instance.DestroyAllRunningCommandsWithoutCallbacks();
	}
}
