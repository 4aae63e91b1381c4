/*
 * Object exposing a settable state manager reference.
 */
namespace PelveTec.States
{
    public interface IStateable
    {
        IStateManager StateManager { get; set; }
    }
}
