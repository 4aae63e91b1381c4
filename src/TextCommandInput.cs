/*
 * Turns comma-separated localized action text into lists of words. TextCommandAction splits its
 * text on commas into TextCommandActionRule objects, one per alternative. Each rule splits on '%'
 * into IDs, looks each ID up in ResourcesManager for its language and breaks the result into
 * space-separated words, using the ID itself when the lookup is empty. TextCommandCom holds an
 * action ID, up to two element IDs and their parts.
 */
using System;
using System.Collections.Generic;
using PelveTec.AdventureEngine;


public class TextCommandAction
{
	public List<TextCommandActionRule> act_synonyms;
	public string currentLang = "eng";
	public string ID = string.Empty;
	public string action_string = string.Empty;
	public TextCommandAction()
	{
		act_synonyms = new List<TextCommandActionRule>();
	}
	public void ExtractActionSynonyms(string actiontext, bool ignoreFirst = false)
	{
		int firstWord;
		firstWord=0;
		// With ignoreFirst the first comma-separated alternative is skipped.
		if (ignoreFirst)
			firstWord=1;


		act_synonyms.Clear();
		action_string = actiontext;
		string[] alternatives = action_string.Split(',');
		for (int i = firstWord; i < alternatives.Length; i++)
		{
			TextCommandActionRule act_r = new TextCommandActionRule();
			act_r.currentLang = currentLang;
			// The language is copied before ExtractParts because the lookup uses it.
			act_r.action = alternatives[i].Trim();
			act_r.ExtractParts();
			act_synonyms.Add(act_r);
		}
	}
}
public class TextCommandActionRule
{
	public List<string> action_parts;
	public List<string> action_IDs;
	public string currentLang = "eng";
	public string action = string.Empty;
	public TextCommandActionRule()
	{
		action_parts = new List<string>();
		action_IDs = new List<string>();
	}
	public void ExtractParts(string actionrule = "")
	{
		action_IDs.Clear();
		action_parts.Clear();

		// An empty argument keeps the action already set.
		if (actionrule != string.Empty)
			action = actionrule;
		string[] words = action.Split('%');
		for (int i = 0; i < words.Length; i++)
		{
			string word_currentLang_singleALTs=words[i].Trim();
			if (word_currentLang_singleALTs != string.Empty)
			{
				action_IDs.Add(word_currentLang_singleALTs);
				// For example "%OPEN% door" splits into "", "OPEN" and " door"; the empty piece is
				// skipped, and "OPEN" and "door" become IDs that are each looked up.
				string word_currentLang_singleALTs_definition=ResourcesManager.Self.GetText(currentLang, word_currentLang_singleALTs);
				if (word_currentLang_singleALTs_definition == string.Empty)
				{
					// When the lookup is empty the ID itself is split into words; consecutive
					// spaces give empty parts.
					string[] real_words = word_currentLang_singleALTs.Split(' ');
                    for (int k = 0; k < real_words.Length; k++)
                    {
                        action_parts.Add(real_words[k]);
                    }
				}
				else
				{
					string[] real_words = word_currentLang_singleALTs_definition.Split(' ');
					for (int k = 0; k < real_words.Length; k++)
					{
						action_parts.Add(real_words[k]);
					}

				}

			}
		}
	}


}
/// <summary>
/// Stringa che si posso comporre di un action e uno o due elementi 
/// </summary>
public class TextCommandCom
{
	public List<string> parts;
	public string IDaction=string.Empty;
	public string IDlogEl1= string.Empty;
	public string IDlogEl2= string.Empty;
	public TextCommandCom()
	{
		parts=new List<string>();

	}


}
