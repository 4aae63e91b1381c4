/*
 * Pause menu (GUIPause).
 */

namespace PelveTec.AdventureEngine
{
    public interface IGUIPause : IGUI
    {
    }
}
