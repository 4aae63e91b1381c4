/*
 * Tracks PC input for the adventure from frame to frame: mouse and touch button edges, pointer
 * position and speed, what the pointer hovers over by raycast, and keyboard accessibility focus.
 * Update must run once per frame, and its first call subscribes to focus changes from the focus
 * manager. The pointer position follows the mouse when it moves; otherwise, in key mode, it
 * follows the focused element. IsOver and GetOver read hover state saved on the last frame the
 * mouse moved.
 */
using UnityEngine;
using PelveTec.Inputs;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.Accessibiliy;

namespace PelveTec.AdventureEngine{
	using PelveTec.Services;


	public class InputManagerPC : IService, IInputManager
	{

		/// <summary>
		/// When this is true, mouse movement is ignored for both the pointer position and
		/// raycasting, so only key focus moves the pointer.
		/// </summary>
		public static bool NO_MOUSE = false;
		#region IInputManager implementation
		protected bool _isMouseDown;
		protected bool _isMouseUp;
		protected bool _isMousePressing;
		/// <summary>
		/// Refreshed only on frames where the mouse moved, so it keeps the last hit in between.
		/// </summary>
		protected RaycastHit _hit = new RaycastHit();

		public RaycastHit hit {
			get {
				return _hit;
			}
		}

		public bool IsMouseDown ()
		{
			return _isMouseDown;
		}
		
		public bool IsMouseUp ()
		{
			return _isMouseUp;
		}
		
		public bool IsMousePressing ()
		{
			return _isMousePressing;
		}

		protected bool _keyMode;
		protected IAccessibilityFocusableElement _selectedElement;

		protected Transform _ref2HitTransform;
		protected GameObject _ref2HitGameObject;
		protected GameObject _ref2HitTransformParentGameObject;
		
		/// <summary>
		/// A focused element counts first. The cast to MonoBehaviour can throw, and any exception
		/// is swallowed. With accessibility on, only the focused element counts; otherwise the hit
		/// object or its direct parent also counts.
		/// </summary>
		public bool IsOver (GameObject gameObject)
		{

			try {
				if (_selectedElement != null && ((MonoBehaviour)_selectedElement).gameObject == gameObject) {
					return true;
				}
			} catch (System.Exception) {
			}
			if (!AdventureConfig.AccessibilityToggle) {
				if (this._ref2HitTransform != null && this._ref2HitGameObject != null) {
					if (this._ref2HitGameObject == gameObject) return true;
					else if (this._ref2HitTransformParentGameObject != null && this._ref2HitTransformParentGameObject == gameObject) return true;
					else return false;
				}
				return false;
			}
			else 
				return false;
		}


		
		/// <summary>
		/// Reads _hit directly rather than the cached references that IsOver uses.
		/// </summary>
		public GameObject GetOver ()
		{
			if (_hit.transform != null && _hit.transform.gameObject != null) {
				return _hit.transform.gameObject;
			}
			return null;
		}

		protected Vector3 _lastMousePosition;
		protected Vector2 _lastPosition = Vector2.zero;
		protected Vector2 _speed = Vector2.zero; 
		
		public Vector2 Position {
			get {
				return (Vector2)_position;
			}
			set {
				this._position = value;
			}
		}



			
		public Vector2 Speed {
			get {
				return _speed;
			}
		}
				
		protected Vector3 _position;


		#endregion

		public bool keyModeOn {
			set {
				this._keyMode  = value;
			}
		}
		protected bool _accessibilityListened = false;
		/// <summary>
		/// A destroyed element shows up through Unity's null comparison and is removed from the
		/// focus manager. Otherwise the manager switches to key mode and moves the pointer to the
		/// element's screen position.
		/// </summary>
		public void hAccessibilityFocusChanged (IAccessibilityFocusableElement element)
		{
		
			if (element == null) return;
			try	{
				// check if the element has been destroyed
				if (((MonoBehaviour)element).gameObject == null) {
					AccessibilityManager.currentFocusManager.RemoveElement(element);
					return;
				}
			} catch (System.Exception) {
				return;
			}
			this._keyMode = true;
			this._selectedElement = element;
			this._position = element.ScreenCoordinates;
			element.ForceSelect ();
		}
		
		/// <summary>
		/// Compares against the mouse position stored by Update in the previous frame, so it must
		/// run before Update overwrites _lastMousePosition.
		/// </summary>
		public void UpdatePosition() {

			if ( Input.mousePosition != _lastMousePosition  && !NO_MOUSE) {
				this._position = Input.mousePosition;
			}
			if ( Input.mousePosition == _lastMousePosition || NO_MOUSE) {
				if (this._keyMode && this._selectedElement != null) {
					try {
						// check if the element has been destroyed
						if (((MonoBehaviour)_selectedElement).gameObject == null) {
							_selectedElement  = null;
							return;
						}
					} catch (System.Exception) {
						_selectedElement  = null;
						return;
					}
					this._position = _selectedElement.ScreenCoordinates;
				}
			}
		}

		
		
		public void Update(){
			


			if (!_accessibilityListened) {
				AccessibilityManager.currentFocusManager.OnChangeWithKeys += hAccessibilityFocusChanged;
				_accessibilityListened = true;
			}

			UpdatePosition();
			

			
			if ( Input.mousePosition != _lastMousePosition  && !NO_MOUSE) {
								// _position has just been set from the mouse by UpdatePosition, so
								// on the next frame a mouse that has not moved compares equal.
								this._lastMousePosition = this._position;
				this._keyMode = false;	
				
				
				if (Camera.main != null) {
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				
				// The result is overwritten even when nothing is hit, leaving _hit.transform null.
				Physics.Raycast (ray, out _hit);
				 _ref2HitTransform = _hit.transform;
				if (_ref2HitTransform != null) {
						_ref2HitGameObject = _ref2HitTransform.gameObject;
						if (_ref2HitTransform.parent != null) _ref2HitTransformParentGameObject = _ref2HitTransform.parent.gameObject;
						else _ref2HitTransformParentGameObject = null;
						
					// The pointer counts as over something if the hit object has an
					// AccessibleScript or the GUI reports a hovered component.
					if (_ref2HitGameObject.GetComponent<AccessibleScript>() != null || EvilGui.instance().hoverComponent != null)
					{
						MousePointerOver();
					}
					else {
						MousePointerOut();
					}
				}
				else {
						MousePointerOut();
					}
				}
			}
			// Any of the three buttons counts.
			this._isMouseUp = Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2);
			this._isMouseDown = Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2);


			
			// Touch support
			if (Input.touchCount > 0) {
				// Only the first touch is read, and it can only set the flags, never clear them.
				if (Input.touches[0].phase == TouchPhase.Began) this._isMouseDown = true;
				if (Input.touches[0].phase == TouchPhase.Ended)	this._isMouseUp = true;
			}
			// Pressing stays true from the down frame until the up frame. If both happen in the
			// same frame, it ends up false.
			if (_isMouseDown) _isMousePressing = true;
			if (_isMouseUp) _isMousePressing = false;
			
			// Speed is measured per frame in screen units. Example: Position (100,50) with a last
			// position of (90,50) gives (10,0).
			_speed = Position - _lastPosition;
			_lastPosition = Position;
		}

		public bool overSomething = false;

		protected void MousePointerOver() {
			overSomething = true;
			GUIMousePointer.Self.Over();
			
		}
		
		protected void MousePointerOut() {

			// Does nothing until an adventure and its view exist.
			if (Adventure.current == null) return;
			if (Adventure.current.view == null) return;
			
			Adventure.current.view.ManageMousePointerOut();
		}


	}
}
