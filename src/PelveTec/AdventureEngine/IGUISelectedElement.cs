/*
 * Panel showing the current selection, which may be an adventure element, an action, another GUI
 * element or free text, and it can be shown or hidden.
 */
using UnityEngine;

namespace PelveTec.AdventureEngine
{
    /// <summary>
    /// Interface extending the <see cref="IGUI"/> interface: inherits all <see cref="IGUI"/>'s methods and properties,
    /// in addition to sets an adventure element or an action and iits style for display, and exposes show and hide methods.
    /// </summary>
    public interface IGUISelectedElement : IGUI
    {
        void SetSelectedAdventureElement(AdventureElementLogic elementLogic);
        void SetSelectedAction(ActionLogic actionLogic);
        void SetSelectedGUI(IGUI gui);
        void SetText(string text);

        /// <summary>
        /// The prefix can only be written, while the main action icon flag can be both read and
        /// set.
        /// </summary>
        string textPrefix { set; }
        bool showMainActionIcon { get; set; }

        /// <summary>
        /// Show the element
        /// </summary>
        void Show();

        /// <summary>
        /// Hide the element
        /// </summary>
        void Hide();
    }
}
