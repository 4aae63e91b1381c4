/*
 * Subscribes four handlers to the mobile gesture listener's shared instance when the component
 * starts, and each handler only writes its own fixed tag to the error log.
 */
using UnityEngine;

public class RobaDaCancellare : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
        // Runs once in Start, so MobileGesturesListener.Self must already be assigned by then; a
        // null Self throws here.
        MobileGesturesListener.Self.OnCrossGesture += hCrossGesture;
        MobileGesturesListener.Self.OnSwipeFromTopBorder += hSwipeTop;
        MobileGesturesListener.Self.OnSwipeFromTopBorderReverse += hSwipeTopReverse;
        MobileGesturesListener.Self.OnSwipeFromBottomBorder += hSwipeBottom;
    }
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    public void hCrossGesture()
    {
        Debug.LogError("CROSS");
    }
    public void hSwipeTop()
    {
        Debug.LogError("SWIPE T");
    }
    public void hSwipeTopReverse()
    {
        Debug.LogError("SWIPE R");
    }
    public void hSwipeBottom()
    {
        Debug.LogError("SWIPE B");
    }
}
