/*
 * Lists one element per dubbing language option, speaks the menu name, and gives a hint after 2 s.
 * OK opens a confirmation modal for the chosen language, and Escape returns to the main menu.
 */
using UnityEngine;

public class MainMenuAccessibleState_LanguageSelection : MainMenuAccessibleState 
{
	protected override void InitializeElements ()
	{
		foreach( MainMenuOptionsKeyValue keyValue in LanguageModes.currentDubbing.OptionKeyValues)
		{
			// The element id, the label and the language id all come from the option's
			// ValueString.
			AddElement(MainMenuAccessibleElement_Language.Create("Language_"+keyValue.ValueString,"accessibility_"+keyValue.ValueString,keyValue.ValueString,null,null));
		}

		SentenceReader.Self.PlaySentence("_mainmenu_language");
		AutomationCommand.AutomationCommandEvent callback = null;
		callback = delegate() {
			SentenceReader.Self.PlaySentence("_select_languagemenu_mobile");
		};
		
		Timer(2f,callback);	}
	
	public override void CheckChangeState ()
	{
		base.CheckChangeState ();

		if(OnPressEscape())
		{
			ChangeState<MainMenuAccessibleState_Main>();
		}
	}
	
	public override void hOnElementOk (MainMenuAccessibleElement element)
	{
		MainMenuAccessibleElement_Language terget = element as MainMenuAccessibleElement_Language;
		// The language id is assigned to the returned modal state after ChangeState; the modal
		// reads it only inside its delayed callback.
		ChangeState<MainMenuAccessibleState_LanguageSelection_Modal>().selecteLanguageID = terget.langID;
	}
}
