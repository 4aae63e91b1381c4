/*
 * A command whose MaxTime is 1, so Update stops it once accumulated Time exceeds 1.
 */
namespace PelveTec.AdventureEngine{
	public class AdventureCommand_UseLogic : AdventureCommandLogic{
		public override void Initialize(){
			base.Initialize();
			variables.SetFloat("MaxTime",1);
		}
	}
}
