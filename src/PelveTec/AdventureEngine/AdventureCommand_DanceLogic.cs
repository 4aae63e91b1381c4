/*
 * Gives this command a MaxTime of 20 seconds, after which the base Update stops it.
 */
namespace PelveTec.AdventureEngine{
	public class AdventureCommand_DanceLogic : AdventureCommandLogic{
		public override void Initialize(){
			base.Initialize();
			variables.SetFloat("MaxTime",20);
		}
	}
}
