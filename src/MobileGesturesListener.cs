/*
 * Turns single-pointer mouse or touch input into gesture callbacks: swipes that start at a screen
 * edge, a reverse swipe ending near the top, and a two-stroke cross. Update runs one step per
 * frame of a state machine driven by gestureState, which branches into swipeState for border
 * swipes or crossState for in-screen strokes. Each gesture is judged from Input.mousePosition on
 * the frame the button goes down, is held or goes up. A second finger resets every state, and
 * delegates fire only when assigned.
 */
using UnityEngine;

public class MobileGesturesListener : MonoBehaviour {
	
	/// <summary>
	/// Width in pixels of the edge band where a border swipe can begin.
	/// </summary>
	const int BORDERSPAN = 64;
	/// <summary>
	/// Extra distance past the edge band that a border swipe must travel before release.
	/// </summary>
	const int SWIPESPAN = 32;
	const int CROSS_ERROR = 30;
	
	#region VARIABLE
	
	private static MobileGesturesListener _instance;
	public MobileGesturesListenerEvent OnSwipeFromLeftBorder;
	public MobileGesturesListenerEvent OnSwipeFromRightBorder;	
	public MobileGesturesListenerEvent OnSwipeFromTopBorder;	
	public MobileGesturesListenerEvent OnSwipeFromBottomBorder;
	public MobileGesturesListenerEvent OnCrossGesture;
	public MobileGesturesListenerEvent OnSwipeFromTopBorderReverse;
	
	private GESTURE_STATE gestureState;
	
    private SWIPE_DIRECTIONS swipeState;
	private CROSS_STATE crossState;
	
    private Vector2 position;
	private Vector2 cross_firstLine;
	private Vector2 cross_secondLine;
	private float cross_timer;
	
	private float _mouseDownPositionX;
	/// <summary>
	/// Horizontal pixels moved since the last press; positive means rightward. It is updated only
	/// while the button is held and keeps its last value after release.
	/// </summary>
	public float flickDirection;
	
    private enum CROSS_STATE
	{
		NONE,
		BEGIN_FIRST_LINE,
		END_FIRST_LINE,
		BEGIN_SECOND_LINE,
		END_SECOND_LINE
	}
	
    private enum GESTURE_STATE
    {
		NONE,
		SWIPEFROMBORDER,
        SWIPETOBORDER,
        INSIDESCREENSGESTURES
    }
	
    private enum SWIPE_DIRECTIONS
    {
        NONE,
        TOPBOTTOM,
        BOTTOMTOP,
        RIGHTLEFT,
        LEFTRIGHT
    }

    #endregion
	
    #region PROPERTY
    /// <summary>
    /// Lazy singleton: the first access creates a new GameObject with this component attached.
    /// </summary>
    public static MobileGesturesListener Self
    {
        get {

            if (_instance == null) {
                GameObject gismo = new GameObject ("_MOBILEGESTURESLISTENER");
                _instance = gismo.AddComponent<MobileGesturesListener> ();
            }
            return _instance;

        }
    }

	#endregion
	
	#region FUNCTION
	
	public void Update ()
	{

		
		
		if (Input.GetMouseButtonDown (0) ) {
			_mouseDownPositionX = Input.mousePosition.x;
		}
		
		if( Input.GetMouseButton(0) ) {
                    flickDirection = Input.mousePosition.x - _mouseDownPositionX;
			
		}
		
		
		// Zero touches also takes this branch, so mouse input still drives gestures when there is
		// no touch screen.
		if (Input.touches.Length <= 1) {
			UpdateSingleFingerGestures ();
		} else {
			gestureState = GESTURE_STATE.NONE;
			swipeState = SWIPE_DIRECTIONS.NONE;
           crossState = CROSS_STATE.NONE;
		}
	} //MonoBehaviour Instance Method
	
	private void UpdateSingleFingerGestures ()
	{
		position = Input.mousePosition;

        // Flips y so that 0 is the top edge, which the border tests below assume.
        position.y = Screen.height - position.y;

        switch (gestureState) {
		case GESTURE_STATE.NONE:
            if (Input.GetMouseButton (0)) {
				// Checks run top, bottom, left, right, so a press in a corner counts as a vertical
				// swipe.
				if (position.y < BORDERSPAN) {
					swipeState = SWIPE_DIRECTIONS.TOPBOTTOM;
					gestureState = GESTURE_STATE.SWIPEFROMBORDER;
				} else if (position.y > Screen.height - BORDERSPAN) {
					swipeState = SWIPE_DIRECTIONS.BOTTOMTOP;
					gestureState = GESTURE_STATE.SWIPEFROMBORDER;
				} else if (position.x < BORDERSPAN) {
					swipeState = SWIPE_DIRECTIONS.LEFTRIGHT;
					gestureState = GESTURE_STATE.SWIPEFROMBORDER;
				} else if (position.x > Screen.width - BORDERSPAN) {
					swipeState = SWIPE_DIRECTIONS.RIGHTLEFT;
					gestureState = GESTURE_STATE.SWIPEFROMBORDER;
				} else {
					gestureState = GESTURE_STATE.INSIDESCREENSGESTURES;
					// The two-second limit for the cross starts counting from this press.
					cross_timer = 0;
				}
			} 
            break;
		case GESTURE_STATE.SWIPEFROMBORDER:
            if (Input.GetMouseButtonUp (0) )
            {
                switch (swipeState)
                {
				case SWIPE_DIRECTIONS.TOPBOTTOM:
					// A release must land beyond 64 + 32 = 96 px from the starting edge, for
					// example y = 100 for a top swipe.
					if (position.y > BORDERSPAN + SWIPESPAN) {
						
						if (OnSwipeFromTopBorder != null) {
							OnSwipeFromTopBorder();				
						}						
					}
                   break;

                case SWIPE_DIRECTIONS.BOTTOMTOP:
					
					if (position.y < Screen.height - BORDERSPAN - SWIPESPAN) {
						if (OnSwipeFromBottomBorder != null) { 
							OnSwipeFromBottomBorder ();
						}						
					}
                    break;
				
				case SWIPE_DIRECTIONS.LEFTRIGHT:
					if (position.x > BORDERSPAN + SWIPESPAN) {
						if (OnSwipeFromLeftBorder != null) {
							OnSwipeFromLeftBorder();
						}						
					}
                    break;
				
				case SWIPE_DIRECTIONS.RIGHTLEFT:
					if (position.x < Screen.width - BORDERSPAN - SWIPESPAN) {
						if (OnSwipeFromRightBorder != null) {
							OnSwipeFromRightBorder();							
						}						
					}
					break;
				}
			
				swipeState = SWIPE_DIRECTIONS.NONE;
                gestureState = GESTURE_STATE.NONE;
            }
            break;

		// Entered only from the first cross stroke, so the callback fires on the following frame
		// and the state then resets.
		case GESTURE_STATE.SWIPETOBORDER:
			switch(swipeState) {
			case SWIPE_DIRECTIONS.BOTTOMTOP:
                if (OnSwipeFromTopBorderReverse != null)
                {
                    OnSwipeFromTopBorderReverse();
                }				
                break;
			}
			
			swipeState = SWIPE_DIRECTIONS.NONE;
			gestureState = GESTURE_STATE.NONE;
			break;

		case GESTURE_STATE.INSIDESCREENSGESTURES:
			
			cross_timer += Time.deltaTime;
			// The whole cross must finish within two seconds of the first press; otherwise the
			// state returns to idle.
			if (cross_timer > 2) {
				crossState = CROSS_STATE.NONE;
				gestureState = GESTURE_STATE.NONE;
				cross_timer = 0;
				break;
			}
			
			
			switch(crossState) {
				case CROSS_STATE.NONE:
					if (Input.GetMouseButton(0)) {
						// Stores the start point here; it is turned into a stroke vector on
						// release.
						cross_firstLine = position;
						crossState = CROSS_STATE.BEGIN_FIRST_LINE;
					}
					break;
				case CROSS_STATE.BEGIN_FIRST_LINE:
					if(Input.GetMouseButtonUp(0)) {
						cross_firstLine = position-cross_firstLine;
						// Integer division: on a 1080-pixel-high screen a stroke must be longer
						// than 216 px.
						if(cross_firstLine.magnitude > Screen.height/5) {
							
							Debug.Log(""+position.y);
							
							// A long first stroke released near the top is treated as the reverse
							// swipe instead of the start of a cross.
							if (position.y < 96) {
								swipeState = SWIPE_DIRECTIONS.BOTTOMTOP;
								gestureState = GESTURE_STATE.SWIPETOBORDER;
								crossState = CROSS_STATE.NONE;
								break;						
							}
							
							crossState = CROSS_STATE.END_FIRST_LINE;
						}
						else {
							crossState = CROSS_STATE.NONE;
							gestureState = GESTURE_STATE.NONE;
						}
					}
					break;
				case CROSS_STATE.END_FIRST_LINE:
					if(Input.GetMouseButton(0)) {
						cross_secondLine = position;
						crossState = CROSS_STATE.BEGIN_SECOND_LINE;
					}
					break;
				case CROSS_STATE.BEGIN_SECOND_LINE:
					if(Input.GetMouseButtonUp(0)) {
						cross_secondLine = position-cross_secondLine;
						if(cross_secondLine.magnitude > Screen.height/5) {
							crossState = CROSS_STATE.END_SECOND_LINE;
						}
						else {
							crossState = CROSS_STATE.NONE;
							gestureState = GESTURE_STATE.NONE;
						}
					}
					break;
				case CROSS_STATE.END_SECOND_LINE:
					// Vector2.Angle gives 0 to 180 degrees, so strokes at roughly right angles in
					// either order count, for example 90 degrees.
					float angle = Vector2.Angle(cross_firstLine, cross_secondLine);
					if (angle > 60 && angle < 120) {
						if(OnCrossGesture != null) {
							OnCrossGesture();
						}
					}
					crossState = CROSS_STATE.NONE;
					gestureState = GESTURE_STATE.NONE;
					break;
			}
            break;
        }
    }
	
    #endregion

    #region DELEGATE
    public delegate void MobileGesturesListenerEvent ();
	
    #endregion
}
