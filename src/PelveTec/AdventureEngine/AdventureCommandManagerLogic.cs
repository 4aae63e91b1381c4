using System;
using System.Linq;
using System.Text;
using UnityEngine;

namespace PelveTec.AdventureEngine{
	/// <summary>
	/// This corresponds to the Manager  
	/// </summary>
	public class AdventureCommandManagerLogic : AdventureElementLogic{
		
		public delegate void AdventureCommandManagerEvent(AdventureCommandManagerLogic logicSource, object args);
		public event AdventureCommandManagerEvent OnActionFired;
		
		protected static string GAMEOBJECTUPDATERNAME = "_CommandManager";
		
		protected AdventureCommandLogic _currentCmd;
		protected bool _abortingAllCommands;
		
		#region PUBLIC-FIELDS
		
		public bool abortingAllCommands{
			get{
				return _abortingAllCommands;
			}
		}
		#endregion
		public override void Initialize(){
			base.Initialize();
			
			OnChildsChange += hChildsChanged;
			
			string goName = elementDef.ID + GAMEOBJECTUPDATERNAME;
			
			UnityEngine.Object.Destroy(UnityEngine.GameObject.Find(goName));
			var go = new GameObject(goName);
			UpdaterScript updater = go.AddComponent<UpdaterScript>();
			updater.OnUpdate += Update;
			
		}

		public override void Update(){
		}
	
		public void hChildsChanged(AdventureElementLogic newChild, object args){
			if(_abortingAllCommands){
				return;
			}

			if(childs.Count > 0){
				if(_currentCmd != null){
					ApplicationManager.current.StopFromDestroy(_currentCmd);
				}
				variables.SetString("CurrentCommandID",childs[0].Def.ID);
				_currentCmd = (AdventureCommandLogic) childs[0];
				_currentCmd.Run();
			}
		}
		
		public T AddCommand<T>() where T:AdventureCommandLogic{
			string id = typeof(T).Name;
			T cmd = (T)AdventureCommandLogic.CreateCommand<T>(id);
			AddChild(cmd);
			cmd.lastCommandManagerID = Def.ID;
			return cmd;
		}



		public void StopAllCommands(){
			_abortingAllCommands = true;
			var children = childs.ToArray();
			foreach(AdventureElementLogic child in children){
				//if the child is actually a command, the does need to be stopped (obviously).
				if(child is AdventureCommandLogic){
					((AdventureCommandLogic)child).Abort();
				}
			}
			_abortingAllCommands = false;
		}
		
		public void PauseAllCommands(){
			var children = childs.ToArray();
			foreach(AdventureElementLogic child in children){
				//if the child is actually a command, it needs to be paused.
				if(child is AdventureCommandLogic){
					((AdventureCommandLogic)child).Pause();
				}
			}
		}
		public void ResumeAllCommands(){
			var children = childs.ToArray();
			foreach(AdventureElementLogic child in children){
				//if the child is actually a command, it needs to be resumed.
				if(child is AdventureCommandLogic){
					((AdventureCommandLogic)child).Resume();
				}
			}
		}

		/// <summary>
		/// Add a command to the Execution Query. Returns the new AdventureCommandLogic instance or null if the Command existed already.
		/// </summary>
		/// <param name="adventureCommandLogicType">class name of the Command.</param>
		/// <param name="args">a String containing a value.</param>
		public AdventureCommandLogic AddCommandFromScript(string adventureCommandLogicType,string args){
			if(adventureCommandLogicType == "AdventureCommand_RunMiniGameLogic"){
				if(childs.Count > 0){
					return null;
				}
				if(HasCommandOfType<AdventureCommand_RunMiniGameLogic>() != null){
					return null;
				}
			}

			if(adventureCommandLogicType == "AdventureCommand_ChangeSceneLogic"){
				if(childs.Count > 0){
					return null;
				}
				if(HasCommandOfType<AdventureCommand_ChangeSceneLogic>() != null){
					return null;
				}
			}

			Type type = ResourcesManager.Self.GetTypeOfMyAssembly(adventureCommandLogicType);
			AdventureCommandLogic newCommand = AdventureCommandLogic.CreateCommand(type,adventureCommandLogicType);
			newCommand.variables.SetString("SourceID",parent.Def.ID);
			newCommand.variables.SetString("Args",args);


			AddChild(newCommand);

			return newCommand;
		}

		public AdventureCommandLogic AddCommandFromScriptStoppingAll(string adventureCommandLogicType,string args){
			if(Adventure.current.view!=null){
				StopAllCommands();
			}
			return AddCommandFromScript(adventureCommandLogicType,args);
		}
		
		public AdventureCommandLogic AddCommandCloning(AdventureCommandLogic otherCommandLogic){
			StopAllCommands();
			AdventureCommandLogic newCommand = AdventureCommandLogic.CreateCommand(otherCommandLogic.GetType(),otherCommandLogic.Def.ID + "_Clone");
			newCommand.SetVariableGroupLogicFromOtherVariableGroupDef(otherCommandLogic.elementDef.variables);
			AddChild(newCommand);
			return newCommand;
		}

		/// <summary>
		/// Checks whether a command of type T is running or not. The type provided must be derived from AdventureCommandLogic.
		/// </summary>
		/// <returns>the first running command of the provided type, or null if there is none.</returns>
		public T HasCommandOfType<T>() where T:AdventureCommandLogic{
			Type type = typeof(T);
			
			foreach(AdventureElementLogic cmd in childs){
				if(cmd is T){
					return cmd as T;
				}
			}
			return null;
		}

		/// <summary>
		/// Verifies if there are only commands of type T, Returns false if there is at least a different command not of type T.
		/// </summary>
		/// <returns><c>true</c> if there are only commands of type T; otherwise, <c>false</c>.</returns>
		public bool HasOnlyCommandsOfType<T>() where T:AdventureCommandLogic{
			Type type = typeof(T);
			
			foreach(AdventureElementLogic cmd in childs){
				if(!(cmd is T)){
					return false;
				}
			}
			return true;
		}

		public bool HasCommandWithTarget(string targetElementID){
			foreach(AdventureElementLogic cmd in childs){
				if(cmd.variables.GetString("TargetID",string.Empty)==targetElementID){
					return true;
				}
			}
			return false;
		}
		
		#region ACTION-SYSTEM
		public void FireAction(ActionLogic action){
			action.DispatchFired();
			if(OnActionFired!=null){
				OnActionFired(this,action);
			}
		}

		#endregion
	}
}
