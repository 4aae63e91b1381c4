/*
 * Paths between scenes over the scene links of the static analysis that are active now (their
 * element is in the link's state). GetNextLinkToScene gives the first link of a shortest path,
 * the map and LogicTester use it to move a character one scene nearer.
 */
using System.Collections.Generic;

namespace PelveTec.AdventureEngine
{
	public class AdventureDefScenesPathAnalyzer
	{
		protected static AdventureDefScenesPathAnalyzer _current;

		public static AdventureDefScenesPathAnalyzer current
		{
			get
			{
				if (_current == null)
				{
					_current = new AdventureDefScenesPathAnalyzer();
				}
				return _current;
			}
		}

		public bool IsReachable(string sceneA, string sceneB)
		{
			return sceneA == sceneB || GetNextLinkToScene(sceneA, sceneB) != null;
		}

		/// <summary>
		/// Null when the target can't be reached, or is the starting scene.
		/// </summary>
		public ScriptConditionToScene GetNextLinkToScene(string fromSceneID, string toSceneID)
		{
			Dictionary<string, List<ScriptConditionToScene>> linksFrom = new Dictionary<string, List<ScriptConditionToScene>>();
			foreach (ScriptConditionToScene link in AdventureDefStaticAnalyzer.current.GetListOfConditionsToOtherScene())
			{
				AdventureSceneLogic scene = link.sourceScene;
				if (scene == null)
				{
					continue;
				}
				if (!linksFrom.ContainsKey(scene.Def.ID))
				{
					linksFrom[scene.Def.ID] = new List<ScriptConditionToScene>();
				}
				linksFrom[scene.Def.ID].Add(link);
			}

			// Breadth first; each scene reached keeps the first link of the path that reached it.
			Dictionary<string, ScriptConditionToScene> firstLinkTo = new Dictionary<string, ScriptConditionToScene>();
			Queue<string> toVisit = new Queue<string>();
			toVisit.Enqueue(fromSceneID);
			firstLinkTo[fromSceneID] = null;
			while (toVisit.Count > 0)
			{
				string sceneID = toVisit.Dequeue();
				if (!linksFrom.ContainsKey(sceneID))
				{
					continue;
				}
				foreach (ScriptConditionToScene link in linksFrom[sceneID])
				{
					string nextID = link.targetScene.ID;
					if (firstLinkTo.ContainsKey(nextID))
					{
						continue;
					}
					firstLinkTo[nextID] = (sceneID == fromSceneID) ? link : firstLinkTo[sceneID];
					if (nextID == toSceneID)
					{
						return firstLinkTo[nextID];
					}
					toVisit.Enqueue(nextID);
				}
			}
			return null;
		}
	}
}
