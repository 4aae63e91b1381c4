/*
 * Gives this command a MaxTime of 1 second, after which the base Update stops it.
 */
namespace PelveTec.AdventureEngine{
	public class AdventureCommand_TakeLogic : AdventureCommandLogic{
		public override void Initialize(){
			base.Initialize();
			variables.SetFloat("MaxTime",1);
		}
	}
}
