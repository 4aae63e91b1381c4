/*
 * Never stops on its own, because _ignoreTime skips the MaxTime check in Update.
 */
namespace PelveTec.AdventureEngine{
	public class AdventureCommand_TalkLogic : AdventureCommandLogic{
		public override void Initialize(){
			base.Initialize();
			variables.SetFloat("MaxTime",10);
			_ignoreTime = true;
		}
	}
}
