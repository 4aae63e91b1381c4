using System.Collections.Generic;
using UnityEngine;
namespace PelveTec.AdventureEngine
{
	public class MiniGamesUtils
	{
		private static List<IAdventureElementView> _IAEcache = new List<IAdventureElementView>();
		private static bool _listeningIAEcreation = false;

		#region	Create & destroy adventure view elements on the fly
		/// <param name="logicID">Logic ID.</param>
		/// <param name="gameObjectName">Game object name.</param>
		/// <param name="parent">Optional logic parent element.</param>
		public static IAdventureElementView CreateNewActiveViewElementOnGameObject (string logicID,
		                                                                            string gameObjectName,
		                                                                            AdventureElementLogic parent = null)
		{
			// Check if there's an object with that name (search by remaming or place holder or view of holder prefix):
			GameObject gameObject = GameObject.Find (gameObjectName);
			// The gameobject was not found...
			if (gameObject == null) {
				// Trying with the logic in advance:
				gameObject = GameObject.Find (logicID);
			}
			// The gameobject was not found...
			if (gameObject == null) {
				gameObject = GameObject.Find (AdventureViewNames.VIEWOF_HOLDER_PREFIX + logicID);
			}
			// The gameobject was not found...
			if (gameObject == null) {
				// Creating the element on game objects:
				gameObject = new GameObject (gameObjectName);
			}

			// Checking if the gameobject is not null, and also has not a previous collider:
			if (gameObject != null && gameObject.collider == null) {
				// Adding sphere collider for mgame actions:
				SphereCollider coll = gameObject.AddComponent<SphereCollider> ();
				coll.radius *= 1.5f;
			}
			// Searching if logic is present...
			bool existsPreviousActionElement = false;
			
			// Create the logic element on logic holder:
			AdventureElementLogic logicElement = Adventure.current.logic.GetElementByID (logicID);
			if (logicElement == null) {
				logicElement = AdventureElementLogic.Create<AdventureElementLogic> (logicID);
			} else {
				existsPreviousActionElement = true;
			}

			// Adding logic parent element if required:
			if (parent != null) {
				parent.AddChild (logicElement);
			}

			// Creating the play maker behaviour:
			AdventureElementViewBehaviour pmb;

			// Checking if the item has this behaviour component:
			pmb = gameObject.GetComponent<AdventureElementViewBehaviour> ();
			// If not, adding...
			if (pmb == null) {
				pmb = gameObject.AddComponent<AdventureElementViewBehaviour> ();
			}

			// Modifying pmb parameters for mgames:
			pmb.accessibilityLayer = AdventureViewNames.ACCESSIBILITYLAYER_MINIGAME;
			pmb.logicElementID = logicElement.Def.ID;
			pmb.disableTransformSync = true;

			// Synchronizing the play maker behaviour with logic:
			pmb.SyncLogic ();
			
			// adding into cache...
			if (_listeningIAEcreation && existsPreviousActionElement == false) {
				_IAEcache.Add (pmb);
			}
			
			// Returning the element:
			return pmb;
		}

		/// <param name="actionsCallbacks">string actionID,esvil action callback</param>
		public static IAdventureElementView CreateNewActiveViewElementOnGameObject (string logicID,
		                                                                            string gameObjectName,
		                                                                            Dictionary<string, ActionLogic.ActionEvent> actionsCallbacks)
		{
			IAdventureElementView view = CreateNewActiveViewElementOnGameObject (logicID, gameObjectName);

			//setting actions and action callbacks callbacks:
			foreach (string singleActionID in actionsCallbacks.Keys) {
				ActionLogic.ActionEvent callback = actionsCallbacks [singleActionID];
				view.logic.actions.Add (
					AdventureLogicUtils.Self.currentCharacterElement.Def.ID,
					singleActionID.ToUpper ()).OnFire += callback;
			}
			// returning the view:
			return view;
		}

		/// <param name="singleActionID">string actionID</param>
		public static IAdventureElementView CreateNewActiveViewElementOnGameObject (string logicID,
		                                                                            string gameObjectName,
		                                                                            string singleActionID,
		                                                                            ActionLogic.ActionEvent actionCallback)
		{
			IAdventureElementView view = CreateNewActiveViewElementOnGameObject (logicID, gameObjectName);

			//setting action and action callback callback:
			view.logic.actions.Add (
					AdventureLogicUtils.Self.currentCharacterElement.Def.ID,
					singleActionID.ToUpper ()).OnFire += actionCallback;

			// returning the view:
			return view;
		}

		public static IAdventureElementView CreateNewActiveViewElementOnGameObject (string logicID,
		                                                                            string singleActionID,
		                                                                            ActionLogic.ActionEvent actionCallback)
		{
			return CreateNewActiveViewElementOnGameObject (logicID,
															AdventureViewNames.PLACE_HOLDER_PREFIX + logicID,
			                                               	singleActionID,
			                                               	actionCallback);
		}

		/// <param name="viewElement">View element.</param>
		/// <param name="destroyCollider">If set to <c>true</c> destroy collider.</param>
		public static void DestroyActiveViewElementOnGameObject (IAdventureElementView viewElement, bool destroyCollider = true)
		{
			if (viewElement == null) {
				return;
			}
			Adventure.current.logic.RemoveElement (viewElement.logic);
			var view = (AdventureElementViewBehaviour)viewElement;
			if (view != null) {
				if (view.gameObject != null && destroyCollider) {
					GameObject.Destroy (view.gameObject.collider);
				}
				GameObject.Destroy (view);
			}
		}

		/// <summary>
		/// Start listening adventure element creation, to be destroyed when calling StopListeningAdventureElementCreation().
		/// </summary>
		public static void StartListeningAdventureElementCreation ()
		{
			_IAEcache = new List<IAdventureElementView> ();
			_listeningIAEcreation = true;
		}

		/// <summary>
		/// Stops listening adventure element creation and automaticly destroy the one listed.
		/// </summary>
		public static void StopListeningAdventureElementCreation ()
		{
			foreach (var item in _IAEcache) {
				DestroyActiveViewElementOnGameObject (item);
			}
			_IAEcache = new List<IAdventureElementView> ();
			_listeningIAEcreation = false;
		}
		#endregion

		#region automation actions on the fly
		public static void AutomationClickOnViewElementAction (IAdventureElementView viewElement, int actionIndex, Adventure.GenericDelegateVOID endCallback)
		{
			AutomationCommandsManager.instance.
					CommonClickOnViewElementAndClickOnAction (viewElement as AdventureElementViewBehaviour, actionIndex, endCallback);
		}

		public static void AutomationClickOnViewElementAction (IAdventureElementView viewElement, int actionIndex = 0)
		{
			AutomationClickOnViewElementAction (viewElement, actionIndex, null);
		}

		public static void AutomationDragOnAdventureViewElement (string itemID, string targetID)
		{
			var target = Adventure.current.view.GetElementByID (itemID);

			if (!AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChildRecursively (itemID)) {
				return;
			}
			Adventure.current.ui.GetGUIInventory ().Show ();
			AutomationCommandsManager.instance.CommonDragItemFromInventory (target, targetID);
		}
		#endregion

		#region migration utils
		public static IAdventureElementView CreateViewElement (string logicID,
		                                                       string singleActionID,
		                                                       ActionLogic.ActionEvent actionCallback)
		{
			return CreateNewActiveViewElementOnGameObject (logicID, 
															singleActionID,
															actionCallback);
		}
		#endregion
	}
}
