/*
 * Confirms a language choice. OK stores the id on the menu singleton, the sentence reader and the
 * current dubbing, then returns to the main menu; Escape goes back to the language list.
 */
using UnityEngine;

public class MainMenuAccessibleState_LanguageSelection_Modal : MainMenuAccessibleState 
{
	public string selecteLanguageID = string.Empty;
	
	public override void Initialize ()
	{
		base.Initialize ();
		
		// The prompt is deferred by 0.1 s so that selecteLanguageID has been set by the caller
		// before it is read.
		AutomationCommand.AutomationCommandEvent callback = delegate() {
			// Only "ita", "lat" and "eng" have a confirmation sentence; any other id plays
			// nothing.
			switch(selecteLanguageID)
			{
				case "ita":
				{
					SentenceReader.Self.PlaySentence("_confirm_ita_mobile");break;
				}
				case "lat":
				{
					SentenceReader.Self.PlaySentence("_confirm_lat_mobile");break;
				}
				case "eng":
				{
					SentenceReader.Self.PlaySentence("_confirm_eng_mobile");break;
				}
			}
			

		};
		
		Timer(0.1f,callback);
		
	}
	
	public override void CheckChangeState ()
	{
		base.CheckChangeState ();

		if(OnPressEscape())
		{
			ChangeState<MainMenuAccessibleState_LanguageSelection>();
		}
		
		if(OnPressOk())
		{
			Debug.Log("SELECT LANGUAGE="+selecteLanguageID);
			// All three settings take the same id, which keeps the menu, the reader and the
			// dubbing in step.
			MainMenuAccessible.Self.languageID = selecteLanguageID;
			SentenceReader.Self.defaultReaderLang = selecteLanguageID;
			LanguageModes.currentDubbing.SetLangID(selecteLanguageID);
			ChangeState<MainMenuAccessibleState_Main>();
		}
	}
}
