using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace PelveTec.AdventureEngine{
	/// <summary>
	/// Root element of a logic tree.
	/// </summary>
	public class AdventureLogic : IAdventureLogic, PelveTec.Processes.IProcess{
		
		public static AdventureLogic CreateFromAdventure(Adventure parentAdventure_){
			var r = new AdventureLogic();
			r.parentAdventure = parentAdventure_;
			return r;
		}
		
		
		public TagManager tags;

		#region PARENT-SCENE
		
		/// <summary>
		/// Parent Adventure.
		/// </summary>
		protected Adventure _parentAdventure;
		
		/// <summary>
		/// Gets or sets the parent adventure.
		/// </summary>
		/// <value>the parent adventure.</value>
		public Adventure parentAdventure{
			get{
				return _parentAdventure;
			}

			set{
				_parentAdventure = value;
			}
		}
		#endregion

		#region ELEMENTS-DICTIONARY

		/// <summary>
		/// Dictionary to have fast access to the AdventureElements given their ID.
		/// </summary>
		protected Dictionary<string,AdventureElementLogic> _elementsByID = new Dictionary<string, AdventureElementLogic>();
		
		/// <summary>
		/// Dictionary of logic elements, indexed by ID.
		/// </summary>
		/// <value>dictionary of logic Elements by ID.</value>
		public Dictionary<string, AdventureElementLogic> elementsByID{

			get{
				return _elementsByID;
			}
		}

		#endregion

		#region ROOT
		/// <summary>
		/// logic Element that represent the root of all its contents.
		/// </summary>
		protected AdventureElementLogic _rootElement;
		
		/// <summary>
		/// Gets the logic root element.
		/// </summary>
		/// <value>the logic root element.</value>
		public AdventureElementLogic rootElement{
			get{
				return _rootElement;
			}
		}
		#endregion


		#region IS-STARTED
		public bool ignorePause{
			get{ return false; }
		}
		#endregion

		
		/// <summary>
		/// Initialize logic elements hierarchy, given the parent Adventure AdventureDef.
		/// </summary>
		/// <returns>void</returns>
		public void Initialize(){
			// per ogni elemento presente in ELEMENTSBYID
			tags = new TagManager(this);
			foreach(AdventureElementDef _elementDef in parentAdventure.def.elementsByID.Values){
				// crea quell'elemento
				AdventureElementLogic newElement = AdventureElementLogic.CreateFromDef(_elementDef);
				// e lo aggiunge all' ELEMENTSBYID
				_elementsByID[_elementDef.ID] = newElement; 
				
				// se il suo parent è null, vuol dire che è l'elemento radice
				// e lo prende come rootelement
				if (_elementDef.parent == null && _rootElement == null){
					_rootElement = newElement;
				}
			}
			// fattto questo, chiama la funzione ricorsiva dell'inizializzazione
			InitializeElementsTree(_rootElement);
			changed = true;
		}

		/// <summary>
		/// Initializes a tree of logic element's hierarchy, starting from the given AdventureElementLogic
		/// </summary>
		/// <returns>void</returns> 
		/// <param name="elementLogic">Root element of the tree to initialize.</param>
		protected void InitializeElementsTree(AdventureElementLogic elementLogic){


			try{
				// guarda i figli della definizione dell' AdventureElement
				foreach(AdventureElementDef childeElement in elementLogic.elementDef.childs){
					// li inserisce in ELEMENTSBYID
					AdventureElementLogic childLogicElement = _elementsByID[childeElement.ID];
					// e lo mette come figlio dell'elemento del parametro ELEMENTLOGIC
					elementLogic.AddChild(childLogicElement);
					// lancia la ricorsiva su di esso
					InitializeElementsTree(childLogicElement);
				}
			}catch(Exception e){
				Debug.LogError("ERRORE ====== " + elementLogic + " " + e);
				throw;
			}
			changed = true;
		}



		#region TIMING
		private int updateI;
		private int updateIM;

		/// <summary>
		/// Array of elements. This is useful to iterate the elements without constant casting and
		/// is also usefoul if in the update, we need to change something in the Dictionary.
		/// </summary>
		private AdventureElementLogic[] elementsArray;
		
		/// <summary>
		/// no changed, dont re-calc the array of elements. Otherwise better to alway use the array of elements.
		/// </summary>
		private bool changed = true;

		public void Update(){
			if(elementsArray!=null && elementsArray.Length!= _elementsByID.Values.Count){
				changed = true;
			}
			if(changed){
				updateIM = _elementsByID.Values.Count;
				elementsArray = new AdventureElementLogic[_elementsByID.Values.Count];
				elementsByID.Values.CopyTo(elementsArray,0);
			}
			updateI = 0;
			for(; updateI<updateIM; updateI++){
				AdventureElementLogic e = elementsArray[updateI];
				// this function is called BEFORE the commands
				// have a look to: http://forum.unity3d.com/threads/141104-MessageBeforeUpdate
				// commands will be called next call in ScriptExecutionOrder
				if(e is AdventureCommandLogic){
					continue;
				}
				e.Update();
			}
			changed = false;

			if(AdventureConfig.Self.IsDemoVersion() && AdventureLogicUtils.Self.GetStepsPercentage() >= 15){
				GoToDemoEndScreen();
			}
		}
		#endregion



		public void Destroy(){

			var lista = new List<AdventureElementLogic>(_elementsByID.Values);
			foreach(var elem in lista){
				elem.Delete();
			}

			_elementsByID = null;
			_rootElement = null;
			elementsArray = null;
		}



		/// <summary>
		/// Gets a certain element by its ID. if the element is not found returns null.
		/// </summary>
		/// <returns>the element logic linked to the given id or null if is not found.</returns>
		/// <param name="elementID">element ID.</param>
		public AdventureElementLogic GetElementByID(string elementID){
			if(!_elementsByID.ContainsKey(elementID)){
				return null;
			}
			return _elementsByID[elementID];
		}
		
		public void RemoveElement(AdventureElementLogic elementToRemove){
			// per prima cosa togliamo questo elemento dall'elemento padre
			AdventureElementLogic parentElement = elementToRemove.parent;
			if(parentElement!=null){
				parentElement.RemoveChild(elementToRemove);
			}
			// quindi lo togliamo dal dictionary
			_elementsByID.Remove(elementToRemove.Def.ID);
			// quindi togliamo l'elemento dall'adventuredef
			Adventure.current.def.RemoveElementDef(elementToRemove.elementDef);
			changed = true;
		}


		/// <summary>
		/// Gets the XML string representing the tree header of this logic.
		/// </summary>
		/// <returns>the XML representing the tree of elements of the logic tree</returns>
		public string GetStringToSave(){
			AdventureElementHeaderDef root = CreateHeaderFromDef(_rootElement);

			StringWriter stringWriter = new StringWriter();
			XmlSerializerNamespaces mXmlNameSpace = new XmlSerializerNamespaces();
			mXmlNameSpace.Add(string.Empty, string.Empty);
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(AdventureElementHeaderDef));
			xmlSerializer.Serialize(stringWriter,root,mXmlNameSpace);
			string result = stringWriter.ToString();
			return result;
		}



		#region CREATION-FROM-DEF

		/// <summary>
		/// Creates a logic tree header from the given AdventureElementLogic (root of the tree).
		/// </summary>
		/// <returns>the tree header, representing the structure of the logic tree.</returns>
		/// <param name="element">logic element which represent the root of the tree we want to create.</param>
		protected AdventureElementHeaderDef CreateHeaderFromDef(AdventureElementLogic element){
			// creates an header for this element
			var newHeader = new AdventureElementHeaderDef();
			// its ID is the same as the element
			newHeader.ID = element.elementDef.ID;
			// its class is the one from the element removing the postfix
			newHeader.ClassString = element.GetType().Name.Replace(ResourcesManager.ADVENTUREELEMENTCLASS_LOGICPOSTFIX,string.Empty);
			// same for the definition file
			newHeader.DefinitionFileString = ResourcesManager.Self.ExtractElementFileName(element.elementDef.FileName);
			// and initial state must be the one from the element we are copying
			newHeader.OverrideFirstState = element.CurrentStateID;
			// then the variables of this element
			newHeader.variables = element.variables.CreateDefFromLogics();
			// then if it has childElements, also create the header array from them
			if(element.childs != null && element.childs.Count>0){
				newHeader.childElementsArray = new AdventureElementHeaderDef[element.childs.Count];
				int i=0;
				foreach(AdventureElementLogic childElement in element.childs){
					newHeader.childElementsArray[i] = CreateHeaderFromDef(childElement);
					i++;
				}
			}
			changed = true;
			// and then returns it
			return newHeader;
		}
		#endregion


		#region UTILITY-FUNCTIONS
		public void SetParentOf(string nameOfChildElement, string nameOfNewParentElement){
			if(string.IsNullOrEmpty(nameOfChildElement)){
				return;
			}
			if(string.IsNullOrEmpty(nameOfNewParentElement)){
				return;
			}
			
			AdventureElementLogic childelement = GetElementByID(nameOfChildElement);
			if(childelement == null){
				return;
			}
			AdventureElementLogic newParentElement = GetElementByID(nameOfNewParentElement);
			if(childelement == null){
				return;
			}

			if(newParentElement == null){
				Debug.LogError("LogicElement " + nameOfNewParentElement + " NOT FOUND");
				return;
			}

			newParentElement.AddChild(childelement);
			changed = true;
		}
		public void SetStateOf(string nameOfElement, string nameOfState){

			AdventureElementLogic element = GetElementByID(nameOfElement);
			if(element == null){
				return;
			}

			
			element.ChangeState(nameOfState);
			changed = true;
		}

		public bool IsStateOf(string nameOfElement, string nameOfState){
			AdventureElementLogic element = GetElementByID(nameOfElement);
			if(element == null){
				return false;
			}
			return element.IsState(nameOfState);
		}
		#endregion

		public void Execute(string xmlString){
			string[] parts = xmlString.Split(';');
			foreach(string part in parts){
				if(part.Trim() == string.Empty){
					continue;
				}
				PelveTec.XMLScript.ScriptManager.ExecuteCommand(part);
			}
		}

		public void SceneReachable(string sceneA,string sceneB){
			bool reachable = AdventureDefScenesPathAnalyzer.current.IsReachable(sceneA,sceneB);
			if(reachable){
				Debug.Log("YES");
			}else{
				Debug.Log("NO");
			}
		}


		public void GoToDemoEndScreen(){ 
			if(AdventureLogicUtils.Self.currentCharacterElement.parent.Def.ID != "DEMO_END" && AdventureLogicUtils.Self.currentCharacterElement.commandManager.childs.Count == 0)
				AdventureLogicUtils.Self.currentCharacterElement.commandManager.AddCommandFromScript("AdventureCommand_RunMiniGameLogic", "DEMO_END");
		}
	}
}
