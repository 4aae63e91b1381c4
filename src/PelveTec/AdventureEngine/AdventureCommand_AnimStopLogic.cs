/*
 * Gives this command a MaxTime of 14 seconds, after which the base Update stops it.
 */
namespace PelveTec.AdventureEngine{
	public class AdventureCommand_AnimStopLogic : AdventureCommandLogic{
		public override void Initialize(){
			base.Initialize();
			variables.SetFloat("MaxTime",14);
		}
	}
}
