/*
 * Runtime logic for an adventure element: a state-machine object built from a definition and
 * placed in a parent/child tree under the current adventure's root, with variables and actions
 * created lazily. Factory methods map a logic class name to its definition class by swapping name
 * postfixes, create the definition, instantiate the logic type by reflection, then attach the
 * element to the root and register it by ID. Child methods keep the parent link and the parent's
 * child list in step and raise change events. Destroy unregisters the element and its definition
 * and drops all event subscribers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using PelveTec.Variables;
using PelveTec.States;

namespace PelveTec.AdventureEngine
{
	public class AdventureElementLogic : StateScriptableObject
	{
		public event AdventureElementLogicEvent OnCreate;
		public event AdventureElementLogicEvent OnDestroy;
		public event AdventureElementLogicEvent OnStateChange;
		public event AdventureElementLogicEvent OnParentChange;
		public event AdventureElementLogicEvent OnChildsChange;
		public delegate void AdventureElementLogicEvent(AdventureElementLogic element, object args);


		protected AdventureElementLogic _parent;
		protected AdventureElementLogic _oldParent;

		protected VariablesGroupLogic _variables;

		protected ActionGroupLogic _actions;

		protected List<AdventureElementLogic> _childs = new List<AdventureElementLogic>();

		
		public AdventureElementLogic() : base()
		{
			if (this.OnCreate != null) {
				this.OnCreate(this, null);
			}
		}
		

		#region Factories Methods
		/// <summary>
		/// The definition's class name has its def postfix replaced by the logic postfix, and that
		/// type is looked up in the program's assembly.
		/// </summary>
		public static AdventureElementLogic CreateFromDef(AdventureElementDef elementDef) {
			if (elementDef == null) {
				return null;
			}

            
			string classString = elementDef.GetType().Name.Replace(ResourcesManager.ADVENTUREELEMENTCLASS_DEFPOSTFIX, ResourcesManager.ADVENTUREELEMENTCLASS_LOGICPOSTFIX);
            Type logicElementType = ResourcesManager.Self.GetTypeOfMyAssembly(classString);

			AdventureElementLogic element = Activator.CreateInstance(logicElementType) as AdventureElementLogic;
			// The definition is attached before Initialize, which hooks hStateChanged to the state
			// manager.
			element.Def = elementDef;
            element.Initialize();
			return element;

		}

		public static T Create<T>(string elementID) where T: AdventureElementLogic {
			Type type = typeof (T);
			// This is the reverse mapping, from logic type name to definition type name, followed
			// by a new definition with the given ID.
			string defType = type.Name.Replace(ResourcesManager.ADVENTUREELEMENTCLASS_LOGICPOSTFIX, ResourcesManager.ADVENTUREELEMENTCLASS_DEFPOSTFIX);
			Type defTypeReal = ResourcesManager.Self.GetTypeOfMyAssembly(defType);
            AdventureElementDef adventureDef_ = AdventureElementDef.Create(defTypeReal, elementID);

			T elt = CreateFromDef(adventureDef_) as T;
			if (elt != null) {
				Adventure.current.logic.rootElement.AddChild(elt);
				// Registers the element under its definition ID so lookups by ID, such as in
				// SetParent, can find it.
				Adventure.current.logic.elementsByID[elt.Def.ID] = elt;
			}
			return elt;
		}

		public static AdventureElementLogic Create(Type type, string elementID) {
			Type defType = type;
			
			string _defType_string = defType.Name.Replace(ResourcesManager.ADVENTUREELEMENTCLASS_LOGICPOSTFIX, ResourcesManager.ADVENTUREELEMENTCLASS_DEFPOSTFIX);
			Type defType_real = ResourcesManager.Self.GetTypeOfMyAssembly(_defType_string);
			
            AdventureElementDef adventureDef_ = AdventureElementDef.Create(defType_real, elementID);

			AdventureElementLogic elt = CreateFromDef(adventureDef_);
			if (elt != null) {
				Adventure.current.logic.rootElement.AddChild(elt);
				Adventure.current.logic.elementsByID[elt.Def.ID] = elt;
			}
			return elt;
		}

		/// <summary>
		/// Builds a header from the type name with the logic postfix removed plus the given XML
		/// definition file. It creates and initializes the definition from that header and adds it
		/// to the current adventure's definitions before creating the logic element.
		/// </summary>
		public static T Create<T>(string elementID, string xmlDefFile) where T : AdventureElementLogic {
			Type type = typeof(T);
			string classString = type.Name;
			

			AdventureElementHeaderDef headerDef = new AdventureElementHeaderDef();
			headerDef.ID = elementID;
			headerDef.ClassString = classString.Replace(ResourcesManager.ADVENTUREELEMENTCLASS_LOGICPOSTFIX, string.Empty);
			headerDef.DefinitionFileString = xmlDefFile;


			AdventureElementDef adventureDef_ = AdventureElementDef.CreateFromHeaderDef(headerDef);

			if (adventureDef_ == null) {
				return null;
			}
			adventureDef_.Initialize();

			Adventure.current.def.AddElementDef(adventureDef_);

			T elt = CreateFromDef(adventureDef_) as T;
            
			Adventure.current.logic.rootElement.AddChild(elt);
			Adventure.current.logic.elementsByID[elt.Def.ID] = elt;
			return elt;
		}

		
		public static void Destroy(AdventureElementLogic elementToDestroy) {
			elementToDestroy.Delete();
		}
		#endregion

		#region Properties
		public AdventureElementDef elementDef
		{
			get{
				return (AdventureElementDef)this.Def;
			}
		}


		public AdventureElementLogic parent {
			get {
				return _parent;
			}
			set {
				_parent = value;
				if (this.OnParentChange != null) {
					this.OnParentChange(this, value);
				}
			}
		}

		public AdventureElementLogic oldParent {
			get {
				return _oldParent;
			}
			set {
				_oldParent = value;
			}
		}

		public List<AdventureElementLogic> childs {
			get {
				return _childs;
			}
		}

		/// <summary>
		/// Created on first access, from the definition's variables when present and otherwise
		/// empty; later reads return the same instance until
		/// SetVariableGroupLogicFromOtherVariableGroupDef replaces it.
		/// </summary>
		public VariablesGroupLogic variables {
			get {
				if (_variables == null) {
					if ((this.elementDef != null) && (this.elementDef.variables != null)) {
						_variables = VariablesGroupLogic.CreateFromDef(this.elementDef.variables);
					}else{
						_variables = new VariablesGroupLogic();
					}
				}
				return _variables;
			}
		}
		
		/// <summary>
		/// banale: serve per scambiarsi variabili tra element diversi
		/// </summary>
		/// <param name="def"></param>
		public void SetVariableGroupLogicFromOtherVariableGroupDef(VariablesGroupDef def){
			_variables = VariablesGroupLogic.CreateFromDef(def);
		}

		/// <summary>
		/// Created on first access with this element as parentObject, so
		/// ActionGroupLogic.parentElement can cast back to it.
		/// </summary>
		public ActionGroupLogic actions {
			get {
				if (_actions == null) {
					_actions = new ActionGroupLogic();
					_actions.parentObject = this;
				}

				return _actions;
			}
		}

		public IAdventureElementView view {
			get {
				return Adventure.current.view.GetElementByID(this.Def.ID);
			}
		}
#endregion 

        /// <summary>
        /// The subscription added here is removed at the end of Destroy.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            _stateManager.OnStateChange += this.hStateChanged;
        }


		#region Delete Methods

		public void Delete() {
        	this.Destroy();
		}

		/// <summary>
		/// The order is: unregister the logic and the definition, run the base teardown, raise
		/// OnDestroy, then clear every event so no subscriber outlives the element.
		/// </summary>
		public override void Destroy() {
			Adventure.current.logic.RemoveElement(this);
			Adventure.current.def.RemoveElementDef(this.elementDef);
            base.Destroy();

			
			if (this.OnDestroy != null) {
				this.OnDestroy(this, null);
			}
			this.OnDestroy = null;
			this.OnCreate = null;
			this.OnParentChange = null;
			this.OnChildsChange = null;
			this.OnStateChange = null;
			_stateManager.OnStateChange -= this.hStateChanged;
		}

		public void hStateChanged() {
			if (this.OnStateChange != null) {
				this.OnStateChange(this, this.CurrentStateID);
			}
		}
		
		
		public void UpdateDef() {
            // Rebuilds the definition from the stored header for this ID, then re-enters the
            // current state.
            Def = AdventureElementDef.UpdateFromHeaderDef(Adventure.current.def.headerByID[this.Def.ID]);
            this.ChangeState(this.CurrentStateID);
		}


		protected override void DoThingsAfterStateChange() {
			base.DoThingsAfterStateChange();

			// Each state change that passes through here is also reported to analytics with the
			// element ID and the new state.
			AdventureAnalytics.Self.ElementStateChange(this.Def.ID, this.CurrentStateID);
		}
		#endregion
		
		#region Childs Methods

		/// <summary>
		/// Returns null for a null child and returns the child unchanged if it is already present.
		/// Otherwise it records the old parent, detaches the child from it, appends it, sets its
		/// parent (raising OnParentChange) and raises OnChildsChange with the child.
		/// </summary>
		public virtual AdventureElementLogic AddChild(AdventureElementLogic child) {

			if (child == null)
			{ 
				return null;
			}
			
			if (_childs.Contains(child))
			{
				return child;
			}

			child.oldParent = child.parent;

			if (child.parent != null)
			{
				child.parent.RemoveChild(child);
			}

			_childs.Add(child);

			child.parent = this;
		

			if (this.OnChildsChange != null) {
				this.OnChildsChange(this, child);
			}
			
			return child;
		}

		public virtual AdventureElementLogic RemoveChild(AdventureElementLogic child) {
			
			if (!_childs.Contains(child)) {
				return child;
			}

			_childs.Remove(child);

			// Clears the backing field directly, so OnParentChange is not raised on removal,
			// unlike in AddChild.
			child._parent = null;

			if (this.OnChildsChange != null) {
				this.OnChildsChange(this, child);
			}
			
			return child;
		}

		public virtual bool HasChild(string childElementID) {
			
			// IDs are compared after trimming both sides, so " door " matches "door".
			string childElementID_ = childElementID.Trim();
			foreach (AdventureElementLogic child in _childs)
			{
				if (child.Def.ID.Trim() == childElementID_)
				{
					return true;
				}
			}
			return false;
		}

		public virtual bool HasNotChild(string childElementID) {
			return !this.HasChild(childElementID);
		}
		
		public virtual bool HasChilds() {
			return _childs.Count > 0;
		}
		
		public virtual bool HasChildRecursively(string childElementID) {

			string childElementID_ = childElementID.Trim();
			foreach (AdventureElementLogic child in _childs)
			{
				if (child.Def.ID.Trim() == childElementID_)
				{
					return true;
				}

				// Depth-first: checks each child, then that child's subtree, before moving on.
				if (child.HasChildRecursively(childElementID))
				{
					return true;
				}

			}
			return false;
		}


		public virtual bool IsNumberOfChildEquals(string number) {
			// The count arrives as text, and int.Parse throws on a string that is not an integer.
			return _childs.Count == int.Parse(number);
		}

		public virtual bool IsNumberOfChildGreater(string number) {
			return _childs.Count > int.Parse(number);
		}

		public virtual bool IsNumberOfChildLower(string number) {
			return _childs.Count < int.Parse(number);
		}

		public virtual AdventureElementLogic GetFirstChildOfType(Type type) {
			foreach (AdventureElementLogic child in this.childs) {
				// Matches the exact type only; instances of subclasses are not returned.
				if (child.GetType() == type) {
					return child;
				}
			}
			return null;
		}
		
		
		public void SetParent( string parentElementName ) {
			AdventureElementLogic parent = Adventure.current.logic.GetElementByID(parentElementName);
			if (parent != null) {
				parent.AddChild(this);
			}
		}

		public bool IsParentOf(AdventureElementLogic childCandidate) {
			return (childCandidate.parent == this);
		}
		
		
		public bool ParentHasNotInID(string idscmp)
		{
			if (this.parent == null) 
			{
				return true;
			}
			
			// idscmp is a '+'-separated list: for "key+door" the result is false if the parent ID
			// contains "key" or "door" as a substring. Having no parent counts as true.
			string[] ids = idscmp.Split(new char[] {'+'});

			foreach(string id in ids)
			{
				if (this.parent.Def.ID.Contains(id))
				{	
					return false;
				}
			}
			
			return true;
		}
		#endregion
		
		#region State Methods

		public void MoveAllChildsTo (AdventureElementLogic newParent) {
			if (newParent == null) {
				return;
			}
			// Copies the list first, because each AddChild removes the child from this element's
			// list during the loop.
			AdventureElementLogic[] childsarray = this.childs.ToArray();
			foreach (AdventureElementLogic child in childsarray) {
				newParent.AddChild(child);
			}
		}


		public IState state {
			get {
				return this.StateManager.Current;
			}
		}
		
		public void ChangeStateNoGodsHelp(string stateID) {
			this.ChangeState(stateID);
		}
		#endregion

		public override string ToString () {
			return this.elementDef.ID;
		}
		
		public string ToStringWithSpace(string space)
	    {
	        string FormatString = string.Empty;
	        // Produces a separator line, then "[ID] State=... Vars=...", each prefixed by space
	        // for indented dumps.
	        FormatString += space + "=========================================================================";

	        FormatString += "\n" + space + "[" + this.elementDef.ID +"] State=" + this.CurrentStateID + " Vars=" + variables;
	        return FormatString;
	    }
	}

}
