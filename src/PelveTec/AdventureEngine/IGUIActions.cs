/*
 * Action ring of a logic element (GUIActions).
 */

namespace PelveTec.AdventureEngine
{
    public interface IGUIActions : IGUI
    {
    }
}
