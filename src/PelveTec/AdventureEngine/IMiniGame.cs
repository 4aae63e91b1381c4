/*
 * A minigame run by a scene element (MiniGame and its subclasses).
 */

namespace PelveTec.AdventureEngine
{
    public interface IMiniGame
    {
    }
}
