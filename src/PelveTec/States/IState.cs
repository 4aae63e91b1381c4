/*
 * Process that holds a reference to its state manager.
 */
using PelveTec.Processes;

namespace PelveTec.States
{
    public interface IState : IProcess
    {
        IStateManager StateManager { get; set; }
    }
}
