/*
 * Keeps at most one of these inventory GUIs alive through a static field: Create runs
 * DestroyCurrent on the previous instance before building and initializing a new one, and current
 * returns whichever instance is registered. SetInventoryLogic stores the inventory logic that
 * OnInventoryLogicChange checks, and isHidden reports true whatever the instance's state.
 */
using UnityEngine;

namespace PelveTec.AdventureEngine.UIs.PC
{ 
	public class GUIInventoryULITest :
		GUIGadget,
		IGUI, 
		IGUIInventory
    {		
        /// <summary>
        /// Shared by current, Create and DestroyCurrent; it is null before the first Create and
        /// again after DestroyCurrent.
        /// </summary>
        protected static GUIInventoryULITest _lastGUIInventory;
        
        public AdventureInventoryLogic logicElement;
		
        public GUIInventoryULITest()
        {
        }
		
        public static GUIInventoryULITest current
        {
            get {
                
                return GUIInventoryULITest._lastGUIInventory;
            }
        }
		
        public static GUIInventoryULITest Create()
        {
			
            // Runs Destroy on the old instance before the static reference is overwritten, so the
            // replaced instance is not left registered alongside the new one.
            DestroyCurrent();
			
			GUIInventoryULITest._lastGUIInventory = new GUIInventoryULITest();
            GUIInventoryULITest._lastGUIInventory.Initialize();
            
            return GUIInventoryULITest._lastGUIInventory;
        }
		
        public static void DestroyCurrent()
        {
            if (GUIInventoryULITest._lastGUIInventory != null) {
                GUIInventoryULITest._lastGUIInventory.Destroy();
                // Clearing the field makes a second DestroyCurrent call do nothing and makes
                // current return null.
                GUIInventoryULITest._lastGUIInventory = null;
            }
        }
		
        public bool isHidden
        {
            get {
                return true;
            }
        }
		
        public void SetInventoryLogic(AdventureInventoryLogic logic)
        {
            this.logicElement = logic;
        }
		
        public void OnInventoryLogicChange()
        {
            // If SetInventoryLogic has not been called, or was given null, the method returns at
            // once.
            if (this.logicElement == null)
                return;
            
        }
		
        public void hInventoryItemsChanged(AdventureElementLogic element, object args)
        {			
        }
		
        public void ClearItems()
        {
        }
		
        public void Initialize()
        {
        }
		
        public void Destroy()
        {
        }
		
        public void ClickOnHandler()
        {
        }
		
        public void hUpdate()
        {			
		}
		
        public void hEnterInHandler(Vector3 coords, EvilGuiComponent cmp)
        {
        }
		
        public void hExitFromHandler(Vector3 coords, EvilGuiComponent cmp)
        {
        }
		
		
        public void Show()
        {
		}
		
		public void Hide()
		{
		}
		
        protected void DestroyEasing()
        {			
        }
		
		
        protected void BackToPrevState()
        {
		}
		
        protected void GoToInventoryState()
        {
		}
	}			
}
