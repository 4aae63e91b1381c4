/*
 * Zoomed view of an inventory item (GUIItemZoom).
 */

namespace PelveTec.AdventureEngine
{
    public interface IGUIItemZoom : IGUI
    {
    }
}
