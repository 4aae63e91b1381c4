/*
 * Turns the header line that describes an element into a tag pair. The tag is chosen by the
 * element type keyword, and the quoted first-state name goes into the FirstState attribute. Four
 * regexes cover different word orders and are tried in turn; the first one that matches builds the
 * output. If none matches, an error is reported and an empty string is returned.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;


namespace PelveTec.AdventureEngine
{
	internal class HeaderParser {

	    public HeaderParser() {
	    }
		private static string STD_SEPARATOR = ".*";
		private static string ITEMS = "item|oggetto|porta";
		private static string CHARACTERS = "character|persona|personaggio|protagonista";
		private static string SCENES = "scene|scena|ambiente|stanza";	
		private static string FIRST_STATE_PREFIX = "state|primo|stato|inizio|iniziale|inziale|parte";
		/// <summary>
		/// The class names only uppercase letters, but IgnoreCase also lets lowercase names match.
		/// </summary>
		private static string FIRST_STATE_MATCH = "'+[A-Z0-9_]+'";
		
		private static string ITEMS_REGEX_PATTERN = "(?<typeItem>(" + ITEMS + "))";
		private static string CHARACTERS_REGEX_PATTERN = "(?<typeCharacter>(" + CHARACTERS + "))";
		private static string SCENE_REGEX_PATTERN = "(?<typeScene>(" + SCENES + "))";
		private static string ELEMENTSTYPE_REGEX_PATTERN = "(?<type>(" + ITEMS_REGEX_PATTERN + "|" + CHARACTERS_REGEX_PATTERN + "|" + SCENE_REGEX_PATTERN + "))";
		
		private static string FIRST_STATE_PREFIX_REGEX_PATTERN = "(?<statePrefix>(" + FIRST_STATE_PREFIX + "))";
		private static string FIRST_STATE_MATCH_REGEX_PATTERN = "(?<stateName>(" + FIRST_STATE_MATCH + "))";
		
		/// <summary>
		/// The four orders are: type, prefix, name; type, name, prefix; prefix, name, type; and
		/// name, prefix, type. Every pattern begins and ends with .*, so a match spans the whole
		/// line up to any newline.
		/// </summary>
		public static Regex[] ALL_REGEX = new Regex[] {	
			new Regex(
			STD_SEPARATOR + ELEMENTSTYPE_REGEX_PATTERN + STD_SEPARATOR 
			+ FIRST_STATE_PREFIX_REGEX_PATTERN + STD_SEPARATOR
			+ FIRST_STATE_MATCH_REGEX_PATTERN + STD_SEPARATOR
			,RegexOptions.IgnoreCase),
			
			new Regex(
			STD_SEPARATOR + ELEMENTSTYPE_REGEX_PATTERN + STD_SEPARATOR 
			+ FIRST_STATE_MATCH_REGEX_PATTERN + STD_SEPARATOR
			+ FIRST_STATE_PREFIX_REGEX_PATTERN + STD_SEPARATOR
			,RegexOptions.IgnoreCase),			
			
			new Regex(
			STD_SEPARATOR + FIRST_STATE_PREFIX_REGEX_PATTERN + STD_SEPARATOR 
			+ FIRST_STATE_MATCH_REGEX_PATTERN + STD_SEPARATOR
			+ ELEMENTSTYPE_REGEX_PATTERN  + STD_SEPARATOR
			,RegexOptions.IgnoreCase),	
			
			new Regex(
			STD_SEPARATOR  + FIRST_STATE_MATCH_REGEX_PATTERN + STD_SEPARATOR
			+ FIRST_STATE_PREFIX_REGEX_PATTERN + STD_SEPARATOR
			+ ELEMENTSTYPE_REGEX_PATTERN  + STD_SEPARATOR
			, RegexOptions.IgnoreCase)

		};
		
		public static string Match(string inString) {
			
			string outString = string.Empty;
			
			
			// A blank or whitespace-only line returns empty without reporting an error.
			if (inString.Trim() == string.Empty) return string.Empty;
			
			foreach (Regex regex in ALL_REGEX) {
				
				System.Text.RegularExpressions.Match match = regex.Match(inString);
				if (match.Success) {
					

					
					// The type groups are checked in the order item, character, scene. Only the
					// alternative that actually matched has a non-empty group.
					string tagElement = "AdventureElementDef";;
					if (!string.IsNullOrEmpty(match.Groups["typeItem"].Value)) tagElement = "AdventureItemDef";
					if (!string.IsNullOrEmpty(match.Groups["typeCharacter"].Value)) tagElement = "AdventureCharacterDef";
					if (!string.IsNullOrEmpty(match.Groups["typeScene"].Value)) tagElement = "AdventureSceneDef";

		
					
					
					if (!string.IsNullOrEmpty(match.Groups["stateName"].Value)) {
					
					string stateName = match.Groups["stateName"].Value;
					stateName = stateName.Trim().Replace("'", string.Empty);
					
					
 	                // The whole matched line is replaced. Example: "sono un oggetto nello stato
 	                // 'PRIMO'" gives "<AdventureItemDef
 	                // FirstState=\"PRIMO\">()</AdventureItemDef>".
 	                outString = regex.Replace(inString,
						"<" + tagElement + " FirstState=\"" + stateName + "\">" + "(");
					
				    outString = outString + ")" + "</" + tagElement + ">";
					
					return outString;
					}
				}
			}
			
			AdventureElementDefTranslator_ITA.Error("devi specificare il tipo ed il nome dello stato iniziale dell'elemento tra apici. Ad esempio \"...sono un oggetto ed inizialmente mi trovo nello stato 'PRIMO' \"");
			return outString;
			
		}
	}
}
