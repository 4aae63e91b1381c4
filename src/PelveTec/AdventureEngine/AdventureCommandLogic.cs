using System;
using System.Linq;
using PelveTec.Processes;
using UnityEngine;

namespace PelveTec.AdventureEngine{
	public class AdventureCommandLogic : AdventureElementLogic,IProcess{
		public delegate void AdventureCommandLogicEvent(AdventureCommandLogic commandLogic);
		
		public event AdventureCommandLogicEvent OnStart;
		public event AdventureCommandLogicEvent OnEnd;
		public event AdventureCommandLogicEvent OnUpdate;
		public event AdventureCommandLogicEvent OnAbort;
		public event AdventureCommandLogicEvent OnChange;
		public event AdventureCommandLogicEvent OnPause;
		public event AdventureCommandLogicEvent OnResume;


		protected static int commandCounter = 0;
		
		public static AdventureCommandLogic CreateCommand<T>(string elementID) where T:AdventureCommandLogic{
			var r = (AdventureCommandLogic) AdventureElementLogic.Create<T>(elementID + (commandCounter));
			commandCounter++;
			return r;
		}

		public static AdventureCommandLogic CreateCommand(Type type,string elementID){
			var r = AdventureElementLogic.Create(type,elementID + (commandCounter)) as AdventureCommandLogic;
			commandCounter++;
			return r;
		}

		
		public void SetOnEnd(AdventureCommandLogicEvent delegateMethod){
			this.OnEnd += delegateMethod;
		}

		#region BLU-PROCESSES
		protected bool _ignoreTime;
		protected bool _paused;
		
		public virtual void Run(){
			ApplicationManager.current.Run(this);
			if(OnStart!=null){
				OnStart(this);
			}
		}

		public virtual void Stop(){
			ApplicationManager.current.Stop(this);
			if(OnEnd!=null){
				OnEnd(this);
			}
		}

		public virtual void Abort(){
			success = false;
			ApplicationManager.current.Stop(this);
			if(OnAbort!=null){
				OnAbort(this);
			}
		}

		public virtual void Pause(){
			this._paused = true;
			if(OnPause!=null){
				OnPause(this);
			}
		}
		
		public virtual void Resume(){
			this._paused = false;
			if(OnResume!=null){
				OnResume(this);
			}
		}

		public override void Update(){
			if(!this._paused){
				this.variables.AddTo("Time",""+Time.deltaTime);
			}else{
				return;
			}
			base.Update();
			if(!_ignoreTime && variables.GetFloat("Time")> variables.GetFloat("MaxTime")){
				Stop();
			}
			if(OnUpdate!=null){
				OnUpdate(this);
			}
		}
		
		public bool ignorePause{
			get{ return false; }
		}

		public bool paused{
			get{ return this._paused; }
		}

		public void DispatchChanged(){
			if(OnChange!=null){
				OnChange(this);
			}
		}

		#endregion

		#region PARENTS
		public AdventureCommandManagerLogic parentManager{
			get{
				return (AdventureCommandManagerLogic)parent;
			}
		}

		public AdventureElementLogic ownerElement{
			get{
				return parent.parent;
			}
		}
		#endregion

		#region UTIL-FUNCTIONS

		#region USEON

		/// <summary>
		/// Gets the element I.
		/// </summary>
		/// <returns>The element I.</returns>
		/// <param name="expression">Expression.</param>
		public static string GetElementIDFromUseOnEvent(string expression){

			// Have a look to AdventureViewNames to see that
			// EVENTS_ACTION names have this structure: ACTION_targetID_USEON_ITEMID
			int startIdx = expression.IndexOf(AdventureViewNames.EVENT_ACTION_PREFIX) + AdventureViewNames.EVENT_ACTION_PREFIX.Length;

			// we are clipping the event name to have only the part BETWEEN "ACTION_" and "_USEON_"
			string elementIDString = expression.Substring(startIdx, expression.Length - startIdx);

			Debug.Log("***********" + elementIDString);

			// now we have id_of_target_USEON_ID_OF_ITEM
			// ---> we are removing all the part starting from "_USEON_"
			int resultIdx = elementIDString.IndexOf("_USEON");
			string resultID = elementIDString.Substring(0, resultIdx);

			Debug.Log("****************" + resultID);
			return resultID;
		}
		#endregion


		#endregion
		#region XMLSCRIPT-UNDO-NOTIFYIERS

		// NON-STATIC
		public string lastCommandManagerID = null;
		#endregion


		#region SUCCESS

		/**We put this variable in AdventureCommandLogic and not AdventureElementLogic because
		 * all our AdventureElements except for Actions which involve changing state, are AdventureCommands.
		 * so it's better to put it here.
		 */ 
		/// <summary>
		/// Gets a value indicating whether this <see cref="PelveTec.AdventureEngine.AdventureCommandLogic"/> current state was reached.
		/// </summary>
		/// <value><c>true</c> if success; otherwise, <c>false</c>.</value>
		public bool success = true;
		#endregion


		#region LOGIC-ELEMENT-DEF
		public AdventureCommandDef commandDef{
			get{
				return (AdventureCommandDef)base.Def;
			}
		}
		#endregion
	}
}
