/*
 * Parses a call string such as "a.b.Foo(1,g(2,3))" into its object path ["a","b"], the method name
 * "Foo" and its top-level arguments ["1","g(2,3)"].
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PelveTec.Variables;

namespace PelveTec.XMLScript
{
	public class ScriptMethodDef
	{
		public const string OPEN_PARAMS = "(";
		public const string CLOSE_PARAMS = ")";
		public const char OBJECT_SEPARATOR = '.';
		public const char PARAMS_SEPARATOR = ',';
		
		public string[] ObjectStack;
		public string MethodName;
		public string[] Params;
		
		private string ObjectStackAndMethodNameString;
		private string ObjectStackString;
		private string MethodNameString;
		private string ParamsString;		
		
		public ScriptMethodDef(string methodString)
		{
			// The input must contain "(", otherwise Substring throws on index -1. The first "("
			// and the last ")" bound the argument text, so nested calls stay inside it.
			int indexOpen = methodString.IndexOf(OPEN_PARAMS);
			int indexClose = methodString.LastIndexOf(CLOSE_PARAMS);
			
			ObjectStackAndMethodNameString = methodString.Substring(0,indexOpen);
			ParamsString = methodString.Substring(indexOpen+1, indexClose-indexOpen-1);
			int methodNameIndex = ObjectStackAndMethodNameString.LastIndexOf(OBJECT_SEPARATOR);
			// With no dot the object path is empty, and the Split below then yields one empty
			// string.
			ObjectStackString = methodNameIndex >= 0 ? ObjectStackAndMethodNameString.Substring(0, methodNameIndex) : string.Empty;
			MethodNameString = ObjectStackAndMethodNameString.Substring(methodNameIndex+1,ObjectStackAndMethodNameString.Length-(methodNameIndex+1));
			
			ObjectStack = ObjectStackString.Split(OBJECT_SEPARATOR);
			MethodName = MethodNameString;
			Params = Split(ParamsString, PARAMS_SEPARATOR);
		}
		
		/// <summary>
		/// Splits only on separators at paren depth zero and keeps the separators that appear
		/// inside nested parentheses. Empty input yields a single empty string.
		/// </summary>
		string[] Split(string stringToSplit, char separator)
		{
			List<string> pieces = new List<string>();
			char[] chars = stringToSplit.ToCharArray();
			int parenCount = 0;
			
			string tempString = string.Empty;
			foreach(char c in chars)
			{
				//Go deeper - include parens
				if(c == '(') parenCount ++;
				
				if(c == ')')
				{
					parenCount--;
				}
				//Check if it is the delim and we're not in a paren
				if(c == separator)
				{
					if(parenCount <= 0)
					{
						pieces.Add(tempString);
						tempString = string.Empty;
					}
					else
					{
						tempString += c;
					}
				}
				else
				{
					tempString += c;
				}
			}
			
			// Adds the trailing piece, so "1,2" gives two pieces and "()" gives one empty
			// argument.
			pieces.Add(tempString);
			
			return pieces.ToArray();
		}
	}
}
