/*
 * Lets a Unity component be focused through AccessibilityManager.Self, and turns focus changes
 * into OnSelect, OnDeSelect and OnOk events. Start registers it when AddToFocusManagerOnStart is
 * set, and OnDisable unregisters it; _Added makes repeated calls to either do nothing. IsCurrent
 * is set from outside, and each Update compares it with rollover so that selection and deselection
 * fire once per change rather than every frame.
 */
using UnityEngine;
using PelveTec.Accessibiliy;
using PelveTec.AdventureEngine;

public class AccessibleScript : MonoBehaviour, IAccessibilityFocusableElement {
	public delegate void AccessibilityEvent();	
		
	public event AccessibilityEvent OnOk;
	public event AccessibilityEvent OnSelect;
	public event AccessibilityEvent OnDeSelect;
	
	
	protected bool _Added;
	public bool AddToFocusManagerOnStart = true;
	/// <summary>
	/// True while the element was already focused on the previous Update; flipping it is what
	/// limits the select and deselect calls to one per focus change.
	/// </summary>
	public bool rollover;

	protected bool _isCurrent;

	protected bool _enabledUpdate = true;

	protected string _layer = string.Empty;
	public string layer
	{
		get { return _layer; }
		set { _layer = value; }
	}
	
	// Use this for initialization
	public virtual void Start () {
		this.Initialize();
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// Fix per destroy dei frame di fly del cursore
		if(this.gameObject == null) {
			Destroy(this);
			return;
		}

		if( this.IsCurrent ) {
			if( !this.rollover ) {
				
				/// SPECIAL CASE
				if(AdventureConfig.AccessibilityToggle) {
					// PRIMO IF: AccessibileSelectableInventoryItem
					// PERCHE': Se lo metto fuori in generale (ma dentro questo if) su ios quando apro l'inventario per la prima volta non fa il flick dell'arch vacuus
					if (this is AccessibileSelectableInventoryItem) {
						// With AccessibilityToggle on, an AccessibileSelectableInventoryItem that
						// gains focus raises no selection here, yet rollover still becomes true,
						// so losing focus later still raises OnDeSelect.
						Debug.Log("Qui ho messo questo if, altrimenti su ios quando aprivo l'inventario faceva rollover di un item e veniva chiamato OnAccesibilitySelected() senza flick");
					} else {

						this.OnAccessibilitSelected();

					}
				} else {
					this.OnAccessibilitSelected();
				}
			}
			this.rollover = true;
		} else {
			if( this.rollover ) {
				this.OnAccessibilitDeselected();
			}
			this.rollover = false;
		}
	}
	
	public void Initialize() {
		if (!this.AddToFocusManagerOnStart) {
			return;
		}
		
		this.AddToFocusManager();
	}

	/// <summary>
	/// Start runs only once per component, so after a disable and re-enable the element stays out
	/// of the focus manager until AddToFocusManager is called again.
	/// </summary>
	public virtual void OnDisable() {
		this.RemoveFromFocusManager();	
	}
	
	public void AddToFocusManager() {
		if (this._Added) {
			return;
		}
	
		AccessibilityManager.Self.AddToFocusManager(this);
		this._Added = true;
	}
	
	public void RemoveFromFocusManager() {
		if (!this._Added) {
			return;
		}
		// Cleared before unregistering, so the element is no longer marked as focused once the
		// manager drops it.
		IsCurrent = false;
		AccessibilityManager.Self.RemoveFromFocusManager(this);
		this._Added = false;
	}
	
	public bool IsFocusManaged() {
		return this._Added;
	}
	
	/// <summary>
	/// Raises OnSelect here itself, without going through the rollover check in Update.
	/// </summary>
	public void ForceSelect() {
		AccessibilityManager.Self.SetFocus(this);
		
		if (this.OnSelect != null) {
			this.OnSelect();
	    }
	}
	
	public virtual void OnAccessibilityMousePressing() {
	}
	
	public virtual void OnAccessibilityMouseDown() {
	}
	
	public virtual void OnAccessibilityMouseUp() {
	}
	
	public virtual void OnAccessibilityKeyOk() {
		if (this.OnOk != null) {
			this.OnOk();
	    }
	}
	
	public virtual void OnAccessibilitSelected() {
		if (this.OnSelect != null) {
			this.OnSelect();
	    }
	}

	public virtual void OnAccessibilitDeselected() {
		if (this.OnDeSelect != null) {
			this.OnDeSelect();
	    }
	}
	
	public bool IsCurrent {
		get {
			return this._isCurrent;
		}
		set {
			this._isCurrent = value;
		}
	}
	
	/// <summary>
	/// Projects the object's world position through the main camera; a disabled component, a
	/// missing object or any exception (which is logged) gives Vector2.zero.
	/// </summary>
	public virtual Vector2 ScreenCoordinates {
		get {
			try {
				if(!this.enabled) {
					return (Vector2)Vector3.zero;
				}
				// Fix per destroy dei frame di fly del cursore
				if(this.gameObject == null) {
					return Vector2.zero;
				}
				return (Vector2)(Camera.mainCamera.WorldToScreenPoint(this.gameObject.transform.position));
			} catch(System.Exception e) { Debug.Log("error=" + e.Message); }
			return Vector2.zero;
		}
	}

	public virtual void Disable() {
		this._enabledUpdate = false;
	}

	public virtual void Enable() {
		this._enabledUpdate = true;
	}
}
