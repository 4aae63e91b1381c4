/*
 * One condition found by the static analysis that takes a character to another scene (a
 * change-scene command or SetParentOf into a scene): the element, state and condition it is in and
 * the scene it leads to.
 */
using PelveTec.XMLScript;

namespace PelveTec.AdventureEngine
{
	public class ScriptConditionToScene
	{
		public AdventureElementDef sourceObject;
		public StateScriptableObjectStateDef sourceState;
		public ScriptConditionDef sourceCondition;
		public AdventureElementDef targetScene;

		/// <summary>
		/// The scene the link leaves from while its element is in the link's state; null otherwise.
		/// </summary>
		public AdventureSceneLogic sourceScene
		{
			get
			{
				AdventureElementLogic element = Adventure.current.logic.GetElementByID(sourceObject.ID);
				if (element == null || !element.IsState(sourceState.ID))
				{
					return null;
				}
				return AdventureLogicUtils.Self.FindFirstParentOfType<AdventureSceneLogic>(element);
			}
		}

		public override string ToString()
		{
			return "SOURCE[" + sourceObject.ID + ">" + sourceState.ID + ">" + sourceCondition.Expression + "] ---> SCENE[" + targetScene.ID + "]";
		}
	}
}
