/*
 * Menu element that speaks a fixed sentence id, given at creation, when PlayMyAudio is asked to
 * play its audio.
 */
using UnityEngine;

public class MainMenuAccessibleElement_Standard : MainMenuAccessibleElement 
{
	public string audioID = string.Empty;
	
	/// <summary>
	/// Either override delegate may be null, as every caller shown here passes null for the select
	/// override.
	/// </summary>
	public static MainMenuAccessibleElement_Standard Create(string id_, string label_, string audioID_,MainMenuAccessibleElementDelegate onSelectCallbackOverride_, MainMenuAccessibleElementDelegate onOkCallbackOverride_)
	{
		return new MainMenuAccessibleElement_Standard{ID = id_, label = label_, audioID = audioID_, onSelectCallbackOverride = onSelectCallbackOverride_, onOkCallbackOverride = onOkCallbackOverride_};
	}
	
	public override void PlayMyAudio()
    {
		SentenceReader.Self.PlaySentence(audioID);
	}
}
