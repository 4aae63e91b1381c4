/*
 * A menu item component that checks every frame whether the main menu's input manager has the
 * pointer over it, or the current state's element manager has it selected. When either turns true,
 * it reports itself to its own manager through Select, so pointer and keyboard selection stay in
 * step. Subclasses hook in through Initialize, OnSelect, Click, Confirm and UpdateContents.
 * Removal from the element manager happens when the component is disabled or through Destroy, and
 * a flag keeps Destroy from running after a disable.
 */
using UnityEngine;

/// <summary>
/// level select element handler
/// menu 3D objects collider should have this behaviour attached
/// </summary>
public class MainMenuActiveElement3D : MonoBehaviour, IMainMenuActiveElement {

    /// <summary>
    /// whe should have a manager here
    /// </summary>
    protected MainMenuActiveElementManager _manager;
    /// <summary>
    /// IMainMenuActiveElement ID
    /// </summary>
    protected string _id;

    /// <summary>
    /// control if the mouse is iber this element
    /// </summary>
    protected bool _amISelected;
    /// <summary>
    /// control mouse enter/exit trigger
    /// </summary>
    protected bool _over;

    /// <summary>
    /// access the manager
    /// </summary>
    public MainMenuActiveElementManager manager {
        get { return _manager; }
        set { _manager = value; }
    }
    /// <summary>
    /// access the element ID
    /// </summary>
    public string ID {
        get { return _id; }
        set { _id = value; }
    }

    public Vector2 ScreenCoordinates {
        get {
            if (this.gameObject == null) {
                return Vector3.zero;
            }
            // The screen depth is dropped; the manager compares these points to steer arrow-key
            // moves and to place the pointer.
            return (Vector2)Camera.mainCamera.WorldToScreenPoint(this.gameObject.transform.position);
        }
    }


	// Use this for initialization
    public void Start() {
        Initialize();
    }

    public virtual void Initialize() {

    }

	public virtual void Update () {
        
        _over = MainMenu.instance.inputManager.IsOver(this.gameObject);

        bool elementSelected = _over || MainMenu.instance.currentState.elementMananger.AmISelected(this);

        // handle mouse enter/exit event
        if (_amISelected != elementSelected) {
            _amISelected = elementSelected;
            // Only the change to selected triggers Select and OnSelect; losing selection just
            // clears the flag, so OnSelect fires once per entry.
            if (_amISelected) {
                _manager.Select(this, false);
                OnSelect();
            }
        }
	}
    
    public void OnDisable() {
        try {
            MainMenu.instance.currentState.elementMananger.RemoveActiveElement(this);
        }
        catch (System.Exception e) {
            Debug.Log("ERROR MENU");
        }

        // Set even when removal fails, so a later Destroy call does nothing.
        alreadyDestroyed = true;
    }

    protected bool alreadyDestroyed;

    public virtual void Destroy() {
        if (alreadyDestroyed) return;

        MainMenu.instance.currentState.elementMananger.RemoveActiveElement(this);
        Object.Destroy(this.gameObject);
    }

    /// <summary>
    /// Update element view
    /// </summary>
    public virtual void UpdateContents() {
    }




    #region EVENTS

    /// <summary>
    /// called when mouse enter or element is selected
    /// </summary>
    public virtual void OnSelect() {

    }

    public void OnMouseOver() {

    }

    public virtual void Click () {

	}

    public virtual void Confirm() {
    }

    #endregion
}
