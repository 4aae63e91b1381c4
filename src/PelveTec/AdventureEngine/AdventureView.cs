/*
 * Base of the adventure view modes. Initialize creates the view's state manager and runs the view
 * as an application process; each Update advances the current view state, then lets the mode
 * follow the logic's scene and controlled character. Input goes to the current state. The view
 * keeps one element view per logic element ID: adding a view under an ID replaces the earlier
 * one, and removing a view drops it only while it is still the one registered, so a replaced view
 * that is destroyed later leaves its successor in place. A logic element is shown by the class of
 * the mode's namespace (or its View sub-namespace) named after the logic class with View in place
 * of Logic, so AdventureSceneLogic gets AdventureSceneView; logic classes with no such view, like
 * the Use command, the root and the game info, get none.
 */
using System;
using System.Collections.Generic;

using PelveTec.States;
using PelveTec.Processes;

namespace PelveTec.AdventureEngine
{
	public abstract class AdventureView : Stateable, IAdventureView, IProcess
	{
		protected Adventure _parentAdventure;
		protected bool _ignorePause = false;
		protected Dictionary<string, IAdventureElementView> _elementsByID = new Dictionary<string, IAdventureElementView>();

		public Adventure parentAdventure
		{
			get { return _parentAdventure; }
			set { _parentAdventure = value; }
		}

		public bool ignorePause
		{
			get { return _ignorePause; }
		}

		public Dictionary<string, IAdventureElementView> elementsByID
		{
			get { return _elementsByID; }
		}

		public abstract IAdventureViewSelectionManager selectionManager { get; }

		public override void Initialize()
		{
			base.Initialize();

			ApplicationManager.current.Run(this);
		}

		public virtual void Update()
		{
			StateManager.Update();

			UpdateScene();
			UpdateCharacter();
		}

		/// <summary>
		/// Leaves the current state, then destroys every element view still registered; a view
		/// destroyed by its parent on the way is not destroyed twice.
		/// </summary>
		public virtual void Destroy()
		{
			StateManager.Destroy();

			List<IAdventureElementView> views = new List<IAdventureElementView>(_elementsByID.Values);
			foreach (IAdventureElementView view in views)
			{
				if (_elementsByID.ContainsValue(view))
				{
					view.Destroy();
				}
			}
			_elementsByID.Clear();
		}

		public virtual void UpdateScene()
		{
		}

		public virtual void UpdateCharacter()
		{
		}

		public virtual void ManageInput()
		{
			AdventureViewState state = StateManager.Current as AdventureViewState;
			if (state != null)
			{
				state.ManageInput();
			}
		}

		public abstract void ManageMousePointerOut();

		public abstract void Talk(AdventureElementLogic elementTalker, string textID, string audioID);

		public abstract float AudioTalk(AdventureElementLogic elementTalker, string textID, string audioID);

		public virtual Type GetViewImplementationClassOfLogicElement(AdventureElementLogic logicElement)
		{
			if (logicElement == null)
			{
				return null;
			}

			string logicName = logicElement.GetType().Name;
			if (!logicName.EndsWith(ResourcesManager.ADVENTUREELEMENTCLASS_LOGICPOSTFIX))
			{
				return null;
			}
			string viewName = logicName.Substring(0, logicName.Length - ResourcesManager.ADVENTUREELEMENTCLASS_LOGICPOSTFIX.Length)
				+ ResourcesManager.ADVENTUREELEMENTCLASS_VIEWPOSTFIX;

			string modeNamespace = GetType().Namespace;
			Type viewType = GetType().Assembly.GetType(modeNamespace + "." + viewName);
			if (viewType == null)
			{
				viewType = GetType().Assembly.GetType(modeNamespace + ".View." + viewName);
			}
			return viewType;
		}

		public IAdventureElementView GetElementByID(string elementID)
		{
			IAdventureElementView element;
			if (elementID != null && _elementsByID.TryGetValue(elementID, out element))
			{
				return element;
			}
			return null;
		}

		public void AddElement(IAdventureElementView elementToAdd)
		{
			if (elementToAdd == null || elementToAdd.logic == null)
			{
				return;
			}
			_elementsByID[elementToAdd.logic.Def.ID] = elementToAdd;
		}

		public void RemoveElement(IAdventureElementView elementToRemove)
		{
			if (elementToRemove == null)
			{
				return;
			}

			string key = null;
			if (elementToRemove.logic != null && _elementsByID.ContainsKey(elementToRemove.logic.Def.ID))
			{
				key = elementToRemove.logic.Def.ID;
			}
			else
			{
				foreach (KeyValuePair<string, IAdventureElementView> pair in _elementsByID)
				{
					if (pair.Value == elementToRemove)
					{
						key = pair.Key;
						break;
					}
				}
			}

			if (key != null && _elementsByID[key] == elementToRemove)
			{
				_elementsByID.Remove(key);
			}
		}
	}
}
