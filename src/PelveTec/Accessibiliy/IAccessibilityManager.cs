/*
 * Service holding the single accessibility focus: elements are added to and removed from its set,
 * SetFocus and GetFocus move and read the focus, and Update advances it.
 */
using UnityEngine;
using PelveTec.Services;

namespace PelveTec.Accessibiliy
{
    /// <summary>
    ///  mantiene tenere il focus accessibile ed impone il comportamento dei focusabiliy element
    /// </summary>
    public interface IAccessibilityManager : IService
    {        

        void SetFocus(IAccessibilityFocusableElement element);

        void RemoveFromFocusManager(IAccessibilityFocusableElement element);

        void AddToFocusManager(IAccessibilityFocusableElement element);

        IAccessibilityFocusableElement GetFocus();
        
        void Update();
    }      
      
}
