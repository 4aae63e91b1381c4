using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace PelveTec.AdventureEngine
{
	internal class TagToClose {
		public int index;
		public string text;
		public TagToClose(int index_, string text_) {		
			index = index_;
			text = text_;		
		}
	}
	
	internal class StatesParser {
		  
		public StatesParser() {
		}

	    private static Regex REGEX_COUNT_SPACES_BEFORE = new Regex(@"\S+");
		private static Regex REGEX_COUNT_SPACES_N = new Regex(@"\s+");
		private static Regex REGEX_STATEID = new Regex(@".*(?<stateID>'+.+').*");
		
		
		public static List<TagToClose> tagToClose = new List<TagToClose>();
		public static string GetTagToClose(int index) {
			
			string outText = string.Empty;
			
			while(tagToClose.Count > 0 && tagToClose[tagToClose.Count-1].index >= index) {
				outText += tagToClose[tagToClose.Count-1].text; 
				tagToClose.RemoveAt(tagToClose.Count-1);	
			}
			
			
			return outText;
		}
		
		
		public static string Match(string inString) {			
			
			
			//sostituisco tabulazioni con 4 spazi 
			inString = inString.Replace("\t", "    ");
			
			
			
			
			//cerco se nella riga principale c'Ã¨ qualcosa prima dell'inizio della riga
			//in pratica vedo se c'Ã¨ del testo prima
			Match matchVerySpacesBefore = REGEX_COUNT_SPACES_BEFORE.Match(inString);
			//cerco di individuare di quanti spazi 
			Match matchSpaces = REGEX_COUNT_SPACES_N.Match(inString);
			
			
			string outString = string.Empty;
			
			
			//qui stampo eventuali tag di chiusura ogni volta che ne trovo uno
			//individuo il numero di spazi in cui siamo, se lo ritrovo nei tagToClose lo chiuso (in front)
			outString = GetTagToClose(matchSpaces.Value.Length);
			
			
			//bene ora posso individuare se questo stato Ã¨ all'inizio o meno
			//se iniziale allora l'indice Ã¨ 0
			if (matchVerySpacesBefore.Index == 0) {
				
				Match matchState = REGEX_STATEID.Match(inString);
				
				if (matchState.Success) {
					
					tagToClose.Add(new TagToClose(matchSpaces.Value.Length,  
												AdventureElementDefTranslator_ITA.StateStrOffset + matchSpaces.Value + "</Script></State>\n"));
					
					
					
					return outString + AdventureElementDefTranslator_ITA.StateStrOffset + matchSpaces.Value 
							+ "<State ID=\"" + matchState.Groups["stateID"].Value + "\"><Script>";
				
				} else {
					
					AdventureElementDefTranslator_ITA.Error("in " + inString + " devi indicare l'ID dello stato tra apici");
				}
				
				
			}	 else {
				
				ConditionParser.nSpaces = matchSpaces.Value;
				string outConditionText = ConditionParser.Match(inString);
				
				
				string outCommandText = CommandParser.Match(inString);
				
				
				if (outConditionText != string.Empty) {
					tagToClose.Add(new TagToClose(matchSpaces.Value.Length,  
												AdventureElementDefTranslator_ITA.StateStrOffset + matchSpaces.Value 
											+ "  </OnTrue>\n"
											+ AdventureElementDefTranslator_ITA.StateStrOffset  + matchSpaces.Value + "</Condition>\n"));
					
				  
					
					return outString + matchSpaces.Value + outConditionText;
					
				}
				
				
				if (outCommandText != string.Empty) {
						return outString + matchSpaces + outCommandText;	
				}
				
				} 
			
			
			return outString;
		}	
	}
}
