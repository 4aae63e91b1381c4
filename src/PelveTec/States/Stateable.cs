/*
 * Base for objects that own a state manager. Initialize or CreateStateManager creates one lazily
 * and keeps any already assigned. XmlIgnore leaves the manager out of XML serialization.
 */
using System.Xml.Serialization;
using PelveTec.Processes;

namespace PelveTec.States
{		
	public class Stateable : IStateable
	{
		protected IStateManager _stateManager;

		public Stateable()
		{
		}

		[XmlIgnore] 
		public IStateManager StateManager 
		{ 
			get {return _stateManager;}
			set {_stateManager = value;}
		}
		
		public virtual void Initialize()
		{
			CreateStateManager();
		}
		
		public void CreateStateManager()
		{
			if (this.StateManager == null)
				this.StateManager = new StateManager();
		}
	}
}
