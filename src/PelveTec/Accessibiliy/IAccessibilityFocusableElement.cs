/*
 * Element the accessibility focus can land on: it takes mouse and OK-key callbacks, flags itself
 * current, and has a screen position and a layer.
 */
using UnityEngine;


namespace PelveTec.Accessibiliy
{
    public interface IAccessibilityFocusableElement
    {        
        void OnAccessibilityMousePressing();

        void OnAccessibilityMouseDown();

        void OnAccessibilityMouseUp();
        
        void OnAccessibilityKeyOk();

        void ForceSelect();

        bool IsCurrent { get; set; }

        Vector2 ScreenCoordinates { get; }

        void Disable();

        string layer { get; set; }        
    }
}
