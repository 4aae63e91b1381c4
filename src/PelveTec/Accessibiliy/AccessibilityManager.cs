/*
 * Turns per-frame mouse and keyboard polling into static notifications and forwards focus and
 * layer requests to a shared focus helper. The mouse, keyboard and focus helpers live in static
 * fields, so every instance and the Self singleton share them. Update must be called once per
 * frame and does nothing while Active is false. Each frame it raises mouse events first, then
 * moves focus using the keyboard helper, then raises OK. The layer and element methods create the
 * helpers first if they are missing.
 */
using UnityEngine;
using PelveTec.Events;
using PelveTec.Services;
namespace PelveTec.Accessibiliy
{
	/// <summary>
	/// Manages accessibility support and delegates to the mouse, keyboard and focus sub modules
	/// </summary>
	public class AccessibilityManager : IService, IAccessibilityManager
	{
		/// <summary>
		/// Static switch shared by all instances; when false, Update skips all polling, but focus
		/// and layer calls still work.
		/// </summary>
		public static bool Active = true;

		protected static AccessibilityManager _Instance;
		/// <summary>
		/// The constructor also stores itself in _Instance, so constructing another instance
		/// changes what this returns.
		/// </summary>
		public static AccessibilityManager Self 
		{
			get
			{
				if (_Instance == null) 
				{
					_Instance = new AccessibilityManager();
					Debug.Log("Instance="+_Instance);
				}
				return _Instance;
			}
		}

		/// <summary>
		/// Each new instance's Initialize replaces all three helpers, dropping any focus state the
		/// previous ones held.
		/// </summary>
		protected static AccessibilityMouse _mouse;
		protected static AccessibilityKeyboard _keyb;
		protected static AccessibilityFocus _focus;


		public AccessibilityManager ()
		{
			Initialize();
			_Instance = this;
		}

		public static void ClearSingleton() 
		{
			// Focus state is cleared before the instance is dropped, and the next read of Self
			// builds fresh helpers.
			_focus.Clear();
			_Instance = null;
		}
		
		public static AccessibilityKeyboard currentKeyb
		{ 
			get{return _keyb;}
		}
		
		public static AccessibilityFocus currentFocusManager
		{
			get{ return _focus;}
		}
		
		public void Initialize()
		{
			_mouse = new AccessibilityMouse();
			_keyb = new AccessibilityKeyboard();
			_focus = new AccessibilityFocus();

		}
		#region MOUSE	
		#region MOUSE EVENTS
		/// <summary>
		/// The events are static, so handlers fire whichever instance dispatches; each is raised
		/// with that instance as sender and null args.
		/// </summary>
		private static event EventManager.StandardEvent MOUSE_PRESSING;
		private static event EventManager.StandardEvent MOUSE_DOWN;
		private static event EventManager.StandardEvent MOUSE_UP;
		#endregion
		#region KEYBOARD EVENTS
		private static event EventManager.StandardEvent KEY_OK;
		public void Dispatch_MOUSE_PRESSED()
		{
			// Raising a field-like event with no subscribers would throw, hence the null check in
			// every Dispatch method.
			if (MOUSE_PRESSING != null)
			{
				MOUSE_PRESSING(this, null);
			}
		}
		public void Dispatch_MOUSE_DOWN()
		{
			if (MOUSE_DOWN != null)
			{
				MOUSE_DOWN(this, null);
			}
		}
		public void Dispatch_MOUSE_UP()
		{
			if (MOUSE_UP != null)
			{
				MOUSE_UP(this, null);
			}
		}

		
		public void Dispatch_KEY_OK()
		{
			if (KEY_OK != null)
			{
				KEY_OK(this, null);
			}
		}
		#endregion
		#endregion MOUSE


		public void Update()
		{
			if (!Active)
			{
				return;
			}
			// Mouse events go out before focus handling, so mouse handlers run before this frame's
			// focus move and OK.
			DispatchMouseEvents();
			DispatchFocusEvents();
		}

		public void Clear()
		{
			_focus.Clear();
		}

		public void DisableAndClear()
		{
			_focus.DisableAndClear();
		}

		protected void DispatchMouseEvents()
		{
			if( _mouse.OnPressing() )
			{
				Dispatch_MOUSE_PRESSED();
			}
			
			if( _mouse.OnDown() )
			{
				Dispatch_MOUSE_DOWN();
			}
			if( _mouse.OnUp()) 
			{
				Dispatch_MOUSE_UP();
			}
		}

		protected void DispatchFocusEvents()
		{
			_focus.UpdateFocus(_keyb);
			// OK is checked only after UpdateFocus, so KEY_OK handlers see the focus as already
			// updated this frame.
			if(_keyb.OnOk())
			{
				Dispatch_KEY_OK();
			}
		}

		public void ResetActiveLayers()
		{
			if (_focus == null)
			{
				Initialize();
			}
			// An empty string means that no layer is active.
			_focus.layers = string.Empty;
		}

		public void AddActiveLayer(string layerName)
		{

			if (_focus == null)
			{
				Initialize();
			}
			// Layers form a comma-terminated list; adding "menu" then "popup" gives "menu,popup,",
			// and each add moves focus to the first element of the active layers.
			_focus.layers += layerName+",";
			_focus.SetCurrentToFirstOfActiveLayer();
		}

		
		public void AddToFocusManager(IAccessibilityFocusableElement element)
		{
			if (_focus == null)
			{
				Initialize();
			}
			_focus.AddElement(element);
		}
		
		public void RemoveFromFocusManager(IAccessibilityFocusableElement element)
		{
			if (_focus == null)
			{
				Initialize();
			}
			_focus.RemoveElement(element);
		}

		public void SetFocus(IAccessibilityFocusableElement element)
		{
			if (element != null) 
			{
				_focus.SetCurrent(element);
			}
			else
			{
				// A null element clears focus: the current element's IsCurrent flag is reset
				// before the reference is dropped.
				if (_focus.CurrentElement != null)
				{
					_focus.CurrentElement.IsCurrent = false;
				}
				_focus.SetCurrentElementToNull();
			}
		}
		
		public IAccessibilityFocusableElement GetFocus()
		{
			return _focus.CurrentElement;
		}

		public int GetElementsCount()
		{
			return _focus.GetElementsCount();
		}

		public void DeselectAllElementsExcept(IAccessibilityFocusableElement elm)
		{

			_focus.DeselectAllElementsExcept(elm);

		}
		public void SetFocusToFirstOfCurrentLayerIfCurrentFocusIsOutCurrentLayer()
		{
			// Focus stays if the current element is in an active layer; otherwise it jumps to the
			// first element of the active layers.
			if (!_focus.HasActiveLayer(_focus.CurrentElement))
			{
				_focus.SetCurrentToFirstOfActiveLayer();
			}
		}

		public override string ToString ()
		{
			string st = string.Empty;
			// Focus state comes first, then the default type name.
			st += _focus.ToString() + "\n";
			st += base.ToString ();
			return st;
		}
	}
}
