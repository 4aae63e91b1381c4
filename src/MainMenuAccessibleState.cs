/*
 * Base menu state that turns raw touch counts into gestures and drives a list of selectable
 * elements. Each frame, UpdateElements records the largest finger count seen during a gesture and
 * reports it only when every finger has lifted, so one, two or three fingers become tab, ok or
 * escape for a single frame. Subclasses fill the list in InitializeElements and react to the
 * gestures in CheckChangeState. Destroy unhooks every element and drops pending automation
 * commands.
 */
using UnityEngine;
using PelveTec.States;
using System.Collections.Generic;
using PelveTec.AdventureEngine;

public class MainMenuAccessibleState : State
{
    protected List<MainMenuAccessibleElement> _elements = new List<MainMenuAccessibleElement>();

    /// <summary>
    /// Finger count of the gesture just released; it holds a nonzero value for one frame only.
    /// </summary>
    protected int _nTouchesUp;
    /// <summary>
    /// Highest finger count seen since the last full release.
    /// </summary>
    protected int _nTempTouchesUp;

    protected int _selectedElementIndex;

    protected bool _canTouch;

    public override void Initialize()
    {
        Debug.Log("****ACCESSIBLEMENU: " + GetType());
        base.Initialize();
        InitializeElements();
        AdventureAccessibility.PlayBell();
    }

    public override void Update()
    {
        base.Update();
        UpdateElements();
        CheckChangeState();
    }

    public override void Destroy()
    {
        base.Destroy();
        ClearElements();

        AutomationCommandsManager.instance.DestroyAllRunningCommandsWithoutCallbacks();
    }

    public virtual bool OnPressEscape()
    {
        return _nTouchesUp == 3;
    }

    public virtual bool OnPressOk()
    {
        return _nTouchesUp == 2;
    }

    public virtual bool OnPressTab()
    {
        return _nTouchesUp == 1;
    }

    public virtual void CheckChangeState()
    {

    }

    public virtual T ChangeState<T>() where T : MainMenuAccessibleState
    {
        return MainMenuAccessible.Self.StateManager.Change<T>() as T;
    }

    protected virtual void InitializeElements()
    {

    }

    public virtual void UpdateElements()
    {
        var nTouches = Input.touches.Length;

        if (nTouches == 0)
        {
            _canTouch = true;
        }

        if (_canTouch)
        {
            // Example: touches go 1, 2, then 0, so the peak becomes 2. On release _nTouchesUp is
            // set to 2, which triggers OnPressOk. On the next frame with no touches, the peak is
            // back to 0, so _nTouchesUp resets to 0.
            if (nTouches > _nTempTouchesUp)
            {
                _nTempTouchesUp = nTouches;
            }

            if (nTouches == 0)
            {
                _nTouchesUp = _nTempTouchesUp;
                _nTempTouchesUp = 0;
            }
            else
            {
                _nTouchesUp = 0;
            }
        }

        if (OnPressTab())
        {
            SelectNext();
        }

        if (OnPressOk())
        {
            // The index starts at 0, so an ok gesture activates the first element even before any
            // tab.
            if (_elements.Count > 0)
            {
                var element = _elements[_selectedElementIndex];
                if (element != null)
                {
                    element.Ok();
                }
            }
        }
    }

    public void AddElement(MainMenuAccessibleElement element)
    {
        _elements.Add(element);

        element.OnOk += hOnElementOk;
        element.OnSelect += hOnElementSelect;
    }

    public void RemoveElement(MainMenuAccessibleElement element)
    {
        _elements.Remove(element);

        element.OnOk -= hOnElementOk;
        element.OnSelect -= hOnElementSelect;
    }

    public void ClearElements()
    {
        // A copy is iterated because RemoveElement changes _elements during the loop.
        var es = _elements.ToArray();

        foreach (var e in es)
        {
            RemoveElement(e);
        }

        _elements = new List<MainMenuAccessibleElement>();
    }

    public void SelectNext()
    {
        if (_elements.Count <= 0) return;

        // The index increments before selecting, so with 3 elements it goes 0 to 1, 1 to 2, then 2
        // to 0.
        _selectedElementIndex++;
        if (_selectedElementIndex >= _elements.Count)
        {
            _selectedElementIndex = 0;
        }
        _elements[_selectedElementIndex].Select();
    }

    public virtual void hOnElementSelect(MainMenuAccessibleElement element)
    {
        Debug.Log("SELECT:" + element);
    }

    public virtual void hOnElementOk(MainMenuAccessibleElement element)
    {
        Debug.Log("CLICK:" + element);
    }

    public void StartAGame()
    {
        SentenceReader.Self.Stop();
        AdventureAccessibility.PlayHelp_Loading();

        // The ease from 0 to 1 serves only as a 2-second delay, so the loading cue plays before
        // the scene changes.
        Easing.easeFloat(0f, 1f, 2f, EasingType.Linear).setOnEasingComplete(() =>
        {
            if (EntryPoint.Self == null)
            {
                Application.LoadLevel("_Main");
            }
            else
            {
                EntryPoint.Self.CreateAccessibilityMode();
            }
        });
    }

    protected void Timer(float time, AutomationCommand.AutomationCommandEvent onEndCallback)
    {
        var timer = new AutomationTimer(time);
        timer.SetOnEnd(onEndCallback);
    }
}
