/*
 * Waits 0.25 seconds of unpaused time before stopping.
 */
using System.Text;

namespace PelveTec.AdventureEngine{
	public class AdventureCommand_ChangeSceneLogic : AdventureCommandLogic{
		public override void Initialize(){
			base.Initialize();
			variables.SetFloat("MaxTime",0.25f);
		}

		public override void Stop(){
			// Stopping first ends the command and fires OnEnd. Then the element named by SourceID
			// is moved under the element named by Args.
			base.Stop();
			var sourceID = variables.GetString("SourceID");
			var argsID = variables.GetString("Args");
			((AdventureLogic)Adventure.current.logic).SetParentOf(sourceID,argsID);
		}
	}
}
