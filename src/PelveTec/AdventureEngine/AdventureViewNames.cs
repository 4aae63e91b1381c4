/*
 * Names that the views, the scenes' objects and the scripts must agree on. Accessibility layers
 * are matched as parts of a comma-separated list, so no layer name is contained in another. Scene
 * objects are found by prefix plus logic ID (_ViewOf_ITEM_Key is the object showing ITEM_Key,
 * _PlaceHolder_ITEM_Key where it goes, _PlaceHolderFrom_SCENE_X where a character coming from
 * SCENE_X appears, with a _DestinationPoint child where it walks to). Action events are written
 * to the target's state as ACTION_<ACTIONID>_BEGIN / _END (then _<SOURCEID>), use-on events as
 * ACTION_<ITEMID>_<ACTIONID>, talk sentences as ACTION_TALK_SENTENCE_<N>.
 */
namespace PelveTec.AdventureEngine
{
	public static class AdventureViewNames
	{
		// Accessibility layers
		public const string ACCESSIBILITYLAYER_SCENE = "SCENE";
		public const string ACCESSIBILITYLAYER_ACTIONS = "ACTIONS";
		public const string ACCESSIBILITYLAYER_INVENTORY = "INVENTORY";
		public const string ACCESSIBILITYLAYER_DIALOGUE = "DIALOGUE";
		public const string ACCESSIBILITYLAYER_MINIGAME = "MINIGAME";
		public const string ACCESSIBILITYLAYER_PAUSE = "PAUSE";
		/// <summary>
		/// Given to elements that no state makes active.
		/// </summary>
		public const string ACCESSIBILITYLAYER_IGNORE = "IGNORE";

		/// <summary>
		/// Dialogue event added in accessibility mode, so sentences can depend on it.
		/// </summary>
		public const string ACCESSIBILITY_DIALOGUE_PARAM = "ACCESSIBILITY";

		// Scene objects
		public const string VIEWOF_HOLDER_PREFIX = "_ViewOf_";
		public const string PLACE_HOLDER_PREFIX = "_PlaceHolder_";
		public const string PLACE_HOLDER_FROM_PREFIX = "_PlaceHolderFrom_";
		public const string DESTINATION_POINT = "_DestinationPoint";
		public const string MAIN_INTERACTION_POINT = "_MainInteractionPoint";
		/// <summary>
		/// Where a character walks to for a GO action, when the element has one.
		/// </summary>
		public const string MAIN_INTERACTION_POINT_GO = "_MainInteractionPointGO";
		/// <summary>
		/// Children of an item's prefab named this plus a child item's ID show only while the item
		/// holds that child.
		/// </summary>
		public const string CHILDOF_ITEM_PART_PREFIX = "_ChildOf_";

		/// <summary>
		/// Logic ID prefix of the elements made for scene objects that have no logic of their own.
		/// </summary>
		public const string ONLYVIEW_PREFIX = "ONLYVIEW_";

		// Events
		public const string EVENT_ACTION_PREFIX = "ACTION_";
		public const string EVENT_BEGIN_POSTFIX = "BEGIN";
		public const string EVENT_END_POSTFIX = "END";
		public const string EVENT_SENTENCE_ = "SENTENCE_";
		public const string EVENT_MINIGAME_SUCCESS = "MINIGAME_SUCCESS";

		// Mini-game states
		public const string STATE_MINIGAME_SUCCESS = "SUCCESS";
		/// <summary>
		/// A script puts a mini-game in this state to make it succeed.
		/// </summary>
		public const string STATE_MINIGAME_FORCE_SUCCESS = "FORCE_SUCCESS";

		/// <summary>
		/// A text that reads this (in any case) is shown as no sentence.
		/// </summary>
		public const string EMPTYSENTENCE = "empty";
	}
}
