/*
 * Turns Unity mouse, touch and accessibility-keyboard input into a pointer position, a per-frame
 * movement delta, press edges and a latched pressing flag. It then raycasts from that position
 * through the main camera to find the object under the pointer. Update must run once per frame
 * before the query methods, which only read the fields it fills. IsOver and GetOver report the
 * object from the last raycast, and the press queries report the edges seen in the last Update.
 */
using UnityEngine;

using PelveTec.Services;

using PelveTec.Accessibiliy;

namespace PelveTec.Inputs
{
    /// <summary>
    /// The one that provides mouse and touch input to the project.
    /// </summary>
    public class InputManagerMouse : IService, IInputManager
    {
        #region protected fields

        /// <summary>
        /// The down and up flags are true only for the Update in which a button or the first touch
        /// went down or up; _isMousePressing stays set between those two edges.
        /// </summary>
        protected bool _isMouseDown;
        protected bool _isMouseUp;
        protected bool _isMousePressing;

        /// <summary>
        /// Overwritten by every raycast; on a miss its transform is null.
        /// </summary>
        protected RaycastHit _hit = new RaycastHit();

        protected Transform _ref2HitTransform;
        protected GameObject _ref2HitGameObject;
        protected GameObject _ref2HitTransformParentGameObject;

        /// <summary>
        /// Mouse position from the previous Update, so a position chosen by the keyboard is kept
        /// until the mouse really moves.
        /// </summary>
        protected Vector3 _lastMousePosition;

        protected Vector2 _lastPosition = Vector2.zero;
        protected Vector2 _speed = Vector2.zero;
        protected Vector3 _position;

        #endregion

        /// <summary>
        /// The hit.
        /// </summary>
        public RaycastHit hit
        {
            get
            {
                // RaycastHit is a struct, so callers get a copy and cannot change the stored hit.
                return _hit;
            }
        }

        #region public 
        public bool IsMouseDown()
        {
            return _isMouseDown;
        }

        public bool IsMouseUp()
        {
            return _isMouseUp;
        }

        public bool IsMousePressing()
        {
            return _isMousePressing;
        }

        /// <summary>
        /// True when the given object is the one hit by the last raycast or its direct parent;
        /// deeper ancestors do not count, and a miss returns false.
        /// </summary>
        public bool IsOver(GameObject gameObject)
        {
            if (_ref2HitTransform != null &&
                _ref2HitGameObject != null)
            {
                if (_ref2HitGameObject == gameObject)
                {
                    return true;
                }
                else if (_ref2HitTransformParentGameObject != null &&
                    _ref2HitTransformParentGameObject == gameObject)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public GameObject GetOver()
        {
            if (_hit.transform != null && _hit.transform.gameObject != null)
            {
                return _hit.transform.gameObject;
            }

            return null;
        }


        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        public Vector2 Position
        {
            // The value is stored in a Vector3, so reading drops z and setting leaves z at zero.
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        /// <summary>
        /// Gets the speed.
        /// </summary>
        /// <value>
        /// The speed.
        /// </value>
        public Vector2 Speed
        {
            // Screen-space movement between the last two Updates; for example, (110,45) after
            // (100,50) gives (10,-5).
            get
            {
                return _speed;
            }
        }

        public void UpdatePosition()
        {
        } 
        #endregion

        /// <summary>
        /// Update 
        /// </summary>
        public void Update()
        {
            // A select key moves the pointer to the focused accessibility element, but a mouse
            // move in the same frame overrides it just below.
            if (AccessibilityManager.currentKeyb.OnSelectKeys())
            {
                _position = AccessibilityManager.Self.GetFocus().ScreenCoordinates;
            }
	
            if(Input.mousePosition != _lastMousePosition)
            {
                _position = Input.mousePosition;
                _lastMousePosition = Input.mousePosition;
            }

            // Without a main camera the hit is not tested, so hover keeps its previous value.
            if (Camera.main != null)
            {
            Ray testRay = Camera.main.ScreenPointToRay(Position);
            Physics.Raycast(testRay, out _hit);

            _ref2HitTransform = _hit.transform;
            if (_ref2HitTransform != null)
            {
                _ref2HitGameObject = _ref2HitTransform.gameObject;
                _ref2HitTransformParentGameObject = null;

                if (_ref2HitTransform.parent != null)
                {
                    _ref2HitTransformParentGameObject = _ref2HitTransform.parent.gameObject;
                }
            }
            }

            _isMouseUp = Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2);
            _isMouseDown = Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2);

            // Only the first touch is read; its Began and Ended phases act like a button going
            // down and up.
            if (Input.touchCount > 0)
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    _isMouseDown = true;
                }

                if (Input.touches[0].phase == TouchPhase.Ended)
                {
                    _isMouseUp = true;
                }
            }

            if (_isMouseDown)
            {
                _isMousePressing = true;
            }
            // Checked after the down test, so when down and up land in the same frame the pressing
            // flag ends false.
            if (_isMouseUp)
            {
                _isMousePressing = false;
            }

            _speed = Position - _lastPosition;
            _lastPosition = Position;
        }
    }
}
