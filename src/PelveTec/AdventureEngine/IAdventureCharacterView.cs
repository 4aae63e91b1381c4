/*
 * Element view for characters that adds Talk, taking a text ID and an audio ID.
 */
using PelveTec.AdventureEngine;

namespace PelveTec.AdventureEngine
{
    /// <summary>
    /// Interface to define all public methods of a character view
    /// </summary>
    public interface IAdventureCharacterView : IAdventureElementView
    {
        void Talk(string textID, string audioID);
    }
}
