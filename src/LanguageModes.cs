/*
 * A menu option list whose selected value is a language code. It maps that code to an enum and
 * exposes the dubbing, dialogue-text and subtitle settings held by MainMenuOptions.Self as static
 * shortcuts. GetTextLangID chooses the text language by falling back from dialogue text to
 * dubbing, then to subtitles, and finally to "eng", treating the string "NULL" as unset.
 */
using System;
using System.Xml.Serialization;
using PelveTec.AdventureEngine;
using UnityEngine;


public class LanguageModes : MainMenuOptionsList
{

	public enum LOCALIZATION_LANGUAGE
	{
		ITA,
		ENG,
		LAT,
		FRA,
		DEU,
		ESP,
	}

	[XmlIgnore]
	public LOCALIZATION_LANGUAGE selectedLanguage;

	
	//--Get Operations-------------------------------------------------------
	

	[XmlIgnore]
	public static LanguageModes currentDubbing { get { return MainMenuOptions.Self.Localization_Dubbing; }  }
	[XmlIgnore]
	public static LanguageModes currentDialogueText { get { return MainMenuOptions.Self.Localization_DialoguesText; }  }
	[XmlIgnore]
	public static LanguageModes currentSubtitles { get {return MainMenuOptions.Self.Localization_SubTitles; }  }
	[XmlIgnore]
	public static bool isTextOn { get { return MainMenuOptions.Self.Localization_ToggleDialogueText._selectedKeyValue.innerValue != "off"; } }
	[XmlIgnore]
	public static bool isSubtitlesOn { get { return MainMenuOptions.Self.Localization_SubTitles._selectedKeyValue.innerValue != "NULL"; } }
	
	
	
	//--Extends--------------------------------------------------------
	
	protected override void InitSelected()
	{
		base.InitSelected ();
		// The match is case-sensitive, so "ENG", "NULL" or any unknown code all fall back to ITA.
		switch(_selectedKeyValue.innerValue) {
		case "ita": selectedLanguage = LOCALIZATION_LANGUAGE.ITA; break;
		case "eng": selectedLanguage = LOCALIZATION_LANGUAGE.ENG; break;
		case "lat": selectedLanguage = LOCALIZATION_LANGUAGE.LAT; break;
		case "fra": selectedLanguage = LOCALIZATION_LANGUAGE.FRA; break;
		case "deu": selectedLanguage = LOCALIZATION_LANGUAGE.DEU; break;
		case "esp": selectedLanguage = LOCALIZATION_LANGUAGE.ESP; break;
		default: selectedLanguage = LOCALIZATION_LANGUAGE.ITA; break;
		}
	}
	
	//--Methods--------------------------------------------------------
	
	
	public string GetLangID()
	{
		return _selectedKeyValue.innerValue;
	}

	public void SetLangID(string langID) {

		Debug.Log("SET LANG ID=" + langID + "   <---" + StackTraceUtility.ExtractStackTrace());

		// Compares case-insensitively and selects the first match. If nothing matches, selected is
		// left unchanged, and a null langID throws at ToLower.
		int index = 0;
		foreach(MainMenuOptionsKeyValue kv in OptionKeyValues) {
		    if (kv.ValueString.ToLower() == langID.ToLower()) {
				selected = index;
				break;
			}
			index++;
		}

	}

	public bool HasLangID(string langID)
	{
		// Unlike SetLangID this comparison is case-sensitive, so HasLangID("ENG") can be false
		// while SetLangID("ENG") still selects "eng".
		foreach(MainMenuOptionsKeyValue kv in OptionKeyValues) {
			if (kv.ValueString == langID)
				return true;
		}
		return false;
	}
	
	
	//--Statics--------------------------------------------------------
	
	public static string GetTextLangID()
	{
		string langId = LanguageModes.currentDialogueText.GetLangID();
		if (langId == "NULL") langId = LanguageModes.currentDubbing.GetLangID();
		if (langId == "NULL") langId = LanguageModes.currentSubtitles.GetLangID();
		if (langId == "NULL") langId = "eng";

		return langId;
	}
	
}
