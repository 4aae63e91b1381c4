using System;
using System.Linq;
using System.Text;
using PelveTec.Services;
using PelveTec.XMLScript;

using UnityEngine;

namespace PelveTec.AdventureEngine{
	/// <summary>
	/// These are util functions which has to be accessed from inside the logic. They are not related to the
	/// Adventure field but they are like commonly used utilities.
	/// Their scope is Application for now, but it could became dynamic, if instead of reading 
	/// the adventure.current, they could be initializable on demand.
	/// </summary>
	public class AdventureLogicUtils:IService {
		protected static string SERVICE_NAME = "AdventureLogicUtils";
		protected static AdventureLogicUtils _instance;

		public event Adventure.GenericDelegateVOID OnAddPoint;
		public event Adventure.GenericDelegateVOID OnOnePointUp;
		public event Adventure.GenericDelegateVOID OnOnePointDown;

		protected int lastPercentage;

		public AdventureLogicUtils(){
			ApplicationManager.current.Services.Add(SERVICE_NAME,this);
		}

		public static AdventureLogicUtils Self{
			get{
				if(_instance == null){
					_instance = new AdventureLogicUtils();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Finds the first parent of type TElement.
		/// </summary>
		/// <returns>The first parent of the given AdventureElementLogic, null if the is no parent element of the wanted type.</returns>
		/// <param name="startElement">AdventureElementLogic which we want to start to climb for finding the wanted parent type.</param>
		public T FindFirstParentOfType<T>(AdventureElementLogic startElement) where T : AdventureElementLogic{
			if(startElement is T){
				return (T)startElement;
			}
			if(startElement.parent == null){
				return null;
			}
			return FindFirstParentOfType<T>(startElement.parent);
		}

		/// <summary>
		/// Gets the current Adventure Engine User, basing the result on current Adventure field current.
		/// </summary>
		/// <value>The current user element</value>
		public AdventureUserLogic currentUserElement{
			get{
				string currUserID = (Adventure.current.logic).rootElement.variables.GetString("CurrentUser",string.Empty);
				return Adventure.current.logic.GetElementByID(currUserID) as AdventureUserLogic;
			}
		}

		/// <summary>
		/// Gets the current Adventure Engine controlled character, basing the result on current Adventure field current.
		/// </summary>
		/// <value>The current character element</value>
		public AdventureCharacterLogic currentCharacterElement{
			get{
				var currUser = currentUserElement;
				if(currUser!=null){
					AdventureCharacterLogic currCharacter  = FindFirstParentOfType<AdventureCharacterLogic>(currUser);
					return currCharacter;
				}
				return null;
			}
		}



		/// <summary>
		/// Gets the current Adventure Engine  scene in which the controlled character is in,
		/// basing the result on current Adventure field current.
		/// </summary>
		/// <value>The current character element</value>
		public AdventureSceneLogic currentSceneElement{
			get{
				AdventureCharacterLogic currCharElem = currentCharacterElement;
				if(currCharElem!=null){
					AdventureSceneLogic currScene  = FindFirstParentOfType<AdventureSceneLogic>(currCharElem);
					return currScene;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the com m_ rootcommand.
		/// </summary>
		/// <value>The com m_ rootcommand.</value>
		public AdventureCommandManagerLogic rootCommandManager{
			get{

				String commandRootMngrID = (Adventure.current.logic).rootElement.variables.GetString("CommandManagerID","ROOT_COMMANDMNGR");
				AdventureCommandManagerLogic commandRootMngrElem = (Adventure.current.logic).GetElementByID(commandRootMngrID) as AdventureCommandManagerLogic;
				return commandRootMngrElem;
			}
		}

		/// <summary>
		/// Adds the command to element.
		/// </summary>
		/// <returns>The command to element.</returns>
		/// <param name="itemID">Item I.</param>
		public T AddCommandToElement<T>(string itemID) where T:AdventureCommandLogic{
			AdventureElementLogic elem = Adventure.current.logic.GetElementByID(itemID);

			if(elem == null){
				return null;
			}

			AdventureCommandManagerLogic currCharacterCommandManager = elem.GetFirstChildOfType(typeof(AdventureCommandManagerLogic)) as AdventureCommandManagerLogic;

			if(currCharacterCommandManager == null){
				return null;
			}

			return currCharacterCommandManager.AddCommand<T>();
		}

		public void AddPoints(string val){
			float toAdd = ScriptUtils.float_Parse(val);

			currentUserElement.variables.GetVariable("Points").AddFloat(toAdd);

			currentUserElement.variables.GetVariable("Steps").AddFloat(toAdd);
			
			if(OnAddPoint != null){
				OnAddPoint();
			}
			int currentPercentage = GetPointsPercentage();
			if(currentPercentage != lastPercentage){
				if(OnOnePointUp != null){
					OnOnePointUp();
				}
				lastPercentage = currentPercentage;
			}
		}
	
		public float GetPoints(){
			return currentUserElement.variables.GetFloat("Points",0);
		}

		public float GetSteps(){
			return currentUserElement.variables.GetFloat("Steps",0);
		}
		
		public int GetPointsPercentage(){
			return Mathf.Clamp((int)(GetPoints() * 100 / AdventureDefStaticAnalyzer.current.GetTotalPoints()),0,100);
		}

		public int GetStepsPercentage(){
			return Mathf.Clamp((int)(GetSteps() * 100 / AdventureDefStaticAnalyzer.current.GetTotalPoints()),0,100);
		}
		

		public void RemovePercentagePoints(float percentagePoint){
			
			float pointsToRemove = (percentagePoint * AdventureDefStaticAnalyzer.current.GetTotalPoints()) / 100;
			currentUserElement.variables.GetVariable("Points").SubFloat(pointsToRemove + 1f);

			float newPoints = currentUserElement.variables.GetFloat("Points",0);
			if(newPoints < 0){
				currentUserElement.variables.SetFloat("Points",0);    // If total points is less than 0
			}

			if(OnOnePointDown != null){
				OnOnePointDown();
			}
		}

		public int GetTotalMinutes(){
			TimeSpan t = TimeSpan.FromSeconds(currentUserElement.variables.GetFloat("PlayTime",0));
	        return (int)t.TotalMinutes;
		}

		public bool IsCurrentControlledCharacterInMiniGame(){
			AdventureSceneLogic currentScene = currentSceneElement;
			if(currentScene is AdventureMiniGameLogic){
				return true;
			}
			return false;
		}




	}
}
