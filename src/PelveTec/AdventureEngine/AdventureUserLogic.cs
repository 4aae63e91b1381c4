/*
 * A user element that exposes its PlayTime variable, read as seconds by GetTotalMinutes and
 * defaulting to 0.
 */
namespace PelveTec.AdventureEngine{
	public class AdventureUserLogic : AdventureElementLogic{

		public float playTime{
			get{
				return variables.GetFloat("PlayTime",0);
			}
		}
		#region LOGIC-ELEMENT-DEFINITION
		public AdventureUserDef userDef{
			get{
				return (AdventureUserDef)base.Def;
			}
		}
		#endregion
	}
}
