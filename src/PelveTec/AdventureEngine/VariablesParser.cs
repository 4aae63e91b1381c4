/*
 * Turns a variable declaration line into a Variable element with an ID, a type and a value. Five
 * regexes are tried in order, and the first match supplies the name and value. The type is Float
 * when the value parses as a float and String otherwise. If no pattern matches, an error is
 * reported and an empty string is returned.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

namespace PelveTec.AdventureEngine
{
	internal class VariablesParser {

	    public VariablesParser() {
	    }
		
		/// <summary>
		/// Both the name and the value are quoted. Example: "variabile 'score' uguale '10'" gives
		/// &lt;Variable ID="score" Type="Float"&gt;10&lt;/Variable&gt;.
		/// </summary>
		public static string MODE1_REGEX_PATTERN = @".*(?<varName>'+[a-zA-Z]+').*(?<varValue>'+.+').*";
		/// <summary>
		/// The value is an unquoted number whose first captured character is a space, + or -. Trim
		/// removes the space, but a sign stays in the value.
		/// </summary>
		public static string MODE2_REGEX_PATTERN = @".*(?<varName>'+[a-zA-Z]+').*(?<varValue>[ |+|-](?:\d+\.?\d*|\d*\.?\d+)).*";
		public static string MODE3_REGEX_PATTERN = @".*?(?<varName>\b\w+\b).*?(?<varValue>[ |+|-](?:\d+\.?\d*|\d*\.?\d+)).*";
		/// <summary>
		/// Takes any two words on the line as the name and the value.
		/// </summary>
		public static string MODE4_REGEX_PATTERN = @".*?(?<varName>\b\w+\b).*?(?<varValue>\b\w+\b).*";
		public static string MODE5_REGEX_PATTERN = @".*?(?<varName>\b\w+\b).*?(=|:|uguale a|Ã¨|a).*(?<varValue>[ |+|-](?:\d+\.?\d*|\d*\.?\d+)).*";

		public static Regex[] ALL_REGEX = new Regex[] {
			
			new Regex(
			MODE1_REGEX_PATTERN
			,RegexOptions.IgnoreCase),

			new Regex(MODE2_REGEX_PATTERN
			,RegexOptions.IgnoreCase),
			
			new Regex(MODE3_REGEX_PATTERN
			,RegexOptions.IgnoreCase),
			
			new Regex(MODE4_REGEX_PATTERN
			,RegexOptions.IgnoreCase),
			
			new Regex(MODE5_REGEX_PATTERN
			,RegexOptions.IgnoreCase)
						
		};
		
		public static string Match(string inString) {
			
			
			
			string outString = string.Empty;
			
			foreach (Regex regex in ALL_REGEX) {
				
				
				
				System.Text.RegularExpressions.Match match = regex.Match(inString);
				
				
				
				if (match.Success) {
					
					
					
					string type = "String";
					// Quotes are removed from the value before the float test, so a quoted number
					// such as '10' becomes Float.
					string varValue = match.Groups["varValue"].Value.Trim().Replace("'", string.Empty);
					string varName = match.Groups["varName"].Value.Trim().Replace("'", string.Empty);
					
					
					float outF = 0f;
					if (!string.IsNullOrEmpty(varValue) && float.TryParse(varValue, out outF)) {
						type = "Float";	
					}
					
					// Only the value is escaped for XML.
					outString = "<Variable ID=\"" + varName + "\" Type=\"" + type + "\">" + System.Security.SecurityElement.Escape(varValue) + "</Variable>";
					
					
					return outString;
						

				}
			}
			
			AdventureElementDefTranslator_ITA.Error("dichiarazione di variabile non valida in '" + inString + "'");
			return outString;
		}
		
	}
}
