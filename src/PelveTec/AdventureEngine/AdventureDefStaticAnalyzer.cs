/*
 * Static analysis of the adventure's scripts. Analyze reads the state scripts of every element
 * definition: the state changes (through StaticAnalyzedStateScriptableObjectDef), the links to
 * other scenes and the points given with AddPoints. From it come the total of points (100 % of
 * the progress), the conditions that take the live elements out of their current state (god's
 * help picks the next action among them) and the scene links that the map and the path analyzer
 * use. The getters analyse the current adventure first when its element definitions changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PelveTec.XMLScript;

namespace PelveTec.AdventureEngine
{
	public class AdventureDefStaticAnalyzer
	{
		protected static AdventureDefStaticAnalyzer _current;

		public static AdventureDefStaticAnalyzer current
		{
			get
			{
				if (_current == null)
				{
					_current = new AdventureDefStaticAnalyzer();
				}
				return _current;
			}
		}

		protected Dictionary<string, AdventureElementDef> _analyzedElements;
		protected int _analyzedCount;
		protected List<ScriptConditionToState> _linksToStates = new List<ScriptConditionToState>();
		protected List<ScriptConditionToScene> _linksToScenes = new List<ScriptConditionToScene>();
		protected float _totalPoints = 0;

		public void Analyze(Adventure adventure)
		{
			_analyzedElements = adventure.def.elementsByID;
			_analyzedCount = _analyzedElements.Count;
			_linksToStates = new List<ScriptConditionToState>();
			_linksToScenes = new List<ScriptConditionToScene>();
			_totalPoints = 0;
			HashSet<ScriptConditionDef> counted = new HashSet<ScriptConditionDef>();

			StaticAnalysisContext context = new StaticAnalysisContext();
			foreach (AdventureElementDef elementDef in _analyzedElements.Values)
			{
				context.Add(elementDef);
			}

			foreach (AdventureElementDef elementDef in _analyzedElements.Values)
			{
				StaticAnalyzedStateScriptableObjectDef analysis = new StaticAnalyzedStateScriptableObjectDef(elementDef);
				analysis.SetContext(context);
				elementDef.StaticAnalysis = analysis;

				foreach (StateScriptableObjectStateDef stateDef in elementDef.States)
				{
					if (stateDef == null || stateDef.Script == null)
					{
						continue;
					}
					try
					{
						analysis.AnalyzeState(stateDef);
						foreach (ScriptConditionDef conditionDef in stateDef.Script.Conditions)
						{
							ScanCondition(elementDef, stateDef, conditionDef, conditionDef, counted);
						}
					}
					catch (Exception e)
					{
						ScriptManager.Error("static analysis of " + elementDef.ID + ">" + stateDef.ID + ": " + e.Message);
					}
				}
				_linksToStates.AddRange(analysis.linksToOtherStates);
			}
		}

		/// <summary>
		/// Adds the points of the condition (each definition counted once, also when inherited by
		/// several states) and its scene links, then does the same for its nested conditions, whose
		/// links are recorded with the top-level condition as source.
		/// </summary>
		protected void ScanCondition(AdventureElementDef elementDef, StateScriptableObjectStateDef stateDef, ScriptConditionDef topCondition, ScriptConditionDef conditionDef, HashSet<ScriptConditionDef> counted)
		{
			string onTrue = (conditionDef.OnTrueNode != null) ? conditionDef.OnTrueNode.Text : conditionDef.OnTrue;
			string onFalse = (conditionDef.OnFalseNode != null) ? conditionDef.OnFalseNode.Text : conditionDef.OnFalse;

			if (counted.Add(conditionDef))
			{
				foreach (string points in ScriptUtils.GetParamOfMethodOcurrence(onTrue + ";" + onFalse, "AddPoints("))
				{
					_totalPoints += ScriptUtils.float_Parse(points);
				}
			}

			foreach (string sceneID in GetScenesMovedTo(onTrue))
			{
				AdventureElementDef sceneDef;
				if (_analyzedElements.TryGetValue(sceneID, out sceneDef) && sceneDef is AdventureSceneDef)
				{
					ScriptConditionToScene link = new ScriptConditionToScene();
					link.sourceObject = elementDef;
					link.sourceState = stateDef;
					link.sourceCondition = topCondition;
					link.targetScene = sceneDef;
					_linksToScenes.Add(link);
				}
			}

			List<ScriptConditionDef> nested = new List<ScriptConditionDef>(conditionDef.Conditions);
			if (conditionDef.OnTrueNode != null)
			{
				nested.AddRange(conditionDef.OnTrueNode.Conditions);
			}
			if (conditionDef.OnFalseNode != null)
			{
				nested.AddRange(conditionDef.OnFalseNode.Conditions);
			}
			foreach (ScriptConditionDef subCondition in nested)
			{
				ScanCondition(elementDef, stateDef, topCondition, subCondition, counted);
			}
		}

		/// <summary>
		/// The IDs that a change-scene command or SetParentOf(character,parent) in the text moves a
		/// character to; the caller keeps the scenes.
		/// </summary>
		protected List<string> GetScenesMovedTo(string text)
		{
			List<string> targets = new List<string>();
			List<string> commands = ScriptUtils.GetParamOfMethodOcurrence(text, "AddCommandFromScript(");
			commands.AddRange(ScriptUtils.GetParamOfMethodOcurrence(text, "AddCommandFromScriptStoppingAll("));
			foreach (string command in commands)
			{
				string[] ps = command.Split(',');
				if (ps.Length == 2 && ps[0].Trim() == "AdventureCommand_ChangeSceneLogic")
				{
					targets.Add(ps[1].Trim());
				}
			}
			foreach (string command in ScriptUtils.GetParamOfMethodOcurrence(text, "SetParentOf("))
			{
				string[] ps = command.Split(',');
				AdventureElementDef childDef;
				if (ps.Length == 2 && _analyzedElements.TryGetValue(ps[0].Trim(), out childDef) && childDef is AdventureCharacterDef)
				{
					targets.Add(ps[1].Trim());
				}
			}
			return targets;
		}

		protected void AnalyzeIfChanged()
		{
			if (_analyzedElements != Adventure.current.def.elementsByID || _analyzedCount != _analyzedElements.Count)
			{
				Analyze(Adventure.current);
			}
		}

		public float GetTotalPoints()
		{
			AnalyzeIfChanged();
			return _totalPoints;
		}

		/// <summary>
		/// The state-change links whose element is now in the link's source state.
		/// </summary>
		public List<ScriptConditionToState> GetListOfConditionsToNextStates()
		{
			AnalyzeIfChanged();
			List<ScriptConditionToState> links = new List<ScriptConditionToState>();
			foreach (ScriptConditionToState link in _linksToStates)
			{
				AdventureElementLogic element = Adventure.current.logic.GetElementByID(link.sourceObject.ID);
				if (element != null && element.IsState(link.sourceState.ID))
				{
					links.Add(link);
				}
			}
			return links;
		}

		/// <summary>
		/// Of the given links, those a player's action brings about (the condition reads an action
		/// event) and that lead to another state.
		/// </summary>
		public List<ScriptConditionToState> GetNextAction(List<ScriptConditionToState> links)
		{
			List<ScriptConditionToState> actions = new List<ScriptConditionToState>();
			foreach (ScriptConditionToState link in links)
			{
				if (link.targetState != link.sourceState
					&& link.sourceCondition.Expression != null
					&& link.sourceCondition.Expression.Contains(AdventureViewNames.EVENT_ACTION_PREFIX))
				{
					actions.Add(link);
					Debug.Log("next action: " + link);
				}
			}
			return actions;
		}

		public List<ScriptConditionToScene> GetListOfConditionsToOtherScene()
		{
			AnalyzeIfChanged();
			return new List<ScriptConditionToScene>(_linksToScenes);
		}

		/// <summary>
		/// The first of the links that is active now and leaves from the scene the element is in.
		/// </summary>
		public ScriptConditionToScene GetActiveLinkToOtherSceneFromElement(string elementID, List<ScriptConditionToScene> links)
		{
			AdventureElementLogic element = Adventure.current.logic.GetElementByID(elementID);
			if (element == null)
			{
				return null;
			}
			AdventureSceneLogic scene = AdventureLogicUtils.Self.FindFirstParentOfType<AdventureSceneLogic>(element);
			foreach (ScriptConditionToScene link in links)
			{
				if (scene != null && link.sourceScene == scene)
				{
					Debug.Log("link to other scene: " + link);
					return link;
				}
			}
			return null;
		}
	}
}
