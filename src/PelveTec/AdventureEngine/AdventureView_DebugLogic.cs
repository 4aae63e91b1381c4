/*
 * Implements the adventure view and process interfaces without drawing anything. Initialize
 * creates a GameObject named "__DebugView" that carries _LogicDebugScript, and Destroy removes it.
 * Dialog calls only write to the Unity log. Every lookup returns null and the add, remove and
 * input handlers do nothing, so callers that read elementsByID, selectionManager or GetElementByID
 * always receive null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using PelveTec.AdventureEngine.UIs.PC;

namespace PelveTec.AdventureEngine {
	public class	AdventureView_DebugLogic	:	IAdventureView, PelveTec.Processes.IProcess
	{
		#region 1 : Variabili!
		
		protected Adventure _parentAdventure;
		
		GameObject gameObject;
		#endregion
		
		#region 2 : Encapsulations!
		
		public Adventure 									parentAdventure 	{ 	get { return _parentAdventure; } 		set { _parentAdventure = value; } 			}
		public System.Boolean 								ignorePause 		{ 	get { return false; }}
		public Dictionary<string, IAdventureElementView>	elementsByID		{ 	get { return null; }}
		public IAdventureViewSelectionManager				selectionManager	{ 	get { return null; }}

		#endregion
		
		#region 3 : Functions!
		public void	Initialize()
		{
			// The null check in Destroy covers a view that was never initialized.
			gameObject = new GameObject("__DebugView");
			gameObject.AddComponent<_LogicDebugScript>();
		}
		
		public void	Update()
		{
		}
		
		public void	Destroy()
		{
			if(gameObject != null) GameObject.Destroy(gameObject);
		}
		public IAdventureElementView GetElementByID(string elementID){ return null; }
		public void		AddElement(IAdventureElementView elementToAdd)	{}
		public void		RemoveElement(IAdventureElementView elementToRemove){}
		public virtual void			ManageInput()		{}
		public virtual void			ManageMousePointerOut(){}
		public virtual Type GetViewImplementationClassOfLogicElement(AdventureElementLogic elementLogic){ return null;}
		
		#region Dialogs
			/// <summary>
			/// elementTalker must be non-null, because its Def.ID is read for the log line.
			/// </summary>
			public void 	Talk(AdventureElementLogic elementTalker, string textID, string audioID)		{ Debug.Log(elementTalker.Def.ID + " SAYS '" + textID + " - " + audioID);}
			public float 	AudioTalk(AdventureElementLogic elementTalker, string textID, string audioID) 
			{
				// Only the audio ID is logged, and the result is always 0.
				Debug.Log(elementTalker.Def.ID + " AUDIO ' - " + audioID); return 0;
			}
		#endregion
				
		#endregion
	}
}
