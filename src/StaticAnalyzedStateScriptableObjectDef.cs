/*
 * Scans the on-true text of every condition in an object definition's state scripts for
 * state-change calls and records each one as a source-to-target link. AnalyzeMe walks the states,
 * AnalyzeState walks each state's top-level conditions, and AnalyzeCondition runs the two built-in
 * scanners and then any registered custom methods. The scanners share the current state and
 * condition through fields set by the walk, so they must be called from within it. SetContext must
 * be called before analysis, because cross-object targets are resolved through the context.
 */
using System;
using System.Collections.Generic;

using PelveTec.XMLScript;

/// <summary>
/// One detected transition: the object, state and condition the call was found in, and the object
/// and state it moves to.
/// </summary>
public class ScriptConditionToState {
    public StateScriptableObjectDef targetObject;
    public StateScriptableObjectStateDef targetState;
    public StateScriptableObjectDef sourceObject;
    public StateScriptableObjectStateDef sourceState;
    public ScriptConditionDef sourceCondition;
    override public string ToString() {
        return "SOURCE[" + sourceObject.ID + ">" + sourceState.ID + ">" + sourceCondition.Expression + "] ---> TARGET[" + targetObject.ID + ">" + targetState.ID + "]";
    }
}

public class StaticAnalyzedStateScriptableObjectDef {
	
    /// <summary>
    /// Signature for extra scanners added through AddAnalysisMethod; AnalyzeCondition calls them
    /// but ignores what they return.
    /// </summary>
    public delegate bool StaticAnalysisMethod(
                      StateScriptableObjectDef objectDef,
                      StateScriptableObjectStateDef stateDef, 
                      ScriptConditionDef conditionDef
                      );
    
    protected StaticAnalysisContext context;
	protected StateScriptableObjectDef parentObjectDef;
	protected StateScriptableObjectStateDef currentStateDef;
	protected ScriptConditionDef currentConditionDef;

    public List<ScriptConditionToState> linksToOtherStates = new List<ScriptConditionToState>();
    public List<ScriptConditionToState> linksFromOtherStates = new List<ScriptConditionToState>();

    /// <summary>
    /// Keyed by source state ID; holds only same-object ChangeState links, never SetStateOf links.
    /// </summary>
    public Dictionary<string, List<ScriptConditionToState>> fromMyStateToMyStates = new Dictionary<string, List<ScriptConditionToState>>();
    
    public StaticAnalyzedStateScriptableObjectDef (StateScriptableObjectDef parent_) {
		parentObjectDef = parent_;
	}
    
    protected List<StaticAnalysisMethod> _customMethods = new List<StaticAnalysisMethod>();
	
    public void SetContext(StaticAnalysisContext context_) {
        context = context_;
    }
	

	public void AnalyzeMe() {
		
        linksToOtherStates = new List<ScriptConditionToState>();
		foreach(StateScriptableObjectStateDef stateDef in parentObjectDef.States) {
			AnalyzeState(stateDef);
		}
		
	}
	
	public void AnalyzeState(StateScriptableObjectStateDef stateDef) {
		
		currentStateDef = stateDef;

		if(stateDef.Script != null) {
			foreach(ScriptConditionDef conditionDef in stateDef.Script.Conditions) {
				AnalyzeCondition(conditionDef);
			}
		}
	}
	
	public void AnalyzeCondition(ScriptConditionDef conditionDef) {
        // Links found anywhere below this condition record this top-level condition as their
        // source, because the recursive scanners read this field rather than the nested condition.
        currentConditionDef = conditionDef;

        if (IsOnTrue_ChangeState(conditionDef)) {}
        if (IsOnTrue_SetStateOf(conditionDef)) {}

		foreach(StaticAnalysisMethod sam in _customMethods) {
			if(sam(parentObjectDef, currentStateDef, conditionDef)) {
			}
		}
        
    }

    /// <summary>
    /// A null ID or an ID with no links yields a new empty list; otherwise the stored list itself
    /// is returned, so changes to it alter the analysis.
    /// </summary>
    public List<ScriptConditionToState> GetLinksFromStateID(string stateID) {
        List<ScriptConditionToState> links = new List<ScriptConditionToState>();
        if(stateID == null) {
            return links;
        }
        
        if(fromMyStateToMyStates.ContainsKey(stateID)) {
            links = fromMyStateToMyStates[stateID];
        }

        return links;
    }

    /// <summary>
    /// Clears only the per-state map; linksToOtherStates keeps its entries.
    /// </summary>
    public void Reset() {
        fromMyStateToMyStates = new Dictionary<string, List<ScriptConditionToState>>();
    }

    /// <summary>
    /// Returns true when this condition's on-true text calls ChangeState, adding one same-object
    /// link per non-blank parameter. Sub-conditions are searched only when this level has no such
    /// call, and the search stops at the first one that has. An empty on-true text returns false
    /// without looking at sub-conditions.
    /// </summary>
    public bool IsOnTrue_ChangeState(ScriptConditionDef conditionDef) {
        
        bool ret = false;
        string changeStateString = "THIS_LOGIC.ChangeState(";
        string onTrue = ScriptUtils.GetOnTrueString(conditionDef);

        if(string.IsNullOrEmpty(onTrue)) {
            return false;
        }

        //*.Parent.Parent.Parent.ChangeState(
        onTrue = onTrue.Replace("*.Parent.Parent.Parent.ChangeState(", changeStateString);
        List<string> moves = ScriptUtils.GetParamOfMethodOcurrence(onTrue, changeStateString);
        
        ret = (moves.Count > 0);
        if(ret) {
            foreach(string target in moves) {
                if( target.Trim() == string.Empty) {
                    continue;
                }

                ScriptConditionToState link = new ScriptConditionToState();

                link.targetObject = parentObjectDef;
                // The parameter is used as a state ID of this same object and must be a key in
                // ByID.
                link.targetState = parentObjectDef.ByID[target];

                link.sourceObject = parentObjectDef;
                link.sourceState = currentStateDef;
                link.sourceCondition = currentConditionDef;

                linksToOtherStates.Add(link);

                if(!fromMyStateToMyStates.ContainsKey(currentStateDef.ID)) {
                    fromMyStateToMyStates[currentStateDef.ID] = new List<ScriptConditionToState>();
                }

                fromMyStateToMyStates[currentStateDef.ID].Add(link);
            }
            return ret;
        }

        if(conditionDef.Conditions != null && conditionDef.Conditions.Count > 0) {
            foreach(ScriptConditionDef subCondition in conditionDef.Conditions) {
                ret = IsOnTrue_ChangeState(subCondition);
                if(ret) {
                    return ret;
                }
            }
        }

        return ret;
    }


    /// <summary>
    /// Same search as IsOnTrue_ChangeState, but for SetStateOf calls that may target another
    /// object; these links go only into linksToOtherStates.
    /// </summary>
    public bool IsOnTrue_SetStateOf(ScriptConditionDef conditionDef) {
        
        bool ret = false;
        string SetStateOf = "LOGIC.SetStateOf(";
        string onTrue = ScriptUtils.GetOnTrueString(conditionDef);

        if(string.IsNullOrEmpty(onTrue)) {
            return false;
        }

        // Rewrites the $Adventure form into the shorter form so one search finds both.
        onTrue = onTrue.Replace("$Adventure.logic.SetStateOf(", SetStateOf);
        List<string> moves = ScriptUtils.GetParamOfMethodOcurrence(onTrue, SetStateOf);
        
        ret = (moves.Count > 0);
        if(ret) {
            foreach(string target in moves) {
                if( target.Trim() == string.Empty) {
                    continue;
                }

                // The parameter holds object ID and state ID separated by a comma; door,open gives
                // object door and state open, and the parts are not trimmed.
                string[] ps = target.Split(',');

                string objectID = ps[0];
                string stateID = ps[1];

                ScriptConditionToState link = new ScriptConditionToState();

                // Needs SetContext to have been called; the target object and state are both
                // looked up by ID.
                link.targetObject = context.GetByID(objectID);
                link.targetState = link.targetObject.ByID[stateID];

                link.sourceObject = parentObjectDef;
                link.sourceState = currentStateDef;
                link.sourceCondition = currentConditionDef;

                linksToOtherStates.Add(link);
            }
            return ret;
        }
        
        if(conditionDef.Conditions != null && conditionDef.Conditions.Count > 0) {
            foreach(ScriptConditionDef subCondition in conditionDef.Conditions) {
                ret = IsOnTrue_SetStateOf(subCondition);
                if(ret) {
                    return ret;
                }
            }
        }
        
        return ret;
    }

    public void AddAnalysisMethod(StaticAnalysisMethod method) {
		_customMethods.Add(method);		
	}

}
