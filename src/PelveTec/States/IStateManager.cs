/*
 * Switches states by type or by instance, updates the current state, and destroys it.
 */
using System;

namespace PelveTec.States
{
    public interface IStateManager
    {
        IState Change<T>() where T : IState;
        IState Change(Type type);

        IState Change(IState existingState);
        void Update();
        void Destroy();

        IState Current { get; }
        event StateManager.StateManagerEvent OnStateChange;

        void DestroyCurrent();
    }
}
