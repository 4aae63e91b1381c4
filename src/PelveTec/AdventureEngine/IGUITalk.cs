/*
 * Speech panel that extends the shared UI contract, is driven by a localization text ID set
 * through SetTextID, and can be shown or hidden.
 */
namespace PelveTec.AdventureEngine
{
    /// <summary>
    /// Interface extending the <see cref="IGUI"/> interface: inherits all <see cref="IGUI"/>'s methods and properties,
    /// in addition allows to call the dialogue manager with a text passing the related localization ID, and exposes show and hide methods
    /// </summary>
    public interface IGUITalk : IGUI
    {
        /// <summary>
        /// Show the element
        /// </summary>
        void Show();

        /// <summary>
        /// Hide the element
        /// </summary>
        void Hide();

        void SetTextID(string textID);
    }
}
