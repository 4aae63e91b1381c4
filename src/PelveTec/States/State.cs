/*
 * Base state that is also a process, with empty lifecycle methods to override. ignorePause is
 * always false, and StateManager is set by the manager that activates it.
 */
using PelveTec.Processes;

namespace PelveTec.States
{
	public class State : IProcess, IState
	{
		protected IStateManager _stateManager;

		public State ()
		{
		}
		
		//Process Interface
		public bool ignorePause
		{
			get { return false; }
		}
		
		public virtual void Initialize ()
		{
		}
		
		public virtual void Update ()
		{
    	}
		
		public virtual void Destroy ()
		{	
    	}
		
		public IStateManager StateManager 
		{ 
			get {return _stateManager;}
			set {_stateManager = value;}
		}
	}
}
