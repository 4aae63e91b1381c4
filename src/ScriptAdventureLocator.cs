/*
 * Resolves a braced name such as "{Door}" to the logic element with the ID "Door".
 */
using System;
using PelveTec.XMLScript;
using PelveTec.AdventureEngine;

public class ScriptAdventureLocator : IScriptExternalLocator{
	
	public object GetObject(string objectName){
		object result = null;
		// Names that do not start with "{" return null. All braces are removed, not only the outer
		// pair.
		if(objectName.StartsWith("{")){
			objectName = objectName.Replace("{",string.Empty).Replace("}",string.Empty);
			result = Adventure.current.logic.GetElementByID(objectName);
		}
		return result;
	}
}
