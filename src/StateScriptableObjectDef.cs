/*
 * Describes an XML-loaded object: its starting state, its list of states, and optional inheritance
 * from another object definition and between its own states. Initialize must run after
 * deserialization to fill ByID and to merge each state's script with the script of the state it
 * extends. The analysis result is attached here but kept out of the XML.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

using PelveTec.XMLScript;

#region StateScriptableObjectDef
[XmlRoot ("StateScriptableObject")]
public class StateScriptableObjectDef
{
    [XmlAttribute("FirstState")]
    public string FirstState;
	[XmlAttribute("Extends")]
	public string Extends;

	[XmlIgnore]
    public Dictionary<string, StateScriptableObjectStateDef> ByID = new Dictionary<string, StateScriptableObjectStateDef>();

	[XmlAttribute("ID")]
	public string ID = "A";

	[XmlArray("States")]
	[XmlArrayItem("State")]
	public StateScriptableObjectStateDef[] StatesArray;

    [XmlIgnore]
	protected List<StateScriptableObjectStateDef> _states;
	
    [XmlIgnore]
    public StaticAnalyzedStateScriptableObjectDef StaticAnalysis;

	/// <summary>
	/// Built lazily from StatesArray on first read, so later changes to StatesArray are not seen.
	/// </summary>
	[XmlIgnore]
    public List<StateScriptableObjectStateDef> States {
		get {
			if(_states == null) {
                _states = StatesArray == null ? new List<StateScriptableObjectStateDef>() : new List<StateScriptableObjectStateDef>(StatesArray);
            }
			return _states;
		}
		set { _states = value; }
	}

    public StateScriptableObjectDef(){

    }

	/// <summary>
	/// Inherited states are added to ByID before this object's own, so a local state with the same
	/// ID replaces the inherited one. Inheritance is then resolved only for the states in this
	/// object's own list.
	/// </summary>
	public void Initialize() {
		
		if(!string.IsNullOrEmpty(Extends)) {
            // The base version always returns null, so object-level Extends only has an effect in
            // a subclass that overrides this lookup.
            StateScriptableObjectDef parentObjectDef = GetDefOfSameType(Extends.Trim());

			if(parentObjectDef != null ) {
				foreach(StateScriptableObjectStateDef state in parentObjectDef.States) {
					if(state == null) {
						continue;
					}
					ByID[state.ID] = state;
				}
			}
		}

		foreach(StateScriptableObjectStateDef state in States) {
			if(state == null) {
				continue;
			}
			
			ByID[state.ID] = state;
		}

		foreach(StateScriptableObjectStateDef state in States) {
			InheritState(state);
		}
	}

	/// <summary>
	/// Resolves the base state first so its script is already merged before being copied into this
	/// one. The Extended flag makes each state merge at most once, even when several states extend
	/// it.
	/// </summary>
	private void InheritState(StateScriptableObjectStateDef state) {
		if(state.Extended) {
			return;
		}
		
		if(!string.IsNullOrEmpty(state.Extends)) {
			StateScriptableObjectStateDef stateBase = ByID.ContainsKey(state.Extends) ? ByID[state.Extends] : null;
		
			if(stateBase != null) {
				InheritState(stateBase);

				// A state with no script of its own keeps none.
				if(state.Script != null) {
					state.Script.CopyFrom(stateBase.Script);
				}
			}
		}
		
		state.Extended = true;
	}

    protected virtual StateScriptableObjectDef GetDefOfSameType(string defName) {
		return null;
	}
}
#endregion

#region StateScriptableObjectStateDef
[XmlTypeAttribute("State")]
public class StateScriptableObjectStateDef : ScriptableDef {
	[XmlAttribute("ID")]
	public string ID;

	[XmlAttribute("Template")]
	public string Template;

	[XmlAttribute("Extends")]
	public string Extends;

	public bool Extended;
}
#endregion
