/*
 * Converts a plain-text element description into XML. XMLBlock splits the text into its first line
 * and two sections found by their heading words. Translate passes the first line to HeaderParser
 * and each section line to VariablesParser or StatesParser, joining the results into Variables and
 * States blocks. The converted header must contain "()", which is where those blocks are inserted.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace PelveTec.AdventureEngine {
	public class AdventureElementDefTranslator_ITA
	{
		public static string Translate(string text) {
			XMLBlock xmlBlock = new XMLBlock(text);
			string xmlText = HeaderParser.Match(xmlBlock.header);
			string variablesFull = string.Empty;
			variablesFull += "   <Variables>\n";
			int firstElement=0;
			foreach(string var in xmlBlock.variables) {
				// The first line of each section is its heading word and is skipped; firstElement
				// only serves to spot that line.
				if(firstElement==0) {firstElement++;continue;}
				variablesFull += "      "+VariablesParser.Match(var) + "\n";
				firstElement++;
			}
			variablesFull += "   </Variables>\n";
			
			string statesFull = string.Empty;
			statesFull += "   <States>\n";
			int firstState=0;
			foreach(string st in xmlBlock.states) {
				if(firstState==0) {firstState++;continue;}
				// Blank state lines are dropped, while blank variable lines are not.
				if(st.Trim() == string.Empty) {firstState++;continue;}
				statesFull += StatesParser.Match(st) + "\n";
				firstState++;
			}
			statesFull +=  StatesParser.GetTagToClose(0);
		    statesFull += "   </States>\n";
		
			// Every "()" in the converted header is replaced, not only the first.
			xmlText = xmlText.Replace("()","\n"+variablesFull+statesFull);
			return xmlText;
		}
		
		public static string StateStrOffset = "     ";
		
		public static void Error(string error) {
			Debug.LogError(error);
		}
	}
	
	
	internal class XMLBlock {
		static Regex VARIABLES_BLOCK_REGEX = new Regex("(Variables|Variabili|Attributi|Parametri|Statistiche)",RegexOptions.IgnoreCase);
		static Regex STATES_BLOCK_REGEX = new Regex(@"\b(Stati|Logica|Logic)\b",RegexOptions.IgnoreCase);
		
		public string[] variables;
		public string[] states;
	
		public string header = string.Empty;
		
		public XMLBlock(string xmlString) {
			// The header is everything before the first newline; text with no newline makes
			// IndexOf return -1, and Substring then throws.
			int headerIndex = xmlString.IndexOf('\n');
			header = xmlString.Substring(0,headerIndex);
		    string data = xmlString.Substring(headerIndex,xmlString.Length-headerIndex);
			// A failed Regex match has Index 0, so a missing heading makes that section start at
			// the beginning of data. The variables pattern has no word boundaries and also matches
			// inside longer words, while the states pattern needs whole words.
			int variablesIndex = VARIABLES_BLOCK_REGEX.Match(data).Index;
			int statesIndex = STATES_BLOCK_REGEX.Match(data).Index;
			// Whichever heading comes first runs up to the other, and the later one runs to the
			// end: for "\nVariabili\nx=1\nStati\ns1" the variable lines are "Variabili" and "x=1",
			// and the state lines are "Stati" and "s1".
			if(variablesIndex < statesIndex) {
				variables = data.Substring(variablesIndex,statesIndex-variablesIndex).Trim().Split('\n');
				states = data.Substring(statesIndex,data.Length-statesIndex).Trim().Split('\n');
			}
			else {
				states = data.Substring(statesIndex,variablesIndex-statesIndex).Trim().Split('\n');
				variables = data.Substring(variablesIndex,data.Length-variablesIndex).Trim().Split('\n');
			}
		}
	}
}
