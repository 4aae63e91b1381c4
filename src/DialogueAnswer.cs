/*
 * One selectable answer of a sentence: the text ID to show, the LINK to follow, the confidence and
 * event conditions that Dialogue.GetVisibleAnswers checks, and an explored flag that Explore sets
 * and ResetVisibility clears for ExploreOnce answers.
 */
using System.Collections.Generic;

public class DialogueAnswer
{
	public int						IDtext;
	public List<string>				eventsNeeded;
	public List<int>				eventsNeededDBtextID;
	public int						needeConfidence;
	public string					LINK;
	public bool						ExploreOnce;
	public bool						DontNeedEvents; // boolena and / or operator

	private bool					_IsExplored;

	public DialogueAnswer()
	{
		IDtext = -1;
		LINK = string.Empty;
		needeConfidence = 0;
		eventsNeeded = new List<string>();
		eventsNeededDBtextID = new List<int>();
		ExploreOnce = false;
		_IsExplored = false;

		DontNeedEvents = false;
	}

	public void Explore()
	{
		_IsExplored = true;
	}

	public bool IsExplored()
	{
		return _IsExplored;
	}

	public void ResetVisibility()
	{
		_IsExplored = false;
	}
}
