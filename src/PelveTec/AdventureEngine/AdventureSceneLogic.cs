/*
 * A scene element; scene lookups climb the parent chain until they reach this type.
 */
namespace PelveTec.AdventureEngine{
	public class AdventureSceneLogic : AdventureElementLogic{
		#region LOGIC-ELEMENT-DEFINITION
		public AdventureSceneDef sceneDef{
			get{
				return (AdventureSceneDef)base.Def;
			}
		}
		#endregion
	}
}
