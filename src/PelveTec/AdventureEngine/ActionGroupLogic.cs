/*
 * Stores one owner's actions in a map keyed by source element ID, then by action ID. The Add
 * methods build an ActionLogic, point it back at this group and store it through AddToList, while
 * the getters flatten or filter that map. FireAction finds or creates the action, then hands it to
 * a character's command manager or raises its OnFire event directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace PelveTec.AdventureEngine
{
	public class ActionGroupLogic {
		public object parentObject;
		/// <summary>
		/// The outer key is sourceID and the inner key is actionID; adding a second action with the
		/// same pair replaces the first.
		/// </summary>
		protected Dictionary<string, Dictionary<string,ActionLogic>> _actions = new Dictionary<string, Dictionary<string,ActionLogic>>();


		#region ------> DEPRECATED METHODS, USER 'parentObject' method instaed!!!
		[Obsolete] 
		public AdventureElementLogic parentElement
		{
			get{
				return (AdventureElementLogic)parentObject;
			}
		}
		#endregion
	

		/// <summary>
		/// Works on a snapshot from GetAllActions, so removing entries does not change a dictionary
		/// being enumerated; the per-source dictionaries stay, only emptied.
		/// </summary>
		public void Reset() {
			List<ActionLogic> list = GetAllActions();
			foreach (ActionLogic action in list) {
				this.RemoveFromList(action);
			}
		}

		public ActionLogic Add(string actionSourceLogicElementID, string actionID) {
			ActionLogic action = ActionLogic.Create(actionID);
			action.sourceID = actionSourceLogicElementID;
			action.parent = this;
			this.AddToList(action);

			return action;
		}

		public void AddMain(string actionSourceLogicElementID, string actionID) {
			ActionLogic action = ActionLogic.Create(actionID);
			// Curly braces are stripped from the source ID here and in AddHidden, but not in Add,
			// so the same ID with and without braces lands under different keys.
			action.sourceID = actionSourceLogicElementID.Replace("{", string.Empty).Replace("}", string.Empty);
			action.parent = this;
			action.isMain = true;
			this.AddToList(action);

		}

		public void AddHidden(string actionSourceLogicElementID, string actionID) {
			ActionLogic action = ActionLogic.Create(actionID);
			action.sourceID = actionSourceLogicElementID.Replace("{", string.Empty).Replace("}", string.Empty);
			action.parent = this;
			action.isHidden = true;
			this.AddToList(action);
		}

		public void AddToList(ActionLogic actionLogic) {
			if (!_actions.ContainsKey(actionLogic.sourceID)) {
				_actions[actionLogic.sourceID] = new Dictionary<string, ActionLogic>();
			}
			_actions[actionLogic.sourceID][actionLogic.actionID] = actionLogic;
		}

		public void RemoveFromList(ActionLogic actionLogic) {
			_actions[actionLogic.sourceID].Remove(actionLogic.actionID);
		}

		public List<ActionLogic> GetAllActions() {
			List<ActionLogic> toRet = new List<ActionLogic>();
			foreach (Dictionary<string, ActionLogic> dict in _actions.Values) {
				toRet.AddRange(dict.Values);
			}
			return toRet;
		}
		
		
		public List<ActionLogic> GetAllActionForSource(string sourceId) {
			List<ActionLogic> toRet = new List<ActionLogic>();
			if (_actions.ContainsKey(sourceId)) {
				toRet.AddRange(_actions[sourceId].Values);
			}
			return toRet;
		}
		
		public List<ActionLogic> GetAllActionForSourceWithoutHidden(string sourceId) {
			List<ActionLogic> toRet = new List<ActionLogic>();
			if (_actions.ContainsKey(sourceId)) {
				foreach (ActionLogic logic in _actions[sourceId].Values) {
					if (logic.isHidden) {
						continue;
					}
					toRet.Add(logic);
				}
			}
			return toRet;
		}

		/// <summary>
		/// Returns the first match in outer-dictionary order; when several sources share an action
		/// ID, this code does not fix which one is returned.
		/// </summary>
		public ActionLogic GetActionByID(string actionID) {
			foreach (Dictionary<string, ActionLogic> dict in _actions.Values) {
				if (dict.ContainsKey(actionID)) {
					return dict[actionID];
				}
			}
			return null;
		}

		public void FireAction(string actionID, string sourceID) {
			ActionLogic action = GetActionByID(actionID);
			// A matching action ID under another source does not count; a new action is then added
			// for this source.
			if ((action == null) || (action.sourceID != sourceID)) {
				action = Add(sourceID, actionID);
			}

			AdventureElementLogic character = Adventure.current.logic.GetElementByID(sourceID);

			if ((character!=null) && (character is AdventureCharacterLogic)) 
			{ 
				((AdventureCharacterLogic)character).commandManager.FireAction(action);
			}
			else
			{
				action.DispatchFired();
			}
		}
	
	}

}
