/*
 * Keeps the menu's active elements both in a dictionary keyed by ID, used for name lookups and
 * neighbour search, and in a list, used for tab order, and tracks the one selected element. Update
 * is meant to run every frame. Tab cycles through the list in screen reading order, arrow keys
 * pick the nearest element in that direction, Return or Space confirms, and a quick drag raises
 * OnSwipe. Elements register through AddActiveElement, which also hands them this manager.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using PelveTec.AdventureEngine;


/// <summary>
/// manage a list of active elements, providing an easy interface select any element
/// </summary>
public class MainMenuActiveElementManager {

    public delegate void SwipeEvent(Vector2 delta);
    /// <summary>
    /// Raised with the drag vector from press to release; the event stays null until something
    /// subscribes, hence the check in SwipeUpdate.
    /// </summary>
    public event SwipeEvent OnSwipe;


    /// <summary>
    /// current selected element
    /// </summary>
    protected IMainMenuActiveElement _selected;
    /// <summary>
    /// list of known IActiveElements
    /// </summary>
    protected Dictionary<string, IMainMenuActiveElement> _activeElements = new Dictionary<string, IMainMenuActiveElement>();
    /// <summary>
    /// list of known IActiveElements
    /// </summary>
    protected List<IMainMenuActiveElement> _activeElementsList = new List<IMainMenuActiveElement>();

    /// <summary>
    /// get curretn of current selected element
    /// </summary>
    public IMainMenuActiveElement currentSelected {
        get { return _selected; }
    }

    public List<IMainMenuActiveElement> elements {
        get { return _activeElementsList; }
    }



    #region SWIPE CONTROL
    /// <summary>
    /// Position of the selection in _activeElementsList, set by Select and advanced by MoveNext;
    /// the next two fields hold the press position and the seconds since that press.
    /// </summary>
    protected int _currentIndex;
    protected float _timeOnDown;
    protected Vector2 _positionOnDown = Vector2.zero;


    #endregion

    #region push/get/remove elements

    /// <summary>
    /// push a new IActiveElements
    /// </summary>
    public void AddActiveElement(IMainMenuActiveElement element) {
        // A repeated ID replaces the dictionary entry but the list keeps both elements, so the
        // older one stays reachable by Tab but not by name or arrow keys.
        _activeElements[element.ID] = element;
        _activeElementsList.Add(element);
        element.manager = this;
    }

    /// <summary>
    /// remove an IActiveElements
    /// </summary>
    public void RemoveActiveElement(IMainMenuActiveElement element) {
        // Removes whatever is stored under this ID, which after a repeated ID may not be the
        // element removed from the list.
        _activeElements.Remove(element.ID);
        _activeElementsList.Remove(element);
    }

    /// <summary>
    /// remove all IActiveElements
    /// </summary>
    public void DestroyActiveElements() {
        // Values are copied to an array first because RemoveActiveElement changes the dictionary,
        // and changing it while enumerating its values throws; elements held only in the list are
        // dropped by the reset below without being destroyed.
        IMainMenuActiveElement[] elementsToRemove = new MainMenuActiveElement3D[_activeElements.Values.Count];
        _activeElements.Values.CopyTo(elementsToRemove, 0);
        foreach (IMainMenuActiveElement element in elementsToRemove) {
            RemoveActiveElement(element);
            element.Destroy();
        }

        _activeElements = new Dictionary<string, IMainMenuActiveElement>();
        _activeElementsList = new List<IMainMenuActiveElement>();
    }
    #endregion

    /// <summary>
    /// select one IActiveElement
    /// </summary>
    public void Select(IMainMenuActiveElement element, bool selectedByKey = false) {
        _selected = element;
        // IndexOf gives -1 for an element not in the list, so the next Tab moves to index 0.
        _currentIndex = _activeElementsList.IndexOf(element);

        // Key-driven selection moves the input pointer onto the element, so the pointer position
        // follows the key choice.
        if (selectedByKey) {
            Adventure.current.ui.inputManager.Position = element.ScreenCoordinates;
        }
    }

    /// <summary>
    /// am i the current selected element?
    /// </summary>
    public bool AmISelected(IMainMenuActiveElement element) {
        return _selected == element;
    }

    /// <summary>
    /// am i the current selected element?
    /// </summary>
    public bool AmISelected(string elementName) {
        if (!_activeElements.ContainsKey(elementName)) return false;
        return AmISelected(_activeElements[elementName]);
    }

    /// <summary>
    /// return a eletment by name
    /// </summary>
    public IMainMenuActiveElement GetElement(string elementName) {
        if (!_activeElements.ContainsKey(elementName)) return null;
        return _activeElements[elementName];
    }





    #region INPUT
    /// <summary>
    /// update key control
    /// </summary>
    public void Update() {
        // Each key acts on release and is checked on its own, so two keys released in the same
        // frame both act, in this order.
        if (Input.GetKeyUp(KeyCode.Tab) ) {
            MoveNext();
        }

        if (Input.GetKeyUp(KeyCode.UpArrow)) {
            MoveUp();
        }

        if (Input.GetKeyUp(KeyCode.DownArrow)) {
            MoveDown();
        }

        if (Input.GetKeyUp(KeyCode.LeftArrow)) {
            MoveLeft();
        }

        if (Input.GetKeyUp(KeyCode.RightArrow)) {
            MoveRight();
        }

        if (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Space)) {
            Confirm();
        }

        SwipeUpdate();
    }

    protected void SwipeUpdate() {
        if (MainMenu.Destroyed) return;
        _timeOnDown += Time.deltaTime;

        Vector2 delta = MainMenu.instance.inputManager.Speed;

        if (MainMenu.instance.inputManager.IsMouseDown()) {
            _positionOnDown = MainMenu.instance.inputManager.Position;
            _timeOnDown = 0;
        }
        if (MainMenu.instance.inputManager.IsMouseUp()) {
            // A zero press position means no press has been recorded yet; a press exactly at the
            // screen origin is treated the same way.
            if (_positionOnDown != Vector2.zero) {
                Vector2 diff = MainMenu.instance.inputManager.Position - _positionOnDown;

                // A swipe is a move of more than 10 units within 2 seconds of the press: pressing
                // at (100, 200) and releasing at (130, 204) gives (30, 4), length about 30.3, so
                // OnSwipe receives (30, 4).
                if (diff.magnitude > 10 && _timeOnDown < 2) {
                    if(OnSwipe != null) OnSwipe.Invoke(diff);
                }
            }
        }
    }

    protected void Confirm() {
        if (_selected != null) {
            _selected.Confirm();
        }
    }


    /// <summary>
    /// select next element by key tab
    /// </summary>
    protected void MoveNext() {
        // Sorting each time keeps tab order matched to current screen positions; with three
        // elements the index wraps from 2 back to 0.
        if (_activeElementsList.Count == 0) return;
        _activeElementsList.Sort(ComparisonByPos);
        _currentIndex++;
        if (_currentIndex >= _activeElementsList.Count) {
            _currentIndex = 0;
        }
        Select(_activeElementsList[_currentIndex], false);

        Adventure.current.ui.inputManager.Position = _activeElementsList[_currentIndex].ScreenCoordinates;
        
    }

    /// <summary>
    /// select next left
    /// </summary>
    protected void MoveLeft() {
        // With nothing selected, the first dictionary element becomes the start. Candidates lie
        // strictly to the left and the nearest one is chosen; with none, the selection stays, and
        // any error falls back to the first element.
        if (_selected == null) SetCurrentToFirst();

        List<IMainMenuActiveElement> found = new List<IMainMenuActiveElement>();
        try {
            foreach (IMainMenuActiveElement element in _activeElements.Values) {

                if (element == null) {
                    
                } else {
                    if (element == null || _selected == null) {
                        continue;
                    }
                    if (element.ScreenCoordinates.x < _selected.ScreenCoordinates.x) found.Add(element);
                }
            }

            found.Sort(CompareDistance);
        }
        catch (System.Exception e) {
            SetCurrentToFirst();
            Debug.Log("error =" + e.Message);
        }
        if (found.Count > 0) {
            Select(found[0], false);
        }
    }

    /// <summary>
    /// select next right element
    /// </summary>
    protected void MoveRight() {
        // Same search as MoveLeft, keeping elements strictly to the right.
        if (_selected == null) SetCurrentToFirst();

        List<IMainMenuActiveElement> found = new List<IMainMenuActiveElement>();
        try {
            foreach (IMainMenuActiveElement element in _activeElements.Values) {

                if (element == null) {

                } else {
                    if (element == null || _selected == null) {
                        continue;
                    }
                    if (element.ScreenCoordinates.x > _selected.ScreenCoordinates.x) found.Add(element);
                }
            }

            found.Sort(CompareDistance);
        } catch (System.Exception e) {
            SetCurrentToFirst();
            Debug.Log("error =" + e.Message);
        }
        if (found.Count > 0) {
            Select(found[0], false);
        }
    }

    /// <summary>
    /// select up element
    /// </summary>
    protected void MoveUp() {
        // Unity screen y grows upward, so elements with a larger y are above the selection.
        if (_selected == null) SetCurrentToFirst();

        List<IMainMenuActiveElement> found = new List<IMainMenuActiveElement>();
        try {
            foreach (IMainMenuActiveElement element in _activeElements.Values) {

                if (element == null) {

                } else {
                    if (element == null || _selected == null) {
                        continue;
                    }
                    if (element.ScreenCoordinates.y > _selected.ScreenCoordinates.y) found.Add(element);
                }
            }

            found.Sort(CompareDistance);
        } catch (System.Exception e) {
            SetCurrentToFirst();
            Debug.Log("error =" + e.Message);
        }

        if (found.Count > 0) {
            Select(found[0], false);
        }
    }

    /// <summary>
    /// select down element
    /// </summary>
    protected void MoveDown() {
        // Same search as MoveUp, keeping elements with a smaller y, which sit lower on screen.
        if (_selected == null) SetCurrentToFirst();

        List<IMainMenuActiveElement> found = new List<IMainMenuActiveElement>();
        try {
            foreach (IMainMenuActiveElement element in _activeElements.Values) {

                if (element == null) {

                } else {
                  

                    if (element == null || _selected == null) {
                        continue;
                    }
                    
                    if (element.ScreenCoordinates.y < _selected.ScreenCoordinates.y) found.Add(element);
                }
            }

            found.Sort(CompareDistance);
        }
        catch (System.Exception e) {
            SetCurrentToFirst();
            Debug.Log("error =" + e.Message);
        }
        if (found.Count > 0) {
            Select(found[0], false);
        }


    }

    /// <summary>
    /// comparisom function to organize by distance
    /// </summary>
    private int CompareDistance(IMainMenuActiveElement a, IMainMenuActiveElement b) {
        //calculate distances from current selected
        float distA = Mathf.Pow(a.ScreenCoordinates.x - _selected.ScreenCoordinates.x, 2) + Mathf.Pow(a.ScreenCoordinates.y - _selected.ScreenCoordinates.y, 2);
        // Squared distances sort the same way as real distances: from a selection at (0, 0), an
        // element at (3, 4) scores 25 and one at (6, 0) scores 36, so the first sorts ahead; equal
        // scores return 0.
        float distB = Mathf.Pow(b.ScreenCoordinates.x - _selected.ScreenCoordinates.x, 2) + Mathf.Pow(b.ScreenCoordinates.y - _selected.ScreenCoordinates.y, 2);


        if (distA > distB) return 1;
        if (distA < distB) return -1;
        return 0;
    }

    /// <summary>
    /// select first element
    /// </summary>
    public void SetCurrentToFirst() {
        // The start is the first value in dictionary enumeration order, not the first in tab
        // order; with no element registered nothing is selected.
        IMainMenuActiveElement[] elementsToMove = new MainMenuActiveElement3D[_activeElements.Values.Count];
        _activeElements.Values.CopyTo(elementsToMove, 0);
        if (elementsToMove.Length == 0) return;

        Select(elementsToMove[0], false);
    }

    public void pointerClick() {
        if (_selected != null) {
            _selected.Click();
        }
    }

    #endregion



    public static int ComparisonByPos(IMainMenuActiveElement a, IMainMenuActiveElement b) {

        // Null elements sort to the end of the list.
        if (a == null) return 1;
        if (b == null) return -1;

        // The sort key is y * 100 - x, largest first, so top rows come first and, within a row,
        // left comes before right. At y 300, x 50 gives 29950 and x 200 gives 29800; at y 100, x
        // 10 gives 9990, so it follows both.
        if ((-a.ScreenCoordinates.x + (a.ScreenCoordinates.y * 100)) == (-b.ScreenCoordinates.x + b.ScreenCoordinates.y * 100)) return 0;
        bool val = ((-a.ScreenCoordinates.x + (a.ScreenCoordinates.y * 100)) > (-b.ScreenCoordinates.x + b.ScreenCoordinates.y * 100 )) ;
        if (val) return -1;

        return 1;
    }



}
