/*
 * Holds a single current state and forwards Update to it. Each Change overload destroys the
 * outgoing state, installs the new one, sets its StateManager back-reference and calls Initialize,
 * then raises OnStateChange, so listeners see an initialized state. Destroy and DestroyCurrent
 * both leave no current state, after which Update does nothing.
 */
using System;
using PelveTec.Processes;

namespace PelveTec.States
{
	public class StateManager : IStateManager
	{
		public delegate void StateManagerEvent();
		public event StateManagerEvent OnStateChange;

		protected IState _currentState;

		public StateManager ()
		{
		}
		
		public IState Current
		{
			get { return _currentState; }
		}
		
		public void Update ()
		{
			if (_currentState == null)
				return;
			_currentState.Update();
		}
		
		public IState Change<T>() where T : IState
		{
			if (_currentState != null)
				_currentState.Destroy();
			// T needs a public parameterless constructor, and a fresh instance is made on every
			// change, even to the same type.
			_currentState = (IState)Activator.CreateInstance(typeof(T));
			_currentState.StateManager = this;
			_currentState.Initialize();
			
			if (OnStateChange != null) 
			{ 
				OnStateChange();
			}
			
			return _currentState;
		}
		
		public IState Change(Type type)
		{
			if (type == null)
				throw new ApplicationException("Can't find Type of state");

			if (_currentState != null)
				_currentState.Destroy();

			_currentState = (IState)Activator.CreateInstance(type);
			_currentState.StateManager = this;
			_currentState.Initialize();
			
			if (OnStateChange != null) { OnStateChange(); };
			
			return _currentState;
		}	

		/// <summary>
		/// The given instance is reused, so Initialize runs on it again each time it becomes
		/// current.
		/// </summary>
		public IState Change(IState existingState)
		{
			if (_currentState != null)
				_currentState.Destroy();

			_currentState = existingState;
			_currentState.StateManager = this;
			_currentState.Initialize();
			
			if (OnStateChange != null) { OnStateChange(); };
			
			return _currentState;
		}		
		
		public void Destroy ()
		{	
			if (this._currentState != null)
				this._currentState.Destroy();
			this._currentState = null;
    	}
		
		public void DestroyCurrent ()
		{	
			if (this._currentState != null)
				this._currentState.Destroy();
			this._currentState = null;
    	}
	}
}
