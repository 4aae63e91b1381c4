/*
 * Inventory panel bound to an AdventureInventoryLogic through SetInventoryLogic; it can be shown
 * or hidden and reports whether it is hidden.
 */

namespace PelveTec.AdventureEngine
{
    /// <summary>
    /// Inventory interface.
    /// </summary>
	
	
    public interface IGUIInventory : IGUI
    {
        bool isHidden { get;}
		
		void SetInventoryLogic(AdventureInventoryLogic logic);

        /// <summary>
        /// Show the inventory
        /// </summary>
        void Show();

        /// <summary>
        /// Hide the inventory
        /// </summary>
        void Hide();
    }
}
