/*
 * Base UI element contract: screen position, label text, audio ID and destruction.
 */
using UnityEngine;

namespace PelveTec.AdventureEngine
{
    /// <summary>
    /// Common interface for all elements of the UI
    /// </summary>
    public interface IGUI
    {
        Vector2 position { get; set; }
        string GetLabel();
        string GetAudioID();
        void Destroy();
    }
}
