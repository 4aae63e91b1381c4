/*
 * Tracks the current selection, which may be an adventure element, an action or an interface
 * panel, and passes it to the selected-element display of the current adventure's UI. A shared
 * instance is created lazily and reached through Self. Building one subscribes to the mouse
 * pointer's OnOut event, whose handler clears the displayed element.
 */
namespace PelveTec.AdventureEngine
{
	public class AdventureViewSelectionManager	:	IAdventureViewSelectionManager
	{
		public delegate void AdventureViewSelectionEvent();
		
		protected object		_currentSelected;
		/// <summary>
		/// Self creates this instance on first access; each call to the constructor adds one more
		/// OnOut subscription.
		/// </summary>
		protected static AdventureViewSelectionManager _instance;
		public AdventureElementLogic lastSelectedElement;
		
		public event AdventureViewSelectionEvent	OnChange;
		
		
		public object 				selectedObject			{ get { return _currentSelected; } }
		/// <summary>
		/// These typed getters return null when the selection is of another type or is null.
		/// </summary>
		public AdventureElementLogic				selectedLogicElement	{ get { return _currentSelected is AdventureElementLogic ? (AdventureElementLogic)_currentSelected : null; } }
		public ActionLogic			selectedLogicAction		{ get { return _currentSelected is ActionLogic ? (ActionLogic)_currentSelected : null;  } }
		
		public static AdventureViewSelectionManager Self
		{
			get{ if (_instance == null) { _instance = new AdventureViewSelectionManager(); } return _instance;}
		}
		
		public AdventureViewSelectionManager()
		{
			AdventureEngine.UIs.PC.GUIMousePointer.Self.OnOut += hMouseOut;
		}
		
		public void Select(object objToSelect)
		{
			// The raw selection is stored for any object, null included, but the display is
			// updated only for the three recognised types. lastSelectedElement keeps the last
			// element even after later selections of other kinds.
			_currentSelected = objToSelect;
			if(objToSelect is AdventureElementLogic)
			{
				lastSelectedElement = (AdventureElementLogic)objToSelect;
				Adventure.current.ui.GetGUISelectedElement().SetSelectedAdventureElement((AdventureElementLogic)objToSelect);
			}
			else if(objToSelect is ActionLogic)
				Adventure.current.ui.GetGUISelectedElement().SetSelectedAction((ActionLogic)objToSelect);
			else if(objToSelect is IGUI)
				Adventure.current.ui.GetGUISelectedElement().SetSelectedGUI((IGUI)objToSelect);
			if(OnChange != null)
				OnChange();
		}
		/// <summary>
		/// Only the display is cleared; _currentSelected and lastSelectedElement keep their values.
		/// </summary>
		public void hMouseOut()
		{
			Adventure.current.ui.GetGUISelectedElement().SetSelectedAdventureElement(null);
			
		}
	}
}
