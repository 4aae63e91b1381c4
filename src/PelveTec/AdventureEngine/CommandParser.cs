/*
 * Turns one action line of a state script into a single output statement by testing keyword
 * regexes in a fixed order: reset actions, add actions, debug print, then change state. The first
 * regex that matches decides the result, and every result begins with
 * AdventureElementDefTranslator_ITA.StateStrOffset. A line that matches nothing comes back marked
 * as text still to translate, so StatesParser always receives a non-empty string from here.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

namespace PelveTec.AdventureEngine
{
	internal class CommandParser {
		  
		public CommandParser() {
		}
		
		
		/// <summary>
		/// The verb may sit anywhere before the action word. Because this test runs first, a line
		/// that also holds a print or state verb still becomes a reset.
		/// </summary>
		private static Regex REGEX_ACTIONS_RESET = new Regex(@"(resetta|svuota|elimina|refresha|reset|refresh|pulisci|clear).*(actions|azioni|azione)", RegexOptions.IgnoreCase);
		

		/// <summary>
		/// printTxt takes one or more quotes, then letters or digits, then a quote. So only a
		/// single quoted word with no spaces, such as 'ciao', can be captured.
		/// </summary>
		private static Regex REGEX_DEBUG_LOG = new Regex(@"(stampa|scrivi|print).*(?<printTxt>'+[a-zA-Z0-9]+')", RegexOptions.IgnoreCase);
		private static Regex REGEX_STATE_CHANGE = new Regex(@"(vai|cambia|setta|change).*(stato|status).*(?<stateID>'+[a-zA-Z0-9]+')", RegexOptions.IgnoreCase);
		


		
		private static Regex REGEX_ACTIONS_ADD = new Regex(@"(aggiungi|permetti).*(actions|azione|azioni)" , RegexOptions.IgnoreCase);
		


		
		public static string Match(string inString) {
			
			
			if (REGEX_ACTIONS_RESET.Match(inString).Success)
				return AdventureElementDefTranslator_ITA.StateStrOffset + "THIS_ACTIONS.Reset();";
			
			if (REGEX_ACTIONS_ADD.Match(inString).Success) {
				
				//comando di aggiunta
				//cerco ID delle actions
				Match matchConditional = new Regex(@"(?<conditional>((?<no>(tranne|no|non))|(?<yes>(solo|per))))", RegexOptions.IgnoreCase).Match(inString);
				
				Match matchIDs = new Regex(@"(?<actionID>'+[a-zA-Z0-9_]+').*(?<sourceID>'+[a-zA-Z0-9_]+')", RegexOptions.IgnoreCase).Match(inString);
					 
			}
			
			
			Match matchLOGDebug = REGEX_DEBUG_LOG.Match(inString);
			
			if (matchLOGDebug.Success) {
				        
				// Example: "stampa 'ciao'" gives printTxt "'ciao'", then "ciao", and the output is
				// "Debug.Log(ciao);", with the argument written without quotes.
				string printTxt = matchLOGDebug.Groups["printTxt"].Value.Trim().Replace("'", string.Empty).Replace(",", " ");
	
 	
				return AdventureElementDefTranslator_ITA.StateStrOffset + "Debug.Log(" + printTxt + ");";
			}
			
			
			
			
			
			Match matchCHstate = REGEX_STATE_CHANGE.Match(inString);
			
			if (matchCHstate.Success) {
				
				// Example: "cambia stato 'OPEN'" gives stateID "OPEN" and the output
				// "THIS_LOGIC.ChangeState(OPEN);".
				string newStateID = matchCHstate.Groups["stateID"].Value.Trim().Replace("'", string.Empty).Replace(",", " ");
 				return AdventureElementDefTranslator_ITA.StateStrOffset + "THIS_LOGIC.ChangeState(" + newStateID + ");";
			}
			
			return AdventureElementDefTranslator_ITA.StateStrOffset + "-comando da tradurre: " + inString;
			
		}	
	}
	
}
