/*
 * Runs a single live state for an object whose states come from a StateScriptableObjectDef.
 * ChangeState destroys the current state, builds a new one from the definition (using its Template
 * type if one is given), hands it to the state manager and announces START through the event
 * service. Each state instance tracks how long it has been active, giving scripts once-only delays
 * and repeating timers that RestartDelay resets.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using PelveTec.States;
using PelveTec.XMLScript;
using PelveTec.Events;


#region StateScriptableObject
public class StateScriptableObject : Stateable {

    protected static int COUNT = 0;

	public StateScriptableObjectDef Def;
	public string FirstState;
	
	public object Parent;

    public string CurrentStateID;

	/// <summary>
	/// A FirstState set on the instance takes priority over the definition's; with neither, no
	/// state is entered.
	/// </summary>
	public override void Initialize() {
		base.Initialize();	
		
		if(FirstState == null) {
			FirstState = Def.FirstState;
		}
		if(FirstState != null) {
			ChangeState(FirstState);
		}
	}

	public void CreateStateFromDef(StateScriptableObjectStateDef stateDef) {
		Type stateType = typeof(StateScriptableObjectState);
		if(!string.IsNullOrEmpty(stateDef.Template)) {
			// The template type is looked up through ReflectionUtils first, with Type.GetType as
			// the fallback.
			stateType = ReflectionUtils.GetTypeUsingAssembly(stateDef.Template, this);
			
			if(stateType == null) {
				stateType = Type.GetType(stateDef.Template);
			}
		}
		
		StateScriptableObjectState state = Activator.CreateInstance(stateType) as StateScriptableObjectState;
		state.Def = stateDef;
		state.Parent = this;
		
		StateManager.Change(state);
	}
	
	public void ChangeState(object id) {
		IEventManager evtManager = (ApplicationManager.current.Services.Get<IEventManager>() as IEventManager);
		
		string stateID = "" + id;//hack para convertir a string
        
		if(!Def.ByID.ContainsKey(stateID)) {
			Debug.LogError("state '"+stateID+"' not found in "+Def.ID);
			return;
		}
		
		if(StateManager.Current != null) {
			StateManager.Current.Destroy();
		}
        
        // Set before the new state is built, so IsState reports the requested ID from then on.
        CurrentStateID = stateID;

		StateScriptableObjectStateDef stateDef = Def.ByID[stateID];
		
		CreateStateFromDef(stateDef);
		
		// Sent after StateManager.Change, so the START event carries the new state.
		evtManager.WriteEvent(StateManager.Current, "START");

        DoThingsAfterStateChange();
    }

    protected virtual void DoThingsAfterStateChange () {
        
    }

    public bool IsState(string stateID) {
        return (CurrentStateID == stateID);
    }

    public bool IsNotState(string stateID) {
        return !IsState(stateID);
    }

    /// <summary>
    /// Expects every ID wrapped in plus signs: with "+idle+walk+", current state walk matches
    /// because "+walk+" is contained.
    /// </summary>
    public bool IsStates(string stateIDCSV) {
        return stateIDCSV.Contains("+"+CurrentStateID+"+");
    }

    public bool IsNotStates(string stateIDCSV) {
        return !IsStates(stateIDCSV);
    }

	public virtual void Destroy() {
		StateManager.Destroy();
	}
	
	public virtual void Update() {
		_stateManager.Update();
	}

    public void ResetStaticAnalysis() {
        if(Def.StaticAnalysis != null) {
            Def.StaticAnalysis.Reset();
        }
    }
}
#endregion

#region StateScriptableObjectState
public class StateScriptableObjectState : State , IScriptable {
	
	public StateScriptableObjectStateDef Def;
	public Script ScriptInstance;
	public StateScriptableObject Parent;

	/// <summary>
	/// Advanced in Update by each frame's Time.deltaTime; reset only by RestartDelay.
	/// </summary>
	protected float _stateTime;
    public float stateTime {
        get { return _stateTime; }
    }

    public override void Initialize() {
        base.Initialize();

        if(Def.Script != null) {
            ScriptInstance = Def.Script.Instantiate(this);
        }
    }
    
	public override void Destroy() {
		if(ScriptInstance != null) {
			ScriptInstance.Destroy();
        }
    
        IEventManager evtManager = (ApplicationManager.current.Services.Get<IEventManager>() as IEventManager);
        evtManager.RemoveEventDispatcher(this);
    
        base.Destroy();
    }
        
	public override void Update() {
		_stateTime += Time.deltaTime;
		base.Update();
	}

	private Dictionary<string, bool> _alreadyProcessed = new Dictionary<string, bool>();

    /// <summary>
    /// Each distinct string fires once per state: Delay("2") is false until stateTime passes 2,
    /// true on that call, then false until RestartDelay. The key is the raw text, so "2" and "2.0"
    /// count separately.
    /// </summary>
    public bool Delay(string val) {
        if(_alreadyProcessed.ContainsKey(val)) {
            return false;
        }
		
		float delay = ScriptUtils.float_Parse(val);
        if (_stateTime > delay) {
            _alreadyProcessed[val] = true;
            return true;
        }
        
		return false;
    }

    public void RestartDelay() {
        _stateTime = 0;
        _alreadyProcessed = new Dictionary<string, bool>();
    }

	
    /// <summary>
    /// One counter shared by every Repeat call in this state; RestartDelay does not reset it.
    /// </summary>
    float _repeatCount = -1;

    /// <summary>
    /// The counter starts at freq on the first call past the delay, so that call already fires.
    /// With freq 1 and delay 3, a call at stateTime 3.02 with deltaTime 0.02 gives 1.02, which
    /// fires and resets to 0. After that it fires each time more than 1 second of deltaTime has
    /// built up, counted once per call.
    /// </summary>
    public bool Repeat(string freqStre, string delayStr) {
		float freq = ScriptUtils.float_Parse(freqStre);
		float delay = ScriptUtils.float_Parse(delayStr);
		
		if(_stateTime > delay) {
            if(_repeatCount < 0) {
                _repeatCount = freq;
            }
			_repeatCount += Time.deltaTime;
			if(_repeatCount > freq) {
				_repeatCount = 0;
				return true;
			}
        }
        
        return false;
    }

	
	public override string ToString() {
		return Def.ID;
	}
}
#endregion

#region StateScriptableObjectEventHandler
public class StateScriptableObjectEventHandler : EventDispatcher {
}
#endregion
