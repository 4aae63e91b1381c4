/*
 * Waits 1 second, then on Stop moves the source element into the scene named by Args. Before the
 * move it records the scene being left as LastSceneName.
 */
using System.Text;

namespace PelveTec.AdventureEngine{
	public class AdventureCommand_RunMiniGameLogic : AdventureCommandLogic{
		public override void Initialize(){
			base.Initialize();
			variables.SetFloat("MaxTime",1);
		}

		public override void Stop(){
			base.Stop();

			// SourceID is the element that owns the command manager, as set by
			// AddCommandFromScript.
			var sourceID = variables.GetString("SourceID",string.Empty);
			AdventureElementLogic sourceElem = Adventure.current.logic.GetElementByID(sourceID);
			AdventureSceneLogic logicScene = AdventureLogicUtils.Self.FindFirstParentOfType<AdventureSceneLogic>(sourceElem);
			//Store the last scene name for the minigame.
			sourceElem.variables.SetString("LastSceneName",logicScene.Def.ID);
			var argsID = variables.GetString("Args");

			// The target scene gets LastSceneName only when it differs from the current scene, so
			// re-entering the same scene keeps its earlier value.
			if(argsID != logicScene.Def.ID){
				AdventureSceneLogic targetScene = Adventure.current.logic.GetElementByID(argsID) as AdventureSceneLogic;
				if(targetScene != null){
					targetScene.variables.SetString("LastSceneName",logicScene.Def.ID);
				}
			}
			
			((AdventureLogic)Adventure.current.logic).SetParentOf(sourceID,argsID);
		}
	}
}
