/*
 * Describes one action a source element can perform, identified by actionID and sourceID;
 * DispatchFired notifies OnFire subscribers, and ToString returns actionID.
 */
using UnityEngine;

namespace PelveTec.AdventureEngine
{
	public class ActionLogic {

		public delegate void ActionEvent(ActionLogic action);

		public event ActionEvent OnFire;


		public ActionGroupLogic parent;
		public string actionID;
		public string sourceID;
		public object[] parameters;

		public bool isMain;
		public bool isHidden;

		public static ActionLogic Create(string actionID_) {
			return new ActionLogic() { actionID = actionID_ };
		}
		

		public string[] GetSynonyms() {
			return null;
		}


		public void DispatchFired() {
			// The null check skips the call when no handler is subscribed.
			if (OnFire != null) {
				OnFire(this);
			}
		}


		public override string ToString() {
			return actionID;
		}
	
	}

}
