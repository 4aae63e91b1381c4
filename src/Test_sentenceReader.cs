/*
 * Drives the assigned reader from inspector toggles. Each frame compares play and play_saving with
 * private copies, so flipping either flag in either direction triggers exactly one call. A
 * non-empty descriptive ID takes precedence over the numeric ID, and a non-empty save name over
 * the separate date, time and percent fields.
 */
using System;
using System.Runtime;
using System.Xml.Serialization;
using UnityEngine;
using Object = UnityEngine.Object;

public class Test_sentenceReader : MonoBehaviour
{
	public SentenceReader reader;
	
	public int ID_string_To_parse;
	public string descriptive_ID_string_to_parse = string.Empty;
	public bool play;
	private bool _play;
	
	public bool play_saving;
	private bool _play_saving;
	
	public string lang = "ita";
	public int giorno = 13;
	public int mese = 3;
	public int ora = 15;
	public int minuti = 13;
	public int completamento = 40;
	
	public string testStringSave = string.Empty;
	
	private void Start() 
	{
		
	}
	
	// Update is called once per frame
	private void Update()
	{
		if (play != _play) 
		{
			if (descriptive_ID_string_to_parse != string.Empty) 
			{
				reader.PlaySentence(descriptive_ID_string_to_parse);
			} 
			else 
			{
				reader.PlaySentence(ID_string_To_parse);
			}
			_play = play;
		}
		
		if (play_saving != _play_saving) 
		{
			if (testStringSave != string.Empty)
				{
					reader.PlaySaving(lang, testStringSave);
				}
			else
				{
					// With the defaults this voices day 13, month 3, 15:13 and 40 percent.
					reader.PlaySaving(lang, giorno, mese,ora,minuti,completamento);
				}
			
			_play_saving = play_saving;
		}
		
	}
}
