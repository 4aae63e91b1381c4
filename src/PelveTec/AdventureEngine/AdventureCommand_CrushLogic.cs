/*
 * Gives this command a MaxTime of 1.5 seconds, after which the base Update stops it.
 */
namespace PelveTec.AdventureEngine{
	public class AdventureCommand_CrushLogic : AdventureCommandLogic{
		public override void Initialize(){
			base.Initialize();
			variables.SetFloat("MaxTime",1.5f);
		}
	}
}
