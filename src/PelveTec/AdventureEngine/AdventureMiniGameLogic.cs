/*
 * A scene subtype; IsCurrentControlledCharacterInMiniGame checks the current scene for this type.
 */
namespace PelveTec.AdventureEngine{
	public class AdventureMiniGameLogic : AdventureSceneLogic{
		#region LOGIC-ELEMENT-DEFINITION
		public AdventureMiniGameDef sceneDef{
			get{
				return (AdventureMiniGameDef)base.Def;
			}
		}
		#endregion
	}
}
