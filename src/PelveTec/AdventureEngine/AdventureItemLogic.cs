/*
 * An item element whose Def is exposed through a cast to AdventureItemDef.
 */
namespace PelveTec.AdventureEngine{
	public class AdventureItemLogic : AdventureElementLogic{
		#region LOGIC-ELEMENT-DEFINITION
		public AdventureItemDef itemDef{
			get{
				return (AdventureItemDef)base.Def;
			}
		}
		#endregion
	}
}
