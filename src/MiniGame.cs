using System;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.AdventureEngine;
using PelveTec.Events;
using PelveTec.States;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Minigame that only has a so-called 'success' event. No other implementation logic provided
/// </summary>
public class MiniGame : Stateable, IMiniGame
{
    #region Events
    public event Adventure.GenericDelegateVOID OnSuccess;
    #endregion

    #region Paraments and Variables
    protected static MiniGame _current;
    /// <summary>
    /// On mini game success this flag cn be set to true and when we back to last screen
    /// this handled by place placeholders
    /// </summary>
    public bool ignorePlaceHolderFromOnBackToLastScene;
    #endregion

    #region Getter and Setters
    public static MiniGame current { get { return _current; } }
    #endregion

    #region Handlers and Functions
    /// <summary>
    /// Initialize this instance.
    /// </summary>
    public override void Initialize()
    {
        _current = this;
        base.Initialize();

        MiniGamesUtils.StartListeningAdventureElementCreation();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    public virtual void Update()
    {
        StateManager.Update();

        if ((Adventure.current.view as AdventureView_Default).StateManager.Current is AdventureView_Default_State_Navigation)
        {
            (Adventure.current.view as AdventureView_Default).ChangeState<AdventureView_Default_State_MiniGame>();
            
        }
    }

    /// <summary>
    /// Destroy this instance.
    /// For this case is only stop listening for creation of adventureElementview create
    /// </summary>
    public virtual void Destroy()
    {
        _current = null;
        MiniGamesUtils.StopListeningAdventureElementCreation();
    }

    /// <summary>
    /// call when next solution step appears
    /// </summary>
    public virtual void OnNextSolutionStep()
    {
        if (StateManager == null)
        {
            return;
        }
        if (StateManager.Current == null)
        {
            return;
        }
        (StateManager.Current as MiniGameState).OnNextSolutionStep();
    }

    /// <summary>
    /// Call when mini game success is raised
    /// </summary>
    public virtual void Success()
    {
        if (OnSuccess != null)
        {
            OnSuccess();
        }
    }
    #endregion
}

public class MiniGameState : State
{
    #region Handlers and Functions
    public virtual void OnNextSolutionStep()
    {
    }
    #endregion
}
