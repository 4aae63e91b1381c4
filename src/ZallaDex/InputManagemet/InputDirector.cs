/*
 * Keeps a stack of input focus names and passes key and text input only to callers that name the
 * focus on top. The name "All" always passes, and with no stack or an empty stack every caller
 * passes; blocked callers get false or null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZallaDex.InputManagemet {
	public class InputDirector {
		public static List<string> focus;

		public static void getFocus(string _focus) {
			if(focus == null)
				focus = new List<string>();
			focus.Add (_focus);
		}

		/// <summary>
		/// Pops only when the name matches the top; otherwise it logs an error and leaves the stack
		/// unchanged.
		/// </summary>
		public static void releaseFocus(string _focus) {
			if(focus == null || focus.Count == 0) {
				Console.error ("Unbalanced InputDirector Stack, stack is empty");
				return;
			}
			if(focus[focus.Count -1] != _focus) {
				Console.error ("Unbalanced InputDirector Stack.\nYou are trying to release [" + _focus +"] but [" + focus[focus.Count -1] + "] is the current one");
				return;
			}
			focus.RemoveAt(focus.Count -1);
		}
		
		/// <summary>
		/// Example: with focus [Game, Chat], getKeyDown("Game", ...) returns false, while callers
		/// naming "Chat" or "All" get the real key state.
		/// </summary>
		public static T checkAndReturn<T>(string _focus, T _value) {
			if(_focus == "All")
				return _value;
			if(focus == null)
				return _value;
			if ( focus.Count == 0 || focus[focus.Count-1] == _focus) {
				return _value;
			}

			return default(T);
		}
		
		
		public static bool getKeyDown(string _focus, KeyCode _code) {
			return checkAndReturn<bool>(_focus, Input.GetKeyDown(_code));
		}
		public static bool getKeyUp(string _focus, KeyCode _code) {
			return checkAndReturn<bool>(_focus, Input.GetKeyUp(_code));
		}
		public static bool getKey(string _focus, KeyCode _code) {
			return checkAndReturn<bool>(_focus, Input.GetKey(_code));
		}
		public static string getInputString(string _focus) {
			return checkAndReturn(_focus,Input.inputString);
		}
	}
}
