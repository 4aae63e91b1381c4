/*
 * Keeps a registry of focusable UI elements and moves a single focus among them, using input
 * polled from an AccessibilityKeyboard. UpdateFocus is meant to run each frame: it performs tab,
 * reverse-tab and arrow moves, then activates the focused element on OK. Each move looks only at
 * elements whose layer appears in the layers string, picks a target and passes it to
 * SetCurrent(element), which maps it back to _currentIndex and raises OnChange. Key-driven moves
 * also raise OnChangeWithKeys. Whenever _currentElement is null, the CurrentElement getter
 * re-resolves focus from _currentIndex.
 */
using PelveTec.Events;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace PelveTec.Accessibiliy
{
	public class AccessibilityFocus
	{
		/// <summary>
		/// Index into the full _elements list, not into the layer-filtered list; SetCurrent() turns
		/// it into _currentElement.
		/// </summary>
		protected int	_currentIndex;
		protected IAccessibilityFocusableElement 		_currentElement;
		protected List<IAccessibilityFocusableElement>  _elements = new List<IAccessibilityFocusableElement>();
		public delegate void AccessibilityFocusEvent(IAccessibilityFocusableElement element);
		public event AccessibilityFocusEvent OnChange;
		public event AccessibilityFocusEvent OnChangeWithKeys;
		/// <summary>
		/// An element can take focus only when its layer occurs within this string; see
		/// HasActiveLayer.
		/// </summary>
		public string                 layers = string.Empty;

		public void AddElement(IAccessibilityFocusableElement element)
		{
			// Duplicates are ignored, so each element appears at most once and IndexOf in
			// SetCurrent(element) finds a single position.
			if (_elements.Contains(element)) return;
			_elements.Add(element);	
		}

		public void RemoveElement(IAccessibilityFocusableElement element)
		{
			_elements.Remove(element);

			// IsCurrent is read after the removal. If the removed element had focus,
			// SetCurrent(null) moves focus to index 0 and raises OnChange with null.
			if (element.IsCurrent)
			{
				_currentElement = null;
				
				SetCurrent(null);
			}		
		}

		public int GetElementsCount()
		{
			return _elements.Count;
		}
		
		public bool HasActiveLayer(IAccessibilityFocusableElement element)
		{
			if (element == null) return false;
			// Tests whether element.layer occurs inside layers; for example, layers "UI,Menu"
			// makes an element with layer "Menu" active.
			return (layers.Contains(element.layer));
		}

		public void UpdateFocus(AccessibilityKeyboard keyboard)
		{
			// With exactly one registered element, OK first focuses it, so the OK branch below can
			// activate it in the same frame.
			if (keyboard.OnOk() && _elements.Count == 1)
			{
				_currentIndex = 0;
				SetCurrent();
			}

			// Each direction is checked on its own, so several keys pressed in one frame apply
			// their moves in this order.
			if (keyboard.OnTab()) MoveTab();
			
			if (keyboard.OnUnTab()) MoveTabReverse();

			if (keyboard.OnLeft())
				MoveLeft();

			if (keyboard.OnRight()) 
				MoveRight();

			if (keyboard.OnUp()) 
				MoveUp();

			if (keyboard.OnDown()) 
				MoveDown();

			if (keyboard.OnOk()) 
			{
				if (CurrentElement == null) return;

				try
				{
					// A destroyed Unity object compares equal to null, and an element that is not
					// a MonoBehaviour makes the cast throw. Either way focus is dropped and
					// OnAccessibilityKeyOk is not called.
					if (((MonoBehaviour)_currentElement).gameObject == null)
					{
						_currentElement = null;
						return;
					}
				}
				catch (Exception)
				{
					_currentElement = null;
					return;
				}
				
				CurrentElement.OnAccessibilityKeyOk();
			}
		}

		/// <summary>
		/// Clears IsCurrent on the previously focused element first. On an empty list or an
		/// out-of-range index it returns with _currentElement still referencing that element. If
		/// the element at the index is outside the active layers, it sets focus to null.
		/// </summary>
		public void SetCurrent()
		{
			if (_currentElement != null) _currentElement.IsCurrent = false;
			if (_currentIndex > _elements.Count) return;
			if (_elements.Count == 0) return;
			if (_currentIndex > _elements.Count - 1) return;

			if (!HasActiveLayer(_elements[_currentIndex])) 
			{
				_currentElement = null;
				return;
			}

			_currentElement = _elements[_currentIndex];

			_currentElement.IsCurrent = true;

		}

		/// <summary>
		/// An unknown or null element falls back to index 0. OnChange fires with the requested
		/// element even when a different element, or none, ends up focused.
		/// </summary>
		public void SetCurrent(IAccessibilityFocusableElement element)
		{
			if (_elements.Contains(element))
			{
				_currentIndex = _elements.IndexOf(element);
				SetCurrent();
			}
			else
			{
				_currentIndex = 0;
				SetCurrent();
			}

			if (OnChange != null) OnChange(element);
		}

		public void SetCurrentToFirst()
		{
			_currentIndex = 0;
			SetCurrent();
		}

		/// <summary>
		/// Leaves focus untouched when no element is in an active layer.
		/// </summary>
		public void SetCurrentToFirstOfActiveLayer()
		{
			for (int i = 0; i < _elements.Count; i++) 
			{
				IAccessibilityFocusableElement element = _elements[i];
				if (HasActiveLayer(element))
				{
					_currentIndex = i;
					SetCurrent();
					break;
				}
			}
		}

		public void DeselectAllElementsExcept(IAccessibilityFocusableElement elm) 
		{
			foreach (IAccessibilityFocusableElement el in _elements) 
			{
				if (el == elm) continue;
				el.IsCurrent = false;
			}
		}

		/// <summary>
		/// Reading this property can change state: when nothing is focused, it calls SetCurrent(),
		/// which may focus the element at _currentIndex.
		/// </summary>
		public IAccessibilityFocusableElement CurrentElement
		{
			get 
			{ 
				if (_currentElement == null) SetCurrent();
				return _currentElement;
			}
		}

		public void SetCurrentElementToNull() 
		{
			_currentElement = null;
		}

		/// <summary>
		/// tabIndex is not reset here, so the next tab continues from its old value, wrapped back
		/// into range by MoveTab or MoveTabReverse.
		/// </summary>
		public void Clear()
		{
			_currentElement = null;
			_currentIndex   = 0;

			_elements.Clear();
			
			_elements = new List<IAccessibilityFocusableElement>();
		}

		public void DisableAndClear()
		{
			// Iterates over a copy, so the loop is unaffected if Disable changes _elements.
			var elements = _elements.ToArray();
			
			foreach (var element in elements)
			{
				element.Disable();
			}
			
			Clear();
		}

		/// <summary>
		/// tabIndex indexes the layer-filtered list from UpdateListOnLayer and is kept separate
		/// from _currentIndex; tabDirection records the last tab direction.
		/// </summary>
		protected int tabDirection = 1; //1 tab, -1 untab 
		protected int tabIndex;
		public int currentTabIndex {
			get {
				return tabIndex;
			}
			set {
				tabIndex = value;
			}
		}

		public void MoveTab()
		{
			if (CurrentElement == null) SetCurrentToFirst();

			List<IAccessibilityFocusableElement> newList = UpdateListOnLayer();
			if (newList.Count > 0) {

				tabDirection = 1;
			
				// Wraps around: with 3 active elements, tabIndex 2 becomes 3 and then 0. A value
				// set out of range through currentTabIndex is also pulled back into range.
				tabIndex++;

				if (tabIndex >= newList.Count) { tabIndex = 0;}
				if (tabIndex < 0) {tabIndex = newList.Count - 1;}

				SetCurrent(newList[tabIndex]);

				if (OnChangeWithKeys != null) OnChangeWithKeys(CurrentElement);
			}
		}

		public  void MoveTabReverse()
		{
			if (CurrentElement == null) SetCurrentToFirst();

			List<IAccessibilityFocusableElement> newList = UpdateListOnLayer();
			if (newList.Count > 0) {

				tabIndex--;
				tabDirection = -1;

				if (tabIndex >= newList.Count) { tabIndex = 0;}
				// Reverse wrap: with 3 active elements, tabIndex 0 becomes -1 and then 2.
				if (tabIndex < 0) {tabIndex = newList.Count - 1;}

				SetCurrent(newList[tabIndex]);

				if (OnChangeWithKeys != null) OnChangeWithKeys(CurrentElement);
			}
		}

		/// <summary>
		/// Collects non-null active-layer elements in registration order, focusing the first one
		/// found if nothing is focused yet. On an exception it logs, focuses the first active-layer
		/// element and returns whatever was collected.
		/// </summary>
		private List<IAccessibilityFocusableElement> UpdateListOnLayer()
        {
			List<IAccessibilityFocusableElement> newList = new List<IAccessibilityFocusableElement>();
			try {
				foreach (IAccessibilityFocusableElement element in _elements)
				{
					if (element == null) continue;
					if (!HasActiveLayer(element)) continue;
					
					if (CurrentElement == null) SetCurrent(element);

					if (element == null || CurrentElement == null) continue;
					
					newList.Add(element);
				}
			} catch (Exception e) {
				Debug.Log (e);
				SetCurrentToFirstOfActiveLayer ();
			}

			return newList;
		}

		/// <summary>
		/// Candidates are active-layer elements strictly left of the focused one by x. The nearest
		/// by 2D distance wins, not the nearest in x alone. With no candidate, focus stays where it
		/// is, yet OnChangeWithKeys still fires.
		/// </summary>
		protected void MoveLeft()
		{
			if (CurrentElement == null) SetCurrentToFirst();

			List<IAccessibilityFocusableElement> newList = new List<IAccessibilityFocusableElement>();
			try {
				foreach (IAccessibilityFocusableElement element in _elements)
				{
					if (element == null) continue;
					if (!HasActiveLayer(element)) continue;
					
					if (element == null || CurrentElement == null) continue;

					if (element.ScreenCoordinates.x < CurrentElement.ScreenCoordinates.x)
					{
						newList.Add(element);
					}
				}
				
				newList.Sort(CompareDistance);

			} catch (Exception e) {
				Debug.Log (e);
				SetCurrentToFirstOfActiveLayer ();
			}

			if (newList.Count > 0) 
			{
				SetCurrent(newList[0]);
			}

			if (OnChangeWithKeys != null) OnChangeWithKeys(CurrentElement);
		}

		/// <summary>
		/// Same steps as MoveLeft, but the candidates have a larger x.
		/// </summary>
		protected void MoveRight()
		{
			if (CurrentElement == null) SetCurrentToFirst();

			List<IAccessibilityFocusableElement> newList = new List<IAccessibilityFocusableElement>();

			try {
				foreach (IAccessibilityFocusableElement element in _elements)
				{
					if (element == null) continue;
					if (!HasActiveLayer(element)) continue;

					if (element == null || CurrentElement == null) continue;

					if (element.ScreenCoordinates.x > CurrentElement.ScreenCoordinates.x)
					{
						newList.Add(element);
					}
				}

				newList.Sort(CompareDistance);
			} catch (Exception e) {
				Debug.Log (e);
				SetCurrentToFirstOfActiveLayer ();
			}
		
			if (newList.Count > 0) 
			{
				SetCurrent(newList[0]);
			}
			
			if (OnChangeWithKeys != null) OnChangeWithKeys(CurrentElement);
		}

		/// <summary>
		/// Up means a larger ScreenCoordinates.y than the focused element; MoveDown takes the
		/// smaller side.
		/// </summary>
		protected void MoveUp()
		{
			if (CurrentElement == null) SetCurrentToFirst();

			List<IAccessibilityFocusableElement> newList = new List<IAccessibilityFocusableElement>();
			try {
				foreach (IAccessibilityFocusableElement element in _elements)
				{
					if (element == null) continue;
					if (!HasActiveLayer(element)) continue;
					
					if (element == null || CurrentElement == null) continue;

					if (element.ScreenCoordinates.y > CurrentElement.ScreenCoordinates.y)
					{
						newList.Add(element);
					}
				}
				
				newList.Sort(CompareDistance);

			} catch (Exception e) {
				Debug.Log (e);
				SetCurrentToFirstOfActiveLayer ();
			}

			if (newList.Count > 0) SetCurrent(newList[0]);
			
			if (OnChangeWithKeys != null) OnChangeWithKeys(CurrentElement);
		}

		protected void MoveDown()
		{
			if (CurrentElement == null) SetCurrentToFirst();

			List<IAccessibilityFocusableElement> newList = new List<IAccessibilityFocusableElement>();
			try {
				foreach (IAccessibilityFocusableElement element in _elements)
				{
					if (element == null) continue;
					if (!HasActiveLayer(element)) continue;
					
					if (element == null || CurrentElement == null) continue;

					if (element.ScreenCoordinates.y < CurrentElement.ScreenCoordinates.y)
					{
						newList.Add(element);
					}
				}
				newList.Sort(CompareDistance);
			} catch (Exception e) {
				Debug.Log (e);
				SetCurrentToFirstOfActiveLayer ();
			}

			if (newList.Count > 0) SetCurrent(newList[0]);
			if (OnChangeWithKeys != null) OnChangeWithKeys(CurrentElement);
		}

		/// <summary>
		/// Orders by squared distance to the focused element, which needs no square root to rank.
		/// With focus at (0,0), (1,1) scores 2 and sorts before (3,4), which scores 25.
		/// </summary>
		private int CompareDistance (IAccessibilityFocusableElement a, IAccessibilityFocusableElement b)
		{

			float distanceA = Mathf.Pow(a.ScreenCoordinates.x - CurrentElement.ScreenCoordinates.x, 2) + Mathf.Pow(a.ScreenCoordinates.y - CurrentElement.ScreenCoordinates.y, 2); 			
			float distanceB = Mathf.Pow(b.ScreenCoordinates.x - CurrentElement.ScreenCoordinates.x, 2) + Mathf.Pow(b.ScreenCoordinates.y - CurrentElement.ScreenCoordinates.y, 2); 			

			return distanceA.CompareTo(distanceB);

		}

		/// <summary>
		/// Lists the element count and every element, tagging the focused one with &lt;&lt;&lt;.
		/// </summary>
		public override string ToString()
		{
			string log = "  [FOCUS] ->"+_elements.Count+"<-";
			foreach (IAccessibilityFocusableElement element in _elements)
			{
				log +="\n" +"     ->"+element+" " + (_currentElement == element ? "<<<" : string.Empty);
			}
			return log;
		}	

		/// <summary>
		/// The sort key is y*100 - x, larger first, so higher rows come first and, within a row,
		/// smaller x first. For example, (10,5) has key 490 and precedes (20,5) at 480. Nulls sort
		/// last.
		/// </summary>
		public static int ComparisonByPos(IAccessibilityFocusableElement a, IAccessibilityFocusableElement b)
		{
			if (a == null) return 1;
			if (b == null) return -1;
			{
				if (-a.ScreenCoordinates.x + a.ScreenCoordinates.y * 100 == -b.ScreenCoordinates.x + b.ScreenCoordinates.y * 100) return 0;
				bool aGreater = -a.ScreenCoordinates.x + a.ScreenCoordinates.y * 100 > -b.ScreenCoordinates.x + b.ScreenCoordinates.y * 100;
				
				return aGreater ? -1 : 1;
			}
		}

	}

}
