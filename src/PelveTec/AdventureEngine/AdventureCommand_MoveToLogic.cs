/*
 * Gives this command a MaxTime of 100 seconds, the longest of these command limits.
 */
using PelveTec.AdventureEngine;

namespace PelveTec.AdventureEngine{
	public class AdventureCommand_MoveToLogic : AdventureCommandLogic{
		public override void Initialize(){
			base.Initialize();
			variables.SetFloat("MaxTime",100);
		}
	}
}
