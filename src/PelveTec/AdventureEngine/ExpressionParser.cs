/*
 * Converts the text of a conditional line into an expression string. Action wording becomes an
 * OnEvent call on THIS_LOGIC, and quoted element and state IDs around a state word become an
 * IsState check. If neither form is found, it reports an error and returns empty.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

namespace PelveTec.AdventureEngine
{
	internal class ExpressionParser {



		public ExpressionParser() {
		}
		
		//se passa qualcuno (someone is X)
		private static string OBSERVE_PATTERN = @"\b(osserva.*|guarda.*|OBSERVE)\b";
		private static string GO_PATTERN = @"\b(passa.*|attravers.*|va|andato|GO)\b";
		
		
		private static string ACTIONS_SOURCE_PATTERN = @"(?<sourceID>'+[a-zA-Z0-9_]+')";
		private static string ACTIONS_END_PATTERN = @"(?<endTag>(fine|termine|finito|end|finisce|smette))";
		private static string ACTIONS_BEGIN_PATTERN = @"(?<beginTag>(inizio|partenza|begin))";
		

		
		private static Regex REGEX_ACTIONS_BASE_OBSERVE = new Regex(OBSERVE_PATTERN, RegexOptions.IgnoreCase);
		private static Regex REGEX_ACTIONS_BASE_GO = new Regex(GO_PATTERN, RegexOptions.IgnoreCase);
		private static Regex REGEX_ACTIONS_SOURCE_MODE = new Regex(ACTIONS_SOURCE_PATTERN, RegexOptions.IgnoreCase);
		private static Regex REGEX_ACTIONS_END = new Regex(ACTIONS_END_PATTERN, RegexOptions.IgnoreCase);
		private static Regex REGEX_ACTIONS_BEGIN = new Regex(ACTIONS_BEGIN_PATTERN, RegexOptions.IgnoreCase);
		
		private static Regex REGEX_ISTATEOF = new Regex(@".*(?<elementID>'+.+').*(?<statePrefix>(stato|Ã¨ in|status)).*(?<stateID>'+.+').*");
		
		public static string Match(string inString) {
			
			string actionMode = string.Empty;
			
			// GO is tested after OBSERVE, so when a line matches both, GO wins.
			if (REGEX_ACTIONS_BASE_OBSERVE.Match(inString).Success) {
				
				actionMode = "OBSERVE";
				
				// Removing the literal quoted keyword keeps it from being taken as the source ID
				// further down.
				inString = inString.Replace("'OBSERVE'", string.Empty);
			}			
			
			if (REGEX_ACTIONS_BASE_GO.Match(inString).Success) {
				
				actionMode = "GO";
				
				inString = inString.Replace("'GO'", string.Empty);
			}
			
			
			if (actionMode != string.Empty) {
				
				string outStr = "ACTION_" + actionMode;


				// END and BEGIN are checked separately, so both can be added, always END first.
				if (REGEX_ACTIONS_END.Match(inString).Success)
					outStr += "_END";
				
				if (REGEX_ACTIONS_BEGIN.Match(inString).Success)
					outStr += "_BEGIN";
				
				
				
				
				// The first quoted identifier becomes the suffix. Example: "se passa 'DOOR' alla
				// fine" gives GO, then _END, then _DOOR, so the output is
				// "OnEvent(THIS_LOGIC,ACTION_GO_END_DOOR)".
				Match match = REGEX_ACTIONS_SOURCE_MODE.Match(inString);
				
				if (match.Success) {
					outStr += "_" + match.Groups["sourceID"].Value.Trim().Replace("'", string.Empty);
				}
				
				return "OnEvent(THIS_LOGIC," + outStr + ")";
				
			}
			
			// Needs a quoted element ID, then a state word, then a quoted state ID. Example: "se
			// 'KEY' stato 'TAKEN'" gives "{KEY}.IsState(TAKEN)".
			Match matchStateOf = REGEX_ISTATEOF.Match(inString);
			if (matchStateOf.Success) {
				
				string elementID = matchStateOf.Groups["elementID"].Value.Trim().Replace("'", string.Empty);
								
				string stateID = matchStateOf.Groups["stateID"].Value.Trim().Replace("'", string.Empty);	
				
				return "{" + elementID + "}.IsState(" + stateID + ")";
				
			}
			
			// The empty return puts an empty Expression into the condition, but the Condition tags
			// are still written.
			AdventureElementDefTranslator_ITA.Error("l' espressione condizionale '" + inString + "' non si riesce a tradurre");
			
			return string.Empty;
			
			
		}	
	}
}
