/*
 * State of an adventure view. It remembers the type of the state the view left to enter it, so it
 * can go back there, and takes the input that the view hands to its current state; a state that
 * reacts to no input keeps the empty ManageInput.
 */
using System;

using PelveTec.States;

namespace PelveTec.AdventureEngine
{
	public class AdventureViewState : State
	{
		protected Type _previousStateType;

		public Type previousStateType
		{
			get { return _previousStateType; }
			set { _previousStateType = value; }
		}

		public virtual void ManageInput()
		{
		}
	}
}
