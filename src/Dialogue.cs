/*
 * Holds one branching dialogue in memory: its characters, its sentences with their answers, and
 * the list of events recorded while it plays. LoadDialogue fills the lists from an XML text
 * resource. UpdateLocalizedTimeline and LoadSceneObjStatus then attach per-language animation
 * timelines and per-sentence scene object states from two more resources. At runtime StartDialogue
 * and SelectSentence move current_sentence, recording events and confidence and placing scene
 * objects, while GetVisibleAnswers filters the current sentence's answers against that state.
 * Characters must exist before sentences are added, because AddSentence gives each sentence one
 * timeline slot per character present at that moment.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using PelveTec.AdventureEngine;

public class Dialogue
{
	/// <summary>
	/// One character taking part in the dialogue, looked up by prefab_name; the start pose is a
	/// position plus a raw quaternion whose four components LoadDialogue reads one by one from the
	/// XML.
	/// </summary>
	public class DialogueItem
	{
		public string logic_ID;
		public string prefab_name;
		public string prefab_spawn;
		public Vector3 init_pos;
		public Quaternion init_rot;
		public bool fixedPos;

		public DialogueItem()
		{
			Reset();
		}

		public void Reset()
		{
			logic_ID = string.Empty;
			prefab_name = string.Empty;
			prefab_spawn = string.Empty;
			init_pos = Vector3.zero;
			// Euler(0, 0, 0) is the identity rotation.
			init_rot = Quaternion.Euler(0, 0, 0);
			fixedPos = false;
		}
	}

	/// <summary>
	/// Sentence the dialogue is on; set by AddSentence and both SelectSentence overloads, cleared
	/// by CleanDialogue, and read by GetVisibleAnswers, UpdateSceneObjStatus and
	/// FindPreviousSentence.
	/// </summary>
	private DialogueSentence		current_sentence;
	/// <summary>
	/// Resource name of the loaded dialogue; it builds the paths of the dialogue, timeline and
	/// scene-state resources and is passed as a key to ResourcesManager text lookups.
	/// </summary>
	public string					dialogueXml = string.Empty;
	public bool						CanUseInputText; // dialogue

	public bool						ShowFade = true; // dialogue

	public List<DialogueItem>		characters;
	public List<DialogueSentence>   sentences;
	public List<string>				events;
	/// <summary>
	/// Language folder used in the timeline resource path and in every ResourcesManager.GetText
	/// call; the Import methods change it only for the length of one timeline reload.
	/// </summary>
	public string language = "ita"; // the linguistic language.
	/// <summary>
	/// ID_sentence that StartDialogue selects; CleanDialogue empties it and LoadDialogue replaces
	/// it with the root's ID_first attribute.
	/// </summary>
	private string ID_first = "S_start";
	/// <summary>
	/// Running total raised by each selected sentence's bonusConfidence and compared with each
	/// answer's needeConfidence. CleanDialogue leaves it untouched, so it carries over when another
	/// dialogue is loaded into the same object.
	/// </summary>
	private int current_confidence = 0;
	public string scene = string.Empty; // dialogue
	public string nameAnimManager = string.Empty; // dialogue

	// --------------------------------
	public Dialogue()
	{
		characters = new List<DialogueItem>();
		scene = string.Empty;
		sentences = new List<DialogueSentence>();
		events = new List<string>();
	}

	// -----------------------------
	public string GetDialogueID()
	{
		return dialogueXml;
	}

	// -----------------------------
	public int AddCharacter(string prefab_char)
	{
		// Returns the index of the character with this prefab name, appending a new one only when
		// none matches, so repeated calls never duplicate. Only sentences added afterwards get a
		// timeline slot for it, since AddSentence sizes chars_timeline from characters.Count.
		for (int i = 0; i < characters.Count; i++)
		{
			if (characters[i].prefab_name == prefab_char)
				return i;
		}

		DialogueItem c = new DialogueItem();
		c.prefab_name = prefab_char;
		characters.Add(c);

		return characters.Count - 1;
	}

	// -----------------------------
	public void RemoveCharacter(string name)
	{
		// Removes only the first character whose prefab name matches and does nothing when none
		// does; sentence timelines are not touched.
		for (int i = 0; i < characters.Count; i++)
		{
			if (characters[i].prefab_name == name)
			{
				characters.Remove(characters[i]);
				return;
			}
		}
	}

	// -----------------------------
	public void RemoveAllCharacters()
	{
		characters.Clear();
	}

	// -----------------------------
	public DialogueSentence GetCurrentSentence()
	{
		return current_sentence;
	}

	// -----------------------------
	public void SetFirstSentenceID(string IDsentence)
	{
		ID_first = IDsentence;
	}

	// -----------------------------
	public string GetFirstSentenceID()
	{
		return ID_first;
	}

	// -----------------------------
	public int AddSentence(DialogueSentence sentence)
	{
		// generate an ID for the sentence, just a number
		if (sentence._ID == -1)
		{
			// An _ID of -1 asks for a fresh number: nn starts at 0 and goes up by one whenever an
			// existing sentence already uses it, rescanning the whole list each time, so the
			// result is the smallest unused non-negative ID. With sentences 0, 1 and 3 present, nn
			// goes 0, 1, 2 and the new sentence gets _ID 2 and ID_sentence S_2.
			bool found = false;
			int nn = 0;
			while (!found)
			{
				bool b = true;
				for (int i = 0; i < sentences.Count; i++)
				{
					if (sentences[i]._ID == nn)
					{
						b = false;

						nn++;
						break;
					}
				}

				found = b;
			}

			sentence._ID = nn;

			sentence.ID_sentence = "S_" + nn;
		}

		// always first sentence
		if (sentences.Count == 0)
		{
			// Whatever ID it had, the first sentence added to an empty list is renamed S_start,
			// matching the default ID_first; this also renames the first sentence read by
			// LoadDialogue.
			sentence.ID_sentence = "S_start";
		}

		// add the character timelines
		for (int i = 0; i < characters.Count; i++)
		{
			// One empty character timeline per current character is appended to the sentence's own
			// list; UpdateLocalizedTimeline later replaces these slots by index and skips any slot
			// that does not exist.
			DialogueTimeline.CharacterTimeline ct = new DialogueTimeline.CharacterTimeline();
			sentence.timeline.chars_timeline.Add(ct);
		}
		sentences.Add(sentence);

		// The newly added sentence becomes current, and its list index, not its _ID, is returned.
		current_sentence = sentences[sentences.Count - 1];

		return sentences.Count - 1;
	}

	// -----------------------------
	public int AddEvent(string name_event)
	{
		// Events are compared exactly and case-sensitively; an existing name returns its index
		// instead of being added again, unlike SelectSentence, which appends eventActivated
		// without this check.
		for (int i = 0; i < events.Count; i++)
		{
			if (events[i] == name_event)
				return i;
		}

		events.Add(name_event);

		return events.Count - 1;
	}

	// -----------------------------
	public void RemoveAllEvents()
	{
		events.Clear();
	}

	// -----------------------------
	public string[] GetEvents()
	{
		// Copies into a new array, so callers cannot change the internal list through the result.
		string[] ev = new string[events.Count];
		for (int i = 0; i < ev.Length; i++)
		{
			ev[i] = events[i];
		}

		return ev;
	}

	// -----------------------------
	private void CleanDialogue()
	{
		// Empties everything LoadDialogue fills. CanUseInputText and ShowFade keep their previous
		// values unless the next XML carries the matching attributes, and current_confidence is
		// not touched.
		current_sentence = null;
		dialogueXml = string.Empty;

		ID_first = string.Empty;

		characters.Clear();
		sentences.Clear();
		events.Clear();
	}


	// -----------------------------
	public int[] GetVisibleAnswers()
	{
		// Returns indices into current_sentence.answers of the answers that pass, or null, never
		// an empty array, when there is no current sentence, no answers, or none passes. An answer
		// passes when its needeConfidence is at most current_confidence, its event test succeeds,
		// it is not an already explored ExploreOnce answer, and its IDtext has non-empty text in
		// the current language.
		if (current_sentence == null)
			return null;

		if (current_sentence.answers == null)
			return null;

		if (current_sentence.answers.Count == 0)
			return null;

		int[] temp = new int[current_sentence.answers.Count];
		int real_num = 0;

		for (int i = 0; i < current_sentence.answers.Count; i++)
		{
			bool canShow = false;

			if (current_sentence.answers[i].needeConfidence <= current_confidence)
				canShow = true;

			if (canShow)
			{
				bool allEvents = true;
				// needed event
				if (current_sentence.answers[i].DontNeedEvents)
				{
					// With DontNeedEvents set, the answer starts as passing but fails when no
					// events have been recorded yet, or when any entry of either list below
					// matches a recorded event.
					if (events.Count == 0)
						allEvents = false;
					else
					{
						for (int j = 0; j < current_sentence.answers[i].eventsNeededDBtextID.Count; j++)
						{
							bool found = false;
							for (int k = 0; k < events.Count; k++)
							{
								// A required entry may hold several names separated by commas; a
								// name matches an event when both are equal after trimming and
								// lowercasing. For DB entries the text comes from
								// GetText(language, dialogueXml, id), fetched again for each
								// recorded event. An entry "Door, key" matches the event "door"
								// through its first name.
								string[] ev = ResourcesManager.Self.GetText(language, dialogueXml, current_sentence.answers[i].eventsNeededDBtextID[j]).Split(',');
								for (int l = 0; l < ev.Length; l++)
								{
									if (ev[l].Trim().ToLower() == events[k].Trim().ToLower())
									{
										found = true;
										allEvents = false;
										break;
									}
								}

								if (found)
									break;

								// Besides the split names, the whole unsplit entry, lowercased but
								// not trimmed, is also compared with the trimmed, lowercased
								// event.
								if (events[k].Trim().ToLower() == ResourcesManager.Self.GetText(language, dialogueXml, current_sentence.answers[i].eventsNeededDBtextID[j]).ToLower())
								{
									found = true;
									allEvents = false;
									break;
								}
							}

							if (found)
								break;
						}

						for (int j = 0; j < current_sentence.answers[i].eventsNeeded.Count; j++)
						{
							bool found = false;
							for (int k = 0; k < events.Count; k++)
							{
								string[] ev = current_sentence.answers[i].eventsNeeded[j].Split(',');
								for (int l = 0; l < ev.Length; l++)
								{
									if (ev[l].Trim().ToLower() == events[k].Trim().ToLower())
									{
										found = true;
										allEvents = false;
										break;
									}
								}

								if (found)
									break;

								if (events[k].Trim().ToLower() == current_sentence.answers[i].eventsNeeded[j].ToLower())
								{
									found = true;
									allEvents = false;
									break;
								}
							}

							if (found)
								break;
						}
					}
				}
				else
				{
					// Without DontNeedEvents, every entry of eventsNeededDBtextID must match some
					// recorded event; the first unmatched entry sets allEvents false and ends the
					// loop. An empty list leaves allEvents true.
					for (int j = 0; j < current_sentence.answers[i].eventsNeededDBtextID.Count; j++)
					{
						bool found = false;
						for (int k = 0; k < events.Count; k++)
						{
							string[] ev = ResourcesManager.Self.GetText(language, dialogueXml, current_sentence.answers[i].eventsNeededDBtextID[j]).Split(',');
							for (int l = 0; l < ev.Length; l++)
							{
								if (ev[l].Trim().ToLower() == events[k].Trim().ToLower())
								{
									found = true;
									allEvents = true;
									break;
								}
							}

							if (found)
								break;

							if (events[k].Trim().ToLower() == ResourcesManager.Self.GetText(language, dialogueXml, current_sentence.answers[i].eventsNeededDBtextID[j]).ToLower())
							{
								found = true;
								allEvents = true;
								break;
							}
						}

						if (!found)
						{
							allEvents = false;
							break;
						}
					}

					// The plain-name list is tried only when the localized entries failed, under
					// the same all-must-match rule, so the answer passes when either list is fully
					// matched.
					if (!allEvents)
					{
						for (int j = 0; j < current_sentence.answers[i].eventsNeeded.Count; j++)
						{
							bool found = false;
							for (int k = 0; k < events.Count; k++)
							{
								string[] ev = current_sentence.answers[i].eventsNeeded[j].Split(',');
								for (int l = 0; l < ev.Length; l++)
								{
									if (ev[l].Trim().ToLower() == events[k].Trim().ToLower())
									{
										found = true;
										allEvents = true;
										break;
									}
								}

								if (found)
									break;

								if (events[k].Trim().ToLower() == current_sentence.answers[i].eventsNeeded[j].ToLower())
								{
									found = true;
									allEvents = true;
									break;
								}
							}

							if (!found)
							{
								allEvents = false;
								break;
							}
						}
					}

				}

				if (allEvents)
				{
					// explore once

					if (current_sentence.answers[i].ExploreOnce && current_sentence.answers[i].IsExplored())
						continue;

					// local language
					if (ResourcesManager.Self.GetText(language, current_sentence.answers[i].IDtext) == string.Empty)
						continue;

					// everithing is ok
					temp[real_num] = i;
					real_num++;
				}
			}

		}

		// find
		if (real_num > 0)
		{
			// temp was sized for every answer but only its first real_num slots are filled, so
			// they are copied into an array of exact length. If, of answers 0 to 3, only 1 and 3
			// pass, the result is [1, 3].
			int[] use = new int[real_num];

			for (int i = 0; i < real_num; i++)
			{
				use[i] = temp[i];
			}

			return use;
		}

		return null;
	}

	// -----------------------------
	public void ResetAnswerVisibility()
	{
		// Clears the explored flag of every answer in every sentence, so ExploreOnce answers pass
		// GetVisibleAnswers again.
		for (int i = 0; i < sentences.Count; i++)
		{
			for (int j = 0; j < sentences[i].answers.Count; j++)
			{
				sentences[i].answers[j].ResetVisibility();

			}
		}
	}

	// -----------------------------
	private void ReleaseTimelines()
	{
		// Empties each character's morphs and skanim lists, then drops the character and anim
		// timelines of every sentence; the sentences themselves stay in the list.
		for (int i = 0; i < sentences.Count; i++)
		{
			for (int j = 0; j < sentences[i].timeline.chars_timeline.Count; j++)
			{
				sentences[i].timeline.chars_timeline[j].morphs.Clear();
				sentences[i].timeline.chars_timeline[j].skanim.Clear();
			}

			sentences[i].timeline.chars_timeline.Clear();
			sentences[i].timeline.anims_timeline.Clear();
		}
	}

	// -------------------------------
	// LoadDialogue
	public bool LoadDialogue(string loadfile)
	{
		// An empty name fails before anything is cleared. After CleanDialogue the old state is
		// gone, so a later failure such as a missing resource leaves an empty dialogue whose
		// dialogueXml already holds the new name.
		if (loadfile == string.Empty)
			return false;
		
		CleanDialogue();
		
		dialogueXml = loadfile;

		XmlDocument xmlDoc = null;

		string path_res = "Dialogues/" + dialogueXml;
		// Resources.Load returns null when no asset exists at Dialogues/<name>, and the load then
		// fails.
		TextAsset dialogueRes = (TextAsset)Resources.Load(path_res);
		if (dialogueRes == null)
			return false;
		xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(dialogueRes.text);

		// FirstChild is used as the root. id_scene, id_anim_manager and ID_first are required,
		// since a missing attribute makes the indexer return null and the Value access throw;
		// canUseInputText and showFade are optional and only the text 1 counts as true.
		XmlNode root = xmlDoc.FirstChild;

		scene = root.Attributes["id_scene"].Value;
		nameAnimManager = root.Attributes["id_anim_manager"].Value;
		ID_first = root.Attributes["ID_first"].Value;

		// can use input text patch
		if (root.Attributes["canUseInputText"] != null)
		{
			if (root.Attributes["canUseInputText"].Value == "1")
				CanUseInputText = true;
			else
				CanUseInputText = false;
		}

		if (root.Attributes["showFade"] != null)
		{
			if (root.Attributes["showFade"].Value == "1")
				ShowFade = true;
			else
				ShowFade = false;
		}

		// load characters
		characters.Clear();

		// Root children are read by position, not by element name: child 0 lists characters and
		// child 1 lists sentences.
		for (int i = 0; i < root.ChildNodes[0].ChildNodes.Count; i++)
		{
			DialogueItem c = new DialogueItem();

			c.prefab_name = root.ChildNodes[0].ChildNodes[i].Attributes["name_prefab"].Value;
			c.logic_ID = root.ChildNodes[0].ChildNodes[i].Attributes["logic_ID"].Value;
			if (root.ChildNodes[0].ChildNodes[i].Attributes["fixedPos"].Value == "1")
				c.fixedPos = true;
			else
				c.fixedPos = false;
			
			c.prefab_spawn = root.ChildNodes[0].ChildNodes[i].Attributes["spawn_prefab"].Value;
			// Decimals are parsed with the invariant culture, so a value like 1.5 reads the same
			// under any system locale; rx to rw go straight into the quaternion and are not
			// converted from Euler angles.
			c.init_pos.x = (float)System.Convert.ToDouble(root.ChildNodes[0].ChildNodes[i].Attributes["px"].Value, System.Globalization.CultureInfo.InvariantCulture);
			c.init_pos.y = (float)System.Convert.ToDouble(root.ChildNodes[0].ChildNodes[i].Attributes["py"].Value, System.Globalization.CultureInfo.InvariantCulture);
			c.init_pos.z = (float)System.Convert.ToDouble(root.ChildNodes[0].ChildNodes[i].Attributes["pz"].Value, System.Globalization.CultureInfo.InvariantCulture);
			c.init_rot.x = (float)System.Convert.ToDouble(root.ChildNodes[0].ChildNodes[i].Attributes["rx"].Value, System.Globalization.CultureInfo.InvariantCulture);
			c.init_rot.y = (float)System.Convert.ToDouble(root.ChildNodes[0].ChildNodes[i].Attributes["ry"].Value, System.Globalization.CultureInfo.InvariantCulture);
			c.init_rot.z = (float)System.Convert.ToDouble(root.ChildNodes[0].ChildNodes[i].Attributes["rz"].Value, System.Globalization.CultureInfo.InvariantCulture);
			c.init_rot.w = (float)System.Convert.ToDouble(root.ChildNodes[0].ChildNodes[i].Attributes["rw"].Value, System.Globalization.CultureInfo.InvariantCulture);

			characters.Add(c);
		}

		// load sentences
		sentences.Clear();

		for (int i = 0; i < root.ChildNodes[1].ChildNodes.Count; i++)
		{
			DialogueSentence sentence = new DialogueSentence();

			// Integers go through Convert.ToInt32 and throw on non-numeric text. The sentence
			// keeps the _ID from the file, so AddSentence generates one only when the file says
			// -1.
			sentence._ID = System.Convert.ToInt32(root.ChildNodes[1].ChildNodes[i].Attributes["ID"].Value);
			sentence.ID_sentence = root.ChildNodes[1].ChildNodes[i].Attributes["ID_sentence"].Value;
			sentence.character = root.ChildNodes[1].ChildNodes[i].Attributes["char"].Value;
			sentence.IDtext = System.Convert.ToInt32(root.ChildNodes[1].ChildNodes[i].Attributes["IDtext"].Value);
			sentence.fileAudio = root.ChildNodes[1].ChildNodes[i].Attributes["audiofile"].Value;
			sentence.LINK = root.ChildNodes[1].ChildNodes[i].Attributes["LINK"].Value;
			sentence.bonusConfidence = System.Convert.ToInt32(root.ChildNodes[1].ChildNodes[i].Attributes["BonusConfidence"].Value);
			sentence.priority = System.Convert.ToInt32(root.ChildNodes[1].ChildNodes[i].Attributes["priority"].Value);
			sentence.neededConfidence = System.Convert.ToInt32(root.ChildNodes[1].ChildNodes[i].Attributes["neededConfidence"].Value);

			string val = string.Empty;

			val = root.ChildNodes[1].ChildNodes[i].Attributes["needLessConf"].Value;
			if (val == "1")
				sentence.needLessConfidence = true;
			else
				sentence.needLessConfidence = false;

			val = root.ChildNodes[1].ChildNodes[i].Attributes["needMoreConf"].Value;
			if (val == "1")
				sentence.needMoreConfidence = true;
			else
				sentence.needMoreConfidence = false;

			// notJump and resetDialogueEvents are optional; when absent, the sentence keeps the
			// values it had after construction.
			if (root.ChildNodes[1].ChildNodes[i].Attributes["notJump"] != null)
			{
				val = root.ChildNodes[1].ChildNodes[i].Attributes["notJump"].Value;
				if (val == "1")
					sentence.notJumpable = true;
				else
					sentence.notJumpable = false;
			}

			if (root.ChildNodes[1].ChildNodes[i].Attributes["resetDialogueEvents"] != null)
			{
				val = root.ChildNodes[1].ChildNodes[i].Attributes["resetDialogueEvents"].Value;
				if (val == "1")
					sentence.resetDialogueEvents = true;
				else
					sentence.resetDialogueEvents = false;
			}

			sentence.eventActivated = root.ChildNodes[1].ChildNodes[i].Attributes["eventActivated"].Value;
			sentence.t_initTalk = (float)System.Convert.ToDouble(root.ChildNodes[1].ChildNodes[i].Attributes["t_init_talk"].Value, System.Globalization.CultureInfo.InvariantCulture);
			sentence.timeout = (float)System.Convert.ToDouble(root.ChildNodes[1].ChildNodes[i].Attributes["timeout"].Value, System.Globalization.CultureInfo.InvariantCulture);
			sentence.timeblendLabial = (float)System.Convert.ToDouble(root.ChildNodes[1].ChildNodes[i].Attributes["timeblendLabial"].Value, System.Globalization.CultureInfo.InvariantCulture);
			sentence.labialIntensity = (float)System.Convert.ToDouble(root.ChildNodes[1].ChildNodes[i].Attributes["labialIntensity"].Value, System.Globalization.CultureInfo.InvariantCulture);

			// Within a sentence node, child 0 lists answers and child 1 lists needed events;
			// within an answer node, child 0 lists that answer's events.
			for (int j = 0; j < root.ChildNodes[1].ChildNodes[i].ChildNodes[0].ChildNodes.Count; j++)
			{
				DialogueAnswer a = new DialogueAnswer();

				a.IDtext = System.Convert.ToInt32(root.ChildNodes[1].ChildNodes[i].ChildNodes[0].ChildNodes[j].Attributes["IDtext"].Value);
				a.LINK = root.ChildNodes[1].ChildNodes[i].ChildNodes[0].ChildNodes[j].Attributes["LINK"].Value;
				a.needeConfidence = System.Convert.ToInt32(root.ChildNodes[1].ChildNodes[i].ChildNodes[0].ChildNodes[j].Attributes["neededConfindence"].Value);

				val = root.ChildNodes[1].ChildNodes[i].ChildNodes[0].ChildNodes[j].Attributes["exploreOnce"].Value;
				if (val == "1")
					a.ExploreOnce = true;
				else
					a.ExploreOnce = false;

				// patch
				if (root.ChildNodes[1].ChildNodes[i].ChildNodes[0].ChildNodes[j].Attributes["dontNeedEvents"] != null)
				{
					val = root.ChildNodes[1].ChildNodes[i].ChildNodes[0].ChildNodes[j].Attributes["dontNeedEvents"].Value;
					if (val == "1")
						a.DontNeedEvents = true;
					else
						a.DontNeedEvents = false;
				}

				for (int k = 0; k < root.ChildNodes[1].ChildNodes[i].ChildNodes[0].ChildNodes[j].ChildNodes[0].ChildNodes.Count; k++)
				{
					// Each event adds one name and one DB text ID, -1 when iddb is absent, so
					// eventsNeeded and eventsNeededDBtextID keep the same length and order.
					string ev = root.ChildNodes[1].ChildNodes[i].ChildNodes[0].ChildNodes[j].ChildNodes[0].ChildNodes[k].Attributes["name"].Value;
					a.eventsNeeded.Add(ev);

					if (root.ChildNodes[1].ChildNodes[i].ChildNodes[0].ChildNodes[j].ChildNodes[0].ChildNodes[k].Attributes["iddb"] != null)
					{
						string ev2 = root.ChildNodes[1].ChildNodes[i].ChildNodes[0].ChildNodes[j].ChildNodes[0].ChildNodes[k].Attributes["iddb"].Value;
						a.eventsNeededDBtextID.Add(System.Convert.ToInt32(ev2));
					}
					else
					{
						a.eventsNeededDBtextID.Add(-1);
					}


				}

				sentence.answers.Add(a);
			}

			for (int j = 0; j < root.ChildNodes[1].ChildNodes[i].ChildNodes[1].ChildNodes.Count; j++)
			{
				string ev = root.ChildNodes[1].ChildNodes[i].ChildNodes[1].ChildNodes[j].Attributes["name"].Value;
				
				sentence.neededEvents.Add(ev);
			}

			// Going through AddSentence makes each sentence current in turn, so after the loop
			// current_sentence is the last one read, not the first.
			AddSentence(sentence);
		}

		// Both follow-up loads need the finished sentence list; their results are ignored, so a
		// missing timeline or scene-state resource still gives true.
		UpdateLocalizedTimeline();
		LoadSceneObjStatus();

		return true;
	}

	// -------------------------------
	public bool ImportAllTLFromLang(string lang)
	{
		// Reloads every sentence's timeline from another language's file by swapping language only
		// around the call, so later text lookups keep the original language while the timelines
		// now come from lang.
		bool reuslt = false;

		string prevLang = language;

		language = lang;

		reuslt = UpdateLocalizedTimeline();

		language = prevLang;

		return reuslt;
	}

	// -------------------------------
	public bool ImportSelectedTLFromLang(int _IDsentence, string lang)
	{
		// Finds the list position of the sentence with this _ID, returning false when none has it,
		// and reloads only that position's timeline from lang.
		bool reuslt = false;
		
		string prevLang = language;

		int idEs = -1;
		for (int i = 0; i < sentences.Count; i++)
		{
			if (sentences[i]._ID == _IDsentence)
			{
				idEs = i;
				break;
			}
		}

		if (idEs == -1)
			return false;

		language = lang;

		reuslt = UpdateLocalizedTimeline(idEs);
		
		language = prevLang;
		
		return reuslt;
	}

	// -------------------------------
	public bool UpdateLocalizedTimeline(int index_sentence = -1)
	{
		// Reads Localizations/<language>/Dialogues/TL_<dialogueXml> and pairs its child nodes with
		// sentences by position, not by ID; count or ID mismatches only log a warning and loading
		// goes on up to the shorter of the two. An index_sentence of -1 updates all sentences, any
		// other value only that list position. Returns false only when the resource is missing;
		// malformed content throws.
		XmlDocument xmlDoc = null;

		string path_res = "Localizations/" + language + "/Dialogues/TL_" + dialogueXml;
		TextAsset dialogueRes = (TextAsset)Resources.Load(path_res);
		if (dialogueRes == null)
			return false;
		xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(dialogueRes.text);

		XmlNode root = xmlDoc.FirstChild;
		
		if (root.ChildNodes.Count > sentences.Count)
		{
			Debug.LogWarning("Timeline file not correct! (different num sentences)");
		}
		
		// load timelines
		for (int i = 0; i < root.ChildNodes.Count && i < sentences.Count; i++)
		{
			if (index_sentence != -1)
			{
				if (i != index_sentence)
					continue;
			}

			// ID sentence
			int _ID = System.Convert.ToInt32(root.ChildNodes[i].Attributes["ID"].Value);
			if (_ID != sentences[i]._ID)
			{
				Debug.LogWarning("Timeline file not correct! (different sentence ID)");
			}
			
			XmlNode stimeline = root.ChildNodes[i].ChildNodes[0];
			
			int num_chars = stimeline.ChildNodes.Count;
			
			// num characters
			if (num_chars != characters.Count)
			{
				Debug.LogWarning("Timeline file not correct! (different num characters)");
			}

			// The timeout from the timeline file replaces the one read from the dialogue XML.
			sentences[i].timeout = System.Convert.ToSingle(root.ChildNodes[i].Attributes["timeout"].Value, System.Globalization.CultureInfo.InvariantCulture);
			
			// load all characters
			for (int j = 0; j < num_chars && j < characters.Count && j < sentences[i].timeline.chars_timeline.Count; j++)
			{
				// Only slots within all three counts are replaced: file character nodes,
				// characters, and the sentence's chars_timeline entries. Each replacement is a
				// fresh timeline, so earlier morphs and skanim data for that slot are dropped,
				// while slots beyond that range keep their content.
				DialogueTimeline.CharacterTimeline character_timeline = new DialogueTimeline.CharacterTimeline();
				string namechar = stimeline.ChildNodes[j].Attributes["namechar"].Value;
				
				// different character
				if (characters[j].prefab_name != namechar)
				{
					Debug.LogWarning("Timeline file not correct! (different name character)");
				}
				
				// Child 0 of a character node lists morph actions and child 1 lists skanim
				// actions; both carry name, time, timeblend and speed.
				XmlNode scharacter = stimeline.ChildNodes[j].ChildNodes[0];
				
				int num_morphs = scharacter.ChildNodes.Count;
				for (int k = 0; k < num_morphs; k++)
				{
					DialogueTimeline.TimelineAction timeline_action = new DialogueTimeline.TimelineAction();
					
					timeline_action.name = scharacter.ChildNodes[k].Attributes["name"].Value;
					timeline_action.time = System.Convert.ToSingle(scharacter.ChildNodes[k].Attributes["time"].Value, System.Globalization.CultureInfo.InvariantCulture);
					timeline_action.timeblend = System.Convert.ToSingle(scharacter.ChildNodes[k].Attributes["timeblend"].Value, System.Globalization.CultureInfo.InvariantCulture);
					timeline_action.speed = System.Convert.ToSingle(scharacter.ChildNodes[k].Attributes["speed"].Value, System.Globalization.CultureInfo.InvariantCulture);
					character_timeline.morphs.Add(timeline_action);
				}

				XmlNode sanims = stimeline.ChildNodes[j].ChildNodes[1];
				int num_anims = sanims.ChildNodes.Count;
				for (int k = 0; k < num_anims; k++)
				{
					DialogueTimeline.TimelineAction timeline_action = new DialogueTimeline.TimelineAction();
					
					timeline_action.name = sanims.ChildNodes[k].Attributes["name"].Value;
					timeline_action.time = System.Convert.ToSingle(sanims.ChildNodes[k].Attributes["time"].Value, System.Globalization.CultureInfo.InvariantCulture);
					timeline_action.timeblend = System.Convert.ToSingle(sanims.ChildNodes[k].Attributes["timeblend"].Value, System.Globalization.CultureInfo.InvariantCulture);
					timeline_action.speed = System.Convert.ToSingle(sanims.ChildNodes[k].Attributes["speed"].Value, System.Globalization.CultureInfo.InvariantCulture);
					character_timeline.skanim.Add(timeline_action);
				}

				sentences[i].timeline.chars_timeline[j] = character_timeline;
			}
			
			// anims
			sentences[i].timeline.anims_timeline.Clear();
			// Child 1 of the sentence node holds the sentence-wide anims, which are cleared and
			// fully reloaded; they carry no timeblend.
			XmlNode anim_timelines = root.ChildNodes[i].ChildNodes[1];
			for (int j = 0; j < anim_timelines.ChildNodes.Count; j++)
			{
				DialogueTimeline.TimelineAction timeline_action = new DialogueTimeline.TimelineAction();
				
				timeline_action.name = anim_timelines.ChildNodes[j].Attributes["name"].Value;
				timeline_action.time = System.Convert.ToSingle(anim_timelines.ChildNodes[j].Attributes["time"].Value, System.Globalization.CultureInfo.InvariantCulture);
				timeline_action.speed = System.Convert.ToSingle(anim_timelines.ChildNodes[j].Attributes["speed"].Value, System.Globalization.CultureInfo.InvariantCulture);
				sentences[i].timeline.anims_timeline.Add(timeline_action);
			}
		}

		return true;
	}

	// -----------------------------
	private bool LoadSceneObjStatus()
	{
		// Reads Dialogues/DialogueSceneST/<dialogueXml>_sceneST and attaches object states to
		// sentences by _ID, so every sentence sharing that _ID gets its own entries. A missing
		// resource returns false before the clearing step, so older sceneObjs stay.
		XmlDocument xmlDoc = null;

		string path_res = "Dialogues/DialogueSceneST/" + dialogueXml + "_sceneST";
		TextAsset dialogueRes = (TextAsset)Resources.Load(path_res);
		if (dialogueRes == null)
			return false;
		xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(dialogueRes.text);
		XmlNode root = xmlDoc.FirstChild;

		// clear!
		for (int i = 0; i < sentences.Count; i++)
		{
			sentences[i].sceneObjs.Clear();
		}

		for (int i = 0; i < root.ChildNodes.Count; i++)
		{
			int _ID = System.Convert.ToInt32(root.ChildNodes[i].Attributes["ID"].Value);

			for (int j = 0; j < sentences.Count; j++)
			{
				if (sentences[j]._ID == _ID)
				{
					for (int o = 0; o < root.ChildNodes[i].ChildNodes.Count; o++)
					{
						DialogueSceneObjStatus dsob = new DialogueSceneObjStatus();
						dsob.nameObject = root.ChildNodes[i].ChildNodes[o].Attributes["name"].Value;

						// Each flag is true only for the text 1; positions and rotations are
						// parsed with the invariant culture, and rotations are Euler angles.
						dsob.changePosition = false;
						if (root.ChildNodes[i].ChildNodes[o].Attributes["changePos"].Value == "1")
							dsob.changePosition = true;

						dsob.position.x = System.Convert.ToSingle(root.ChildNodes[i].ChildNodes[o].Attributes["posX"].Value, System.Globalization.CultureInfo.InvariantCulture);
						dsob.position.y = System.Convert.ToSingle(root.ChildNodes[i].ChildNodes[o].Attributes["posY"].Value, System.Globalization.CultureInfo.InvariantCulture);
						dsob.position.z = System.Convert.ToSingle(root.ChildNodes[i].ChildNodes[o].Attributes["posZ"].Value, System.Globalization.CultureInfo.InvariantCulture);

						dsob.rotation.x = System.Convert.ToSingle(root.ChildNodes[i].ChildNodes[o].Attributes["rotX"].Value, System.Globalization.CultureInfo.InvariantCulture);
						dsob.rotation.y = System.Convert.ToSingle(root.ChildNodes[i].ChildNodes[o].Attributes["rotY"].Value, System.Globalization.CultureInfo.InvariantCulture);
						dsob.rotation.z = System.Convert.ToSingle(root.ChildNodes[i].ChildNodes[o].Attributes["rotZ"].Value, System.Globalization.CultureInfo.InvariantCulture);

						dsob.nameLink = root.ChildNodes[i].ChildNodes[o].Attributes["nameLink"].Value;

						dsob.linkPosition.x = System.Convert.ToSingle(root.ChildNodes[i].ChildNodes[o].Attributes["posXLink"].Value, System.Globalization.CultureInfo.InvariantCulture);
						dsob.linkPosition.y = System.Convert.ToSingle(root.ChildNodes[i].ChildNodes[o].Attributes["posYLink"].Value, System.Globalization.CultureInfo.InvariantCulture);
						dsob.linkPosition.z = System.Convert.ToSingle(root.ChildNodes[i].ChildNodes[o].Attributes["posZLink"].Value, System.Globalization.CultureInfo.InvariantCulture);
						
						dsob.linkRotation.x = System.Convert.ToSingle(root.ChildNodes[i].ChildNodes[o].Attributes["rotXLink"].Value, System.Globalization.CultureInfo.InvariantCulture);
						dsob.linkRotation.y = System.Convert.ToSingle(root.ChildNodes[i].ChildNodes[o].Attributes["rotYLink"].Value, System.Globalization.CultureInfo.InvariantCulture);
						dsob.linkRotation.z = System.Convert.ToSingle(root.ChildNodes[i].ChildNodes[o].Attributes["rotZLink"].Value, System.Globalization.CultureInfo.InvariantCulture);

						dsob.visible = false;
						dsob.resetObj = false;
						if (root.ChildNodes[i].ChildNodes[o].Attributes["visible"].Value == "1")
							dsob.visible = true;
						if (root.ChildNodes[i].ChildNodes[o].Attributes["resetobj"].Value == "1")
							dsob.resetObj = true;

						// save initial value object in the scene
						if( GameObject.Find(dsob.nameObject) != null)
						{
							// The object's current pose and renderer state are saved at load time
							// so that a resetObj entry can later put it back; when no object of
							// that name is found, these start values are not set.
							dsob.startPosition = GameObject.Find(dsob.nameObject).transform.position;
							dsob.startRotation = GameObject.Find(dsob.nameObject).transform.rotation.eulerAngles;
							dsob.startVisibility = GameObject.Find(dsob.nameObject).transform.renderer != null && GameObject.Find(dsob.nameObject).transform.renderer.enabled;
						}

						sentences[j].sceneObjs.Add(dsob);
					}
				}
			}
		}

		return true;
	}

	// -----------------------------
	public DialogueSentence StartDialogue()
	{
		// Goes through the string overload, so selecting the first sentence also records its
		// event, adds its confidence and applies its scene objects; returns null when no sentence
		// with ID_first has all its needed events.
		return SelectSentence(ID_first);
	}

	// -----------------------------
	public DialogueSentence SelectSentence(int ID)
	{
		// Selects by numeric _ID without the string overload's side effects: no event check, no
		// events or confidence change, no scene update. With no match it returns the unchanged
		// current sentence, which may be null.
		for (int i = 0; i < sentences.Count; i++)
		{
			if (sentences[i]._ID == ID)
			{
				current_sentence = sentences[i];
				return current_sentence;
			}
		}

		return current_sentence;
	}

	// -----------------------------
	private void UpdateSceneObjStatus()
	{
		// Applies the current sentence's scene-object entries and needs current_sentence to be
		// set; objects not found by name are skipped. A resetObj entry restores the visibility
		// and, with changePosition, the pose saved by LoadSceneObjStatus; any other entry applies
		// its own visibility and world pose.
		GameObject go = null;
		for (int i = 0; i < current_sentence.sceneObjs.Count; i++)
		{
			go = GameObject.Find(current_sentence.sceneObjs[i].nameObject);

			if (go != null)
			{
				if (current_sentence.sceneObjs[i].resetObj)
				{
					if (go.renderer != null)
						go.renderer.enabled = current_sentence.sceneObjs[i].startVisibility;

					go.transform.parent = null;	// always at null
					
					// to safest position
					if (current_sentence.sceneObjs[i].changePosition)
					{
						go.transform.position = current_sentence.sceneObjs[i].startPosition;
						go.transform.rotation = Quaternion.Euler(current_sentence.sceneObjs[i].startRotation);
					}
				}
				else
				{
					go.transform.parent = null;	// always at null

					if (go.renderer != null)
						go.renderer.enabled = current_sentence.sceneObjs[i].visible;

					if (current_sentence.sceneObjs[i].changePosition)
					{
						go.transform.position = current_sentence.sceneObjs[i].position;
						go.transform.rotation = Quaternion.Euler(current_sentence.sceneObjs[i].rotation);
					}

					// When the link object exists, the object is parented to it and the local pose
					// overrides the world pose set just above.
					if (current_sentence.sceneObjs[i].nameLink != string.Empty)
					{
						if (GameObject.Find(current_sentence.sceneObjs[i].nameLink) != null)
						{
							go.transform.parent = GameObject.Find(current_sentence.sceneObjs[i].nameLink).transform;
							go.transform.localPosition = current_sentence.sceneObjs[i].linkPosition;
							go.transform.localRotation = Quaternion.Euler(current_sentence.sceneObjs[i].linkRotation);
						}
					}
				}
			}
		}
	}

	// -----------------------------
	public int GetSentenceIndex(int ID)
	{
		// Maps a numeric _ID to its list index, or -1 when no sentence has it; with duplicate IDs
		// the first wins.
		for (int i = 0; i < sentences.Count; i++)
		{
			if (sentences[i]._ID == ID)
			{
				return i;
			}
		}
		
		return -1;
	}

	// -----------------------------
	public string FindPreviousSentence()
	{
		// Scans in list order for a sentence leading to the current one: the first with an answer
		// whose LINK equals current_sentence.ID_sentence, or whose own LINK does, is returned by
		// ID_sentence. In the answer case that sentence's answers first get their explored flags
		// cleared. Returns an empty string when nothing links here; current_sentence must be set.
		for (int i = 0; i < sentences.Count; i++)
		{
			if (sentences[i].answers != null)
			{
				for (int j = 0; j < sentences[i].answers.Count; j++)
				{
					if (sentences[i].answers[j].LINK == current_sentence.ID_sentence)
					{
						for (int k = 0; k < sentences[i].answers.Count; k++)
						{
							sentences[i].answers[k].ResetVisibility();
						}
						
						return sentences[i].ID_sentence;
					}
				}
			}
			
			if (sentences[i].LINK == current_sentence.ID_sentence)
				return sentences[i].ID_sentence;
		}
		
		return string.Empty;
	}

	// -----------------------------
	public DialogueSentence SelectSentence(string IDsentence)
	{
		// Several sentences may share an ID_sentence. Among those whose neededEvents are all
		// recorded, compared exactly and case-sensitively, the lowest priority value wins and ties
		// keep the earlier one. res starts at 100000000, so a priority at or above that is never
		// chosen. Two S_5 sentences with priorities 3 and 1 and met events give the one with
		// priority 1.
		bool found = false;
		int res = 100000000;
		
		for (int i = 0; i < sentences.Count; i++)
		{
			if (sentences[i].ID_sentence == IDsentence)
			{
				bool b = true;
				for (int j = 0; j < sentences[i].neededEvents.Count; j++)
				{
					bool c = false;
					for (int k = 0; k < events.Count; k++)
					{
						if (events[k] == sentences[i].neededEvents[j])
						{
							c = true;
							break;
						}
					}

					if (!c)
					{
						b = false;
						break;
					}
				}

				// give up?
				if (!b)
					continue;

				// priority
				if (res > sentences[i].priority)
				{
					res = sentences[i].priority;
					current_sentence = sentences[i];
					found = true;




					

				}
			}
		}
		
		// Side effects happen only on a match; with none, null is returned and current_sentence
		// stays as it was. Events are cleared before eventActivated is added, so a resetting
		// sentence still leaves its own event recorded.
		if (found)
		{
			// restart events
			if (current_sentence.resetDialogueEvents)
			{
				events.Clear();
			}

			// new event
			if (current_sentence.eventActivated != string.Empty)
				events.Add(current_sentence.eventActivated);

			// confidence
			if (current_sentence.bonusConfidence != 0)
				current_confidence += current_sentence.bonusConfidence;

			UpdateSceneObjStatus();
			return current_sentence;
		}
		
		return null;
	}
}
