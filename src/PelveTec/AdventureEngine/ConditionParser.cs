/*
 * Builds the opening of a Condition element and its OnTrue child for an indented condition line,
 * or returns empty when the line is not a condition. The caller must set nSpaces before Match so
 * that OnTrue is indented to the line's depth, and the caller supplies the closing tags.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

namespace PelveTec.AdventureEngine {
		internal class ConditionParser {
		
		public ConditionParser() {
		}
		
		public static string nSpaces = string.Empty;
		
		private static string CONDITION_PREFIX = AdventureElementDefTranslator_ITA.StateStrOffset + "<Condition Expression=\"";
		private static string CONDITION_POSTFIX = "\">";
		
		/// <summary>
		/// This regex is case-sensitive and runs on the raw input before the conditional check. Any
		/// line holding one of these substrings, even inside a longer word, becomes a state-start
		/// event.
		/// </summary>
		private static Regex REGEX_ONEVENT_STATE_START = new Regex(@"(?<state_start>(inizio|partenza|begin|start|prima))");
		
		private static Regex REGEX_START_WITH_CONDITIONAL = new Regex(@"^(se|quando).*", RegexOptions.IgnoreCase);
		
		public static string Match(string inString) {
			
			//rimuovo i trattini
			string cleanString = inString.Trim().Replace("-", string.Empty);
			
			// This suffix is shared by both kinds of condition: it ends the Expression attribute
			// and opens OnTrue on the next line.
			string outString = CONDITION_POSTFIX + "\n" + AdventureElementDefTranslator_ITA.StateStrOffset + nSpaces + "  <OnTrue>";
		
			
			//if onEvent(start)
			if (REGEX_ONEVENT_STATE_START.Match(inString).Success) 
				return CONDITION_PREFIX + "OnEvent(THIS_STATE,START)" + outString;
			
			
			//if (PROPERTY) expression
			if (REGEX_START_WITH_CONDITIONAL.Match(cleanString).Success)
				return CONDITION_PREFIX + ExpressionParser.Match(cleanString) + outString;
			
			// StatesParser treats an empty result as "not a condition" and passes the line on to
			// CommandParser.
			return string.Empty;
			
		}
		
		}
	}
