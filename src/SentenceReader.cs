/*
 * Builds a queue of clip elements and plays them one after another on a single AudioSource, with
 * Update advancing to the next element when the current one finishes. A sentence comes either from
 * a %-separated string of text IDs, parsed by ParseString, or from PlaySaving, which clears the
 * queue and has PlayDate, PlayTime and PlayNumber append pieces in the language's word order
 * before it starts playback. Each piece turns a text ID into an audio ID through ResourcesManager
 * and loads that clip from Resources under the language and character folders. All entry points
 * share the queue, the current index and the playing flag, so starting a new sentence discards the
 * one that was queued.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Xml.Serialization;
using UnityEngine;
using Object = UnityEngine.Object;

public class SentenceReader : MonoBehaviour
{
	/// <summary>
	/// Set only by the Self getter and cleared in OnDestroy, so a reader placed in a scene by hand
	/// is never what Self returns.
	/// </summary>
	private static SentenceReader _instance;
	/// <summary>
	/// Folder name under Dubbing/ that clips load from; changing it switches the voice for every
	/// later load.
	/// </summary>
	public string character = "Eymerich";
	/// <summary>
	/// Playback queue, null until Init runs, which happens in Start or in the first ParseString.
	/// </summary>
	private List<SentenceReaderElement> sentenceElements;
	private string string_to_parse = string.Empty;
	private bool _playSentence;
	/// <summary>
	/// Index into sentenceElements of the element now playing.
	/// </summary>
	private int _currentSubAudio;
	/// <summary>
	/// Countdown in seconds for the current element, taken from its len when playback starts on it
	/// or Update advances to it; it only matters while the clip is null.
	/// </summary>
	private float timeLen;
	/// <summary>
	/// Language that ParseString uses for lookups and paths; each PlaySentence call overwrites it.
	/// </summary>
	private string lang = string.Empty;
	/// <summary>
	/// Starting value for GetReaderLangID, where "lat" is treated as "eng".
	/// </summary>
	public string defaultReaderLang = "eng";
	
	/// <summary>
	/// Creates a GameObject carrying a new reader the first time Self is read, and again after the
	/// stored instance has been destroyed.
	/// </summary>
	public static SentenceReader Self
	{
		get
		{
			if (_instance == null)
			{
				var go = new GameObject("_SENTENCESREADER");
				_instance = go.AddComponent<SentenceReader>();
			}
			return _instance;
		}
	}
	
	// Use this for initialization
	private void Start()
	{
		Init();
	}
	
	/// <summary>
	/// Creates the list and the AudioSource only while the list is still null, so repeated calls do
	/// nothing.
	/// </summary>
	private void Init()
	{
		if (sentenceElements == null)
		{
			sentenceElements = new List<SentenceReaderElement>();
			if (audio == null)
			{
				gameObject.AddComponent<AudioSource>();
			}
		}
	}
	
	/// <summary>
	/// Splits the string on '%' and queues one element per non-empty ID. For example,
	/// "%_number_4%_number_2" gives "", "_number_4" and "_number_2", and the leading empty piece is
	/// skipped. A missing clip still queues an element with a null clip and zero length, so queue
	/// positions stay aligned with the IDs. The method then starts the first clip, and Update plays
	/// the rest.
	/// </summary>
	private void ParseString()
	{
		// Needed because Self can be used before Start has run on a freshly added component.
		Init();
		sentenceElements.Clear();
		
		var groups = string_to_parse.Split('%');
		
		if (groups != null)
		{
			for (var i = 0; i < groups.Length; i++)
			{
				if (groups[i] != string.Empty)
				{
					var el = new SentenceReaderElement();
					var audid = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, groups[i]);
					// Clips live at Localizations/<lang>/Dubbing/<character>/<audio ID>; every
					// other loader in this class builds the same path.
					el.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + audid); 
					if (el.audio != null)
						el.len = el.audio.length;
					
					el.isPause = false;
					sentenceElements.Add(el);
				}
			}
			if (sentenceElements.Count > 0)
			{
				// Setting the flag hands control to Update. A null first clip is not played, and
				// its zero countdown lets Update move on at the next frame.
				_playSentence = true;
				_currentSubAudio = 0;
				
				audio.clip = sentenceElements[0].audio;
				timeLen = sentenceElements[0].len;
				
				if (audio.clip != null)
					audio.Play();
			}
		}
	}
	
	/// <summary>
	/// Looks up the sentence string for the numeric ID in the language chosen by GetReaderLangID,
	/// then parses and plays it.
	/// </summary>
	public void PlaySentence(int ID)
	{
		lang = GetReaderLangID();
		string_to_parse = PelveTec.AdventureEngine.ResourcesManager.Self.GetText(lang, ID);
		ParseString();
	}
    
    /// <summary>
    /// Works like the numeric overload but looks the sentence up by a descriptive text ID.
    /// </summary>
    public void PlaySentence(string descriptive_ID)
    {
		lang = GetReaderLangID();
		string_to_parse = PelveTec.AdventureEngine.ResourcesManager.Self.GetText(lang, descriptive_ID);
		ParseString();
	}
	
	/// <summary>
	/// Appends day and month pieces without clearing the queue or starting playback, so a caller
	/// such as PlaySaving must do both, and the list must already exist. Italian and French speak
	/// the day before the month, English speaks the month before the day, and "deu" and "lat" add
	/// nothing.
	/// </summary>
	public void PlayDate(string lang, int day, int month)
	{
		switch (lang)
		{
			case "ita":
				PlayNumber(lang, day);
				var midx = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_month_" + month);
				var el_midx = new SentenceReaderElement();
				el_midx.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + midx);
				if (el_midx.audio != null)
						el_midx.len = el_midx.audio.length;
				sentenceElements.Add(el_midx);
			break;
			case "eng":
				var m = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_month_" + month);
				var el_m = new SentenceReaderElement();
				el_m.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + m);
				if (el_m.audio != null)
						el_m.len = el_m.audio.length;
				sentenceElements.Add(el_m);
				PlayNumber(lang, day);
			break;
			case "fra":
				PlayNumber(lang, day);
				var mi = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_month_" + month);
				var el_mi = new SentenceReaderElement();
				el_mi.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + mi);
				if (el_mi.audio != null)
						el_mi.len = el_mi.audio.length;
				sentenceElements.Add(el_mi);
			break;
			case "deu":
			break;
			case "lat":
			break;
		}
		
	}
	
	/// <summary>
	/// Appends the pieces of a spoken time without starting playback. Italian queues "_hours", the
	/// hour, "_and" and the minutes, zero-padding both numbers below 10, so h 9 with m 5 speaks 0 9
	/// and 0 5. English queues "_hours", then a 12-hour value and the minutes, then a suffix, so h
	/// 15 with m 13 gives 3, 13 and "_pm".
	/// </summary>
	public void PlayTime(string lang, int h, int m)
	{
		switch (lang)
		{
			case "ita":
				var hiout = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_hours");
				var el_hiouta = new SentenceReaderElement();
				el_hiouta.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + hiout);
				if (el_hiouta.audio != null)
						el_hiouta.len = el_hiouta.audio.length;
				sentenceElements.Add(el_hiouta);
				
				PlayNumber(lang, h, true);
				
				hiout = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_and");
				var el_hiouta1 = new SentenceReaderElement();
				el_hiouta1.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + hiout);
				if (el_hiouta1.audio != null)
						el_hiouta1.len = el_hiouta1.audio.length;
				sentenceElements.Add(el_hiouta1);
				
				PlayNumber(lang, m, true);
				
			break;
			case "eng":
				var hi = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_hours");
				var el_hi = new SentenceReaderElement();
				el_hi.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + hi);
				if (el_hi.audio != null)
						el_hi.len = el_hi.audio.length;
				sentenceElements.Add(el_hi);
				
				var fascia = false;
				var oretemp = h;
				// Hours from 12 up are marked pm and those above 12 are shifted; hour 0 is spoken
				// as 12 and, like other hours below 12, gets "_am".
				if (h >= 12)
				{
					if (h > 12)
						oretemp = h-12;
					fascia = true;					
				}
				else if (h == 0)
				{
					oretemp = 12;
				}
				PlayNumber(lang, oretemp);
				PlayNumber(lang, m, true);
				
				if (fascia) {
					hi = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_pm");
				} else {
					hi = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_am");
				}
				var el_hi1 = new SentenceReaderElement();
				el_hi1.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + hi);
				if (el_hi1.audio != null)
						el_hi1.len = el_hi1.audio.length;
				sentenceElements.Add(el_hi1);
			break;
			case "fra":
			break;
			case "deu":
			break;
			case "lat":
			break;
		}
	}
	
	/// <summary>
	/// Appends the clips that speak a number. Values up to 20 use a single "_number_N" clip,
	/// preceded by "_number_0" when enablezero is set and the value is below 10. Larger values
	/// split into tens and units: 47 gives "_number_40" then "_number_7", and 40 gives only
	/// "_number_40".
	/// </summary>
	public void PlayNumber(string lang, int number, bool enablezero = false)
	{
		
		if (number < 21)
		{
			if (enablezero && number<10)
			{
				var numout0 = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_number_0");
				var el_numouta = new SentenceReaderElement();
				el_numouta.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + numout0);
				if (el_numouta.audio != null)
						el_numouta.len = el_numouta.audio.length;
				sentenceElements.Add(el_numouta);
			}
			
			var numout = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_number_" + number);
			var el_numout = new SentenceReaderElement();
			el_numout.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + numout);
			if (el_numout.audio != null)
						el_numout.len = el_numout.audio.length;
			sentenceElements.Add(el_numout);
		}
		else
		{
			switch (lang)
			{
				case "ita":
					// Integer division already truncates, so 47/10*10 is 40.
					var first = ((int)(number/10)) * 10;
					var numout1 = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_number_" + first);
					var el_numout1 = new SentenceReaderElement();
					el_numout1.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + numout1);
					if (el_numout1.audio != null)
						el_numout1.len = el_numout1.audio.length;
					
					sentenceElements.Add(el_numout1);
					
					var second = number - first;
					if (second !=0) 
					{
						numout1 = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_number_" + second);
						var el_numout2 = new SentenceReaderElement();
						el_numout2.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + numout1);
						if (el_numout2.audio != null)
							el_numout2.len = el_numout2.audio.length;
					
						sentenceElements.Add(el_numout2);
					}
					
				break;
				case "eng":
					var firste = ((int)(number/10)) * 10;
					var numout1e = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_number_" + firste);
					var el_numout1e = new SentenceReaderElement();
					el_numout1e.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + numout1e);
					if (el_numout1e.audio != null)
						el_numout1e.len = el_numout1e.audio.length;

					sentenceElements.Add(el_numout1e);

					var seconde = number - firste;
					if (seconde !=0) 
					{
						numout1e = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_number_" + seconde);
						var el_numout2e = new SentenceReaderElement();
						el_numout2e.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + numout1e);
						if (el_numout2e.audio != null)
							el_numout2e.len = el_numout2e.audio.length;

						sentenceElements.Add(el_numout2e);
					}

				break;
				case "fra":
					// French builds 70 to 79 on sixty and 80 to 99 on eighty. So 75 gives
					// "_number_60" then "_number_15", and 92 gives "_number_80" then "_number_12".
					// Any value from 100 up speaks only "_number_100".
					if (number < 70)
					{
						var firstf = ((int)(number/10)) * 10;
						var numout1f = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_number_" + firstf);
						var el_numout1f = new SentenceReaderElement();
						el_numout1f.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + numout1f);
						if (el_numout1f.audio != null)
							el_numout1f.len = el_numout1f.audio.length;

						sentenceElements.Add(el_numout1f);

						var secondf = number - firstf;
						if (secondf !=0) 
						{
							numout1f = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_number_" + secondf);
							var el_numout2f = new SentenceReaderElement();
							el_numout2f.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + numout1f);
							if (el_numout2f.audio != null)
								el_numout2f.len = el_numout2f.audio.length;

							sentenceElements.Add(el_numout2f);
						}
					}
					else if (number < 80)
					{
						
						var numout1f = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_number_60");
						var el_numout1f = new SentenceReaderElement();
						el_numout1f.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + numout1f);
						if (el_numout1f.audio != null)
							el_numout1f.len = el_numout1f.audio.length;

						sentenceElements.Add(el_numout1f);

						var secondf = number - 60;
						if (secondf !=0) 
						{
							numout1f = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_number_" + secondf);
							var el_numout2f = new SentenceReaderElement();
							el_numout2f.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + numout1f);
							if (el_numout2f.audio != null)
								el_numout2f.len = el_numout2f.audio.length;

							sentenceElements.Add(el_numout2f);
						}
					}
					else if (number < 100)
					{
						var numout1f = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_number_80");
						var el_numout1f = new SentenceReaderElement();
						el_numout1f.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + numout1f);
						if (el_numout1f.audio != null)
							el_numout1f.len = el_numout1f.audio.length;

						sentenceElements.Add(el_numout1f);

						var secondf = number - 80;
						if (secondf !=0) 
						{
							numout1f = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_number_" + secondf);
							var el_numout2f = new SentenceReaderElement();
							el_numout2f.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + numout1f);
							if (el_numout2f.audio != null)
								el_numout2f.len = el_numout2f.audio.length;

							sentenceElements.Add(el_numout2f);
						}
					}
					else
					{
						var numout1f = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_number_100");
						var el_numout1f = new SentenceReaderElement();
						el_numout1f.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + numout1f);
						if (el_numout1f.audio != null)
							el_numout1f.len = el_numout1f.audio.length;

						sentenceElements.Add(el_numout1f);
					}
				break;
				case "deu":

					// German puts units before tens, so 47 queues "_number_7" and then
					// "_number_40"; a zero unit skips the first clip.
					var firstd = ((int)(number/10)) * 10;
					var second1d = number - firstd;
					var numoutd = string.Empty;
					if (second1d !=0) 
					{
						numoutd = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_number_" + second1d);
						var el_numout2d = new SentenceReaderElement();
						el_numout2d.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + numoutd);
						if (el_numout2d.audio != null)
							el_numout2d.len = el_numout2d.audio.length;

						sentenceElements.Add(el_numout2d);
					}
					
					
					numoutd = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_number_" + firstd);
					var el_numout1d = new SentenceReaderElement();
					el_numout1d.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + numoutd);
					if (el_numout1d.audio != null)
						el_numout1d.len = el_numout1d.audio.length;
					
					sentenceElements.Add(el_numout1d);

				break;
				// Latin values above 20 queue nothing.
				case "lat":
				break;
			}
		}
	}
	
	/// <summary>
	/// Parses a save name such as "access_13_3_15_13_40" into day 13, month 3, hour 15, minute 13
	/// and percent 40, then voices it. Names with fewer than six parts, or whose first part is not
	/// "access" in any letter case, are ignored. A non-numeric field makes Convert.ToInt32 throw.
	/// </summary>
	public void PlaySaving(string lang, string name_save)
	{
		var parts = name_save.Split('_');
		if (parts != null && parts.Length > 5 && parts[0].ToLower() == "access")
		{
			var d = Convert.ToInt32(parts[1]);
			var m = Convert.ToInt32(parts[2]);
			var h = Convert.ToInt32(parts[3]);
			var m1 = Convert.ToInt32(parts[4]);
			var p = Convert.ToInt32(parts[5]);
			PlaySaving(lang, d, m, h, m1, p);
		}
	}
	
	/// <summary>
	/// Replaces the queue with a full save summary and starts it. It queues "_saving", then, for
	/// "ita" and "eng", the date, the time, "_complet", the percent number and "_percent". Other
	/// languages get only "_saving". Init runs first, so the list exists before it is cleared.
	/// </summary>
	public void PlaySaving(string lang, int day, int month, int h, int m, int percent)
	{
		Init();
		sentenceElements.Clear();
		
		var saving = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_saving");
		var el_saving = new SentenceReaderElement();
		el_saving.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + saving);
		if (el_saving.audio != null)
						el_saving.len = el_saving.audio.length;
		sentenceElements.Add(el_saving);
		
		switch (lang)
		{
			case "ita":
				PlayDate(lang, day, month);
				PlayTime(lang,h,m);			
				var complet = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_complet");
				var el_complet = new SentenceReaderElement();
				el_complet.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + complet);
				if (el_complet.audio != null)
						el_complet.len = el_complet.audio.length;
				sentenceElements.Add(el_complet);
				
				PlayNumber(lang, percent);
				
				var percent0 = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_percent");
				var el_percent0 = new SentenceReaderElement();
				el_percent0.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + percent0);
				if (el_percent0.audio != null)
						el_percent0.len = el_percent0.audio.length;
				sentenceElements.Add(el_percent0);
			break;
			case "eng":
				PlayDate(lang, day, month);
				PlayTime(lang,h,m);			
				var complete = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_complet");
				var el_complete = new SentenceReaderElement();
				el_complete.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + complete);
				if (el_complete.audio != null)
						el_complete.len = el_complete.audio.length;
				sentenceElements.Add(el_complete);
				
				PlayNumber(lang, percent);
				
				var percent1 = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, "_percent");
				var el_percent1 = new SentenceReaderElement();
				el_percent1.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + percent1);
				if (el_percent1.audio != null)
						el_percent1.len = el_percent1.audio.length;
				sentenceElements.Add(el_percent1);
			break;
			case "fra":
			break;
			case "deu":
			break;
			case "lat":
			break;
		}
		
		// This always holds, because "_saving" is queued first.
		if (sentenceElements.Count > 0)
		{
			_playSentence = true;
			_currentSubAudio = 0;
			
			audio.clip = sentenceElements[0].audio;
			timeLen = sentenceElements[0].len;
			
			if (audio.clip != null)
				audio.Play();
		}
	}
	
	/// <summary>
	/// Spells a string: each digit becomes "_number_&lt;digit&gt;" and any other character becomes
	/// "alfabeto_" plus its uppercase form, so "a7" becomes "%alfabeto_A%_number_7". The resulting
	/// rule string is then parsed and played.
	/// </summary>
	public void PlayCharByChar(string inputString)
	{
		var strout = string.Empty;
		foreach (var c in inputString)
        {
			var code = c;

		    if (code >= '0' && code <= '9')
		    {
		        strout = strout + "%_number_" + (code - '0');
		    }
		    else
		    {
				strout = strout + "%alfabeto_" + c.ToString().ToUpper();
		    }
		}
		
		PlaySentenceFromRulesString(strout);
	}
	
	public void PlaySentenceFromRulesString(string ruleString)
	{
		// Takes the dubbing language directly rather than calling GetReaderLangID, so neither the
		// reader default nor the reader override applies here.
		lang = LanguageModes.currentDubbing.GetLangID();
		string_to_parse = ruleString;
		ParseString();
	}
	
	/// <summary>
	/// Appends one clip without starting playback. If a sentence is already playing, Update rereads
	/// the count every frame and will reach this clip.
	/// </summary>
	public void PlayPartFromTextID(string lang, string textID)
	{
		var audid = PelveTec.AdventureEngine.ResourcesManager.Self.GetAudioFromTextID(lang, textID);
		var el = new SentenceReaderElement();
		el.audio = (AudioClip)Resources.Load("Localizations/" + lang + "/Dubbing/" + character + "/" + audid);
		if (el.audio != null)
			el.len = el.audio.length;
		
		sentenceElements.Add(el);
	}

    /// <summary>
    /// Appends an element with no clip; Update moves past it once its len has counted down.
    /// </summary>
    public void PlayEmpty(float len)
    {
        var el = new SentenceReaderElement();
        el.audio = null;
        if (len > 0)
            el.len = len;

        sentenceElements.Add(el);
    }
	
	/// <summary>
	/// Stays true until Update has moved past the last queued element, not just until the current
	/// clip ends.
	/// </summary>
	public bool isPlaying()
	{
		return _playSentence;
	}
	
	/// <summary>
	/// Stops the source and empties the queue but leaves the playing flag set. When Update next
	/// advances, after any pause countdown, the index passes the empty queue's count and the flag
	/// drops. If no AudioSource exists, one is added so later calls have a source to use.
	/// </summary>
	public void Stop()
	{
		if (audio != null)
		{
			audio.Stop();
		}
		else
		{
			gameObject.AddComponent<AudioSource>();
		}
		if (sentenceElements != null)
			sentenceElements.Clear();
	}
	
	// Update is called once per frame
	private void Update()
	{
		// Advances when the clip has ended, or when the element had no clip and its countdown
		// ran out. With three elements the index goes 0, 1, 2; on reaching 3 playback
		// ends and the index resets to 0.
		if (_playSentence)
		{
			timeLen -= Time.deltaTime;
			
			if ((!audio.isPlaying && audio.clip != null) || (audio.clip == null && timeLen <=0))
			{
				_currentSubAudio++;
				if (_currentSubAudio >= sentenceElements.Count)
				{
					_playSentence = false;
					_currentSubAudio = 0;
				} 
				else
				{
					audio.clip = sentenceElements[_currentSubAudio].audio;
					
					if (audio.clip != null)
						audio.Play();
					
					// Countdown for the new element, used while its clip is null.
					timeLen = sentenceElements[_currentSubAudio].len;
				}
			}
		}
	}
	
	/// <summary>
	/// Clearing the static lets Self build a fresh reader after this one is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		_instance = null;
	}
	
	/// <summary>
	/// Starts from defaultReaderLang with "lat" mapped to "eng". A Localization_Reader value other
	/// than "*" then wins outright; otherwise an Italian dubbing language switches the result to
	/// "ita". For example, default "lat", reader "*" and dubbing "fra" give "eng".
	/// </summary>
	public string GetReaderLangID()
	{
		var idlang = defaultReaderLang;
		if (idlang == "lat")
		{
			idlang = "eng";
		}
		
		if (SubVersioningDef.CurrentVersion.Localization_Reader != "*")
			idlang = SubVersioningDef.CurrentVersion.Localization_Reader;
		else if (LanguageModes.currentDubbing.GetLangID() == "ita")
		{
			idlang = "ita";
		}
		
		Debug.Log("SENTENCE READER LANG=" + idlang);
		return idlang;
	}	
}

/// <summary>
/// One queued piece: the clip to play, or null when none was found, and its length in seconds,
/// which stays zero without a clip unless PlayEmpty sets a pause length.
/// </summary>
public class SentenceReaderElement
{
	public AudioClip audio;
	public bool isPause;
	public float len;
}
