/*
 * The root element of the logic tree, which exposes its typed Def and its command manager.
 */
using System.Text;

namespace PelveTec.AdventureEngine{
	public class AdventureRootLogic : AdventureElementLogic{
		#region LOGIC-ELEMENT-DEFINITION
		public AdventureRootDef rootDef{
			get{
				return (AdventureRootDef)base.Def;
			}
		}

		/// <summary>
		/// Looked up through the CommandManagerID variable; returns null when that variable is
		/// unset, unknown or not a manager.
		/// </summary>
		public AdventureCommandManagerLogic commandManager{
			get{
				AdventureElementLogic elem = Adventure.current.logic.GetElementByID(variables.GetString("CommandManagerID",string.Empty));
				return elem as AdventureCommandManagerLogic;
			}
		}
		#endregion
	}
}
