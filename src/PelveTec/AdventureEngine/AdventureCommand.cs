/*
 * Defines the serialized form of an adventure and turns it into a linked tree of element
 * definitions. An Adventure XML root holds one AdventureElement header that nests child headers.
 * After deserialization, Initialize walks that tree depth-first: it loads each element's
 * definition through ResourcesManager, applies the header's first-state and variable overrides,
 * and indexes both headers and definitions by ID. Elements can also be created or replaced at
 * runtime through the static Create and UpdateFromHeaderDef methods, which register them in
 * Adventure.current.def. AdventureActionsDef and AdventureVariablesDef only hold string keys for
 * action and variable names.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using PelveTec.Variables;

namespace PelveTec.AdventureEngine
{
    // ///////////////////
    // //////// AdventureActionsDef
    // ////////////////
    public class AdventureActionsDef
    {
        /// <summary>
        /// Action names are plain strings; several have a _NOT counterpart whose value is the same
        /// name plus that suffix.
        /// </summary>
        public const string OBSERVE = "OBSERVE";

        public const string GO = "GO";
        public const string GO_NOT = "GO_NOT";
        public const string GO_LONG = "GO_LONG";
        public const string GO_MINIGAME = "GO_MINIGAME";

        public const string CRUSH = "CRUSH";
        public const string CRUSH_NOT = "CRUSH_NOT";

        public const string TALK = "TALK";
        public const string TALK_NOT = "TALK_NOT";

        public const string TAKE = "TAKE";
        public const string TAKE_NOT = "TAKE_NOT";

        public const string USE = "USE";
        public const string USEON = "USEON";
        public const string HIT = "HIT";
        public const string PRESS = "PRESS";
        public const string OPEN = "OPEN";
        public const string MOVE = "MOVE";
        public const string PULL = "PULL";
        public const string DRAG = "DRAG";
        public const string ABSOLVE = "ABSOLVE";
        public const string KICK = "KICK";
        public const string BREAK = "BREAK";
        public const string BREAK_NOT = "BREAK_NOT";
        public const string PUSH = "PUSH";
        public const string SLEEP = "SLEEP";
        public const string DANCE = "DANCE";
        public const string ROPE = "ROPE";
    }

    /// <summary>
    /// Maps the Adventure root element; only ID and the single top AdventureElement are read from
    /// XML, and the two lookups are filled afterwards.
    /// </summary>
    [XmlRootAttribute("Adventure")]
    public class AdventureDef
    {
        [XmlAttributeAttribute("ID")]
        public string ID;

        [XmlElementAttribute("AdventureElement")]
        public AdventureElementHeaderDef rootElement;

        /// <summary>
        /// Null until CreateElementDefTree runs, and null again after Destroy.
        /// </summary>
        [XmlIgnoreAttribute]
        public Dictionary<string, AdventureElementDef> elementsByID;

        [XmlIgnoreAttribute]
        public Dictionary<string, AdventureElementHeaderDef> headerByID;

        public AdventureDef()
        {
        }

        public void Initialize()
        {
            CreateElementDefTree();
        }

        /// <summary>
        /// Both lookups are replaced with new empty dictionaries, so calling this again rebuilds
        /// from rootElement and drops any element added later through AddElementDef.
        /// </summary>
        public void CreateElementDefTree()
        {
            elementsByID = new Dictionary<string, AdventureElementDef>();
            headerByID = new Dictionary<string, AdventureElementHeaderDef>();
            //ciclo la prima volta a costruire l'albero
            InitializeElementFromHeader(rootElement);
        }

        public void Destroy()
        {
            rootElement = null;
            elementsByID = null;
            headerByID = null;
        }

        /// <summary>
        /// Builds depth-first: the element is created, indexed and initialized before any of its
        /// children, then each child subtree is built and attached in XML order. For a root R with
        /// children A and B the order is R, A, B, and R.childs ends as [A, B]. Indexing by
        /// assignment means a repeated ID replaces the earlier entry instead of throwing.
        /// </summary>
        public AdventureElementDef InitializeElementFromHeader(AdventureElementHeaderDef elementHeader)
        {
            AdventureElementDef elementDef = AdventureElementDef.CreateFromHeaderDef(elementHeader);
            headerByID[elementHeader.ID] = elementHeader;
            elementsByID[elementHeader.ID] = elementDef;
            elementDef.Initialize();
            if (elementHeader.childElementsArray != null)
            {
                foreach (AdventureElementHeaderDef header in elementHeader.childElementsArray)
                {
                    AdventureElementDef childDef = InitializeElementFromHeader(header);
                    elementDef.AddChild(childDef);
                }
            }
            return elementDef;
        }

        /// <summary>
        /// Overwrites any entry with the same ID and touches neither headerByID nor the parent and
        /// child links.
        /// </summary>
        public void AddElementDef(AdventureElementDef elementDef)
        {
            elementsByID[elementDef.ID] = elementDef;
        }

        /// <summary>
        /// A missing ID is ignored, and the header entry stays in headerByID.
        /// </summary>
        public void RemoveElementDef(AdventureElementDef elementDef)
        {
            elementsByID.Remove(elementDef.ID);
        }
    }

	/// <summary>
	/// One node of the adventure tree as written in XML: Class and Def choose the definition to
	/// load, FirstState and Variables override it, and nested AdventureElement elements become
	/// childElementsArray.
	/// </summary>
	[XmlTypeAttribute("AdventureElement")]
	public class AdventureElementHeaderDef
	{
		[XmlAttributeAttribute("ID")]
		public string ID;

		[XmlAttribute("Class")]
		public string ClassString;

		[XmlAttribute("Def")]
		public string DefinitionFileString;
		
		[XmlAttribute("FirstState")]
		public string OverrideFirstState;

        [XmlElement("Variables")]
        public VariablesGroupDef variables;

        [XmlElement("AdventureElement")]
        public AdventureElementHeaderDef[] childElementsArray;
	}
	
    // ////////////////////////
    // /////// ADVENTURE ELEMENT DEF
    // ///////////////////////
    public class AdventureElementDef : StateScriptableObjectDef
    {
		
		[XmlIgnoreAttribute]
		public string FileName;
		
        [XmlElementAttribute("Variables")]
        public VariablesGroupDef variables;
		
        /// <summary>
        /// Set only by AddChild on the parent, so it stays null for the root and for elements made
        /// through Create or UpdateFromHeaderDef.
        /// </summary>
        [XmlIgnoreAttribute]
        protected AdventureElementDef _parent;
        public AdventureElementDef() { }

        /// <summary>
        /// Initialized at declaration, so childs and ToString work on an element that has no
        /// children.
        /// </summary>
        [XmlIgnoreAttribute]
        protected List<AdventureElementDef> _childs = new List<AdventureElementDef>();
        /// <summary>
        /// Returns the already indexed definition unchanged when Adventure.current holds the ID,
        /// with no header overrides applied. Otherwise it loads a fresh definition, stamps the
        /// header ID on it, replaces FirstState only for a non-empty override, and merges the
        /// header variables, first creating an empty group if the definition had none. It neither
        /// indexes nor initializes the result; InitializeElementFromHeader does both.
        /// </summary>
        public static AdventureElementDef CreateFromHeaderDef(AdventureElementHeaderDef header)
        {
            if (Adventure.current != null && Adventure.current.def.elementsByID.ContainsKey(header.ID)) {
				Debug.LogError("The logic element '" + header.ID + "' is already defined");
				return Adventure.current.def.elementsByID[header.ID];
			}
            AdventureElementDef elementDef = ResourcesManager.Self.LoadAdventureElementDef(header.ClassString, header.DefinitionFileString);
            elementDef.ID = header.ID;
			if(!string.IsNullOrEmpty(header.OverrideFirstState)) {
				elementDef.FirstState = header.OverrideFirstState;
			}
            if (header.variables != null)
            {
                if (elementDef.variables == null)
                {
                    elementDef.variables = new VariablesGroupDef();
                }
                elementDef.variables.AddVariablesFromOtherGroupDef(header.variables);
            }

            return elementDef;
        }

		/// <summary>
		/// Expects Adventure.current to be set. An existing ID returns that element through an as
		/// cast, which yields null when the element is of another type. A new instance needs a
		/// public parameterless constructor; it gets the ID, is initialized before being indexed,
		/// and is not linked into the tree.
		/// </summary>
		public static T Create<T>(string id_) where T : AdventureElementDef
        {
			if(Adventure.current.def.elementsByID.ContainsKey(id_)) {
				Debug.LogError("The logic element '" + id_ + "' is already defined");
				return Adventure.current.def.elementsByID[id_] as T;
			}
			AdventureElementDef elementDef = Activator.CreateInstance(typeof(T)) as T;
            elementDef.ID = id_;
			elementDef.Initialize();
            Adventure.current.def.AddElementDef(elementDef);
			return (T)(object)elementDef;
		}
		
		
		/// <summary>
		/// Works like the generic form but takes the type at runtime and only warns on a duplicate;
		/// a type not derived from AdventureElementDef makes the as cast yield null, and setting ID
		/// then throws.
		/// </summary>
		public static AdventureElementDef Create(Type adventureElemetDefType, string id_) {
			if(Adventure.current.def.elementsByID.ContainsKey(id_)) {
				Debug.LogWarning("The logic element '" + id_ + "' is already defined");
				return Adventure.current.def.elementsByID[id_];
			}
			AdventureElementDef elementDef = Activator.CreateInstance(adventureElemetDefType) as AdventureElementDef;
			elementDef.ID = id_;
			elementDef.Initialize();
			Adventure.current.def.AddElementDef(elementDef);
			return elementDef;
		}
		
        /// <summary>
        /// Always loads a new definition and replaces the indexed one with the same ID, with no
        /// duplicate check. Unlike CreateFromHeaderDef, it ignores the header's FirstState and
        /// Variables, and it indexes the definition before calling Initialize.
        /// </summary>
        public static AdventureElementDef UpdateFromHeaderDef(AdventureElementHeaderDef header)
        {
            AdventureElementDef elementDef = ResourcesManager.Self.LoadAdventureElementDef(header.ClassString, header.DefinitionFileString);            
            elementDef.ID = header.ID;
            Adventure.current.def.AddElementDef(elementDef);
            elementDef.Initialize();
            return elementDef;
        }

		[XmlIgnoreAttribute]
		public List<AdventureElementDef> childs {
			get{
				return _childs;
			}
		}
		
		[XmlIgnoreAttribute]
		public AdventureElementDef parent {
			get{
				return _parent;
			}
		}
		
        /// <summary>
        /// Sets the back-link and returns the child so that calls can be chained; the same child
        /// can be added twice.
        /// </summary>
        public AdventureElementDef AddChild(AdventureElementDef child)
        {
            _childs.Add(child);
			child._parent = this;
            return child;
        }
		
		/// <summary>
		/// Resolves named definitions with the fixed class name "AdventureElement", whatever the
		/// runtime subtype is.
		/// </summary>
		protected override StateScriptableObjectDef GetDefOfSameType(string defName)
		{
			return ResourcesManager.Self.LoadAdventureElementDef("AdventureElement",defName);
		}
		
        /// <summary>
        /// For example, an element R with two children prints "[DEF:R nChild=2]".
        /// </summary>
        public override string ToString()
        {
            return "[DEF:" + ID + " nChild=" + _childs.Count + "]";
        }
    }
    // ////////////////
    // ///////// AdventureVariablesDef
    // ///////////////
    public class AdventureVariablesDef
    {
        public const string CLASSNAME = "ClassName";
        public const string ARGS = "Args";
        public const string TIME = "Time";
        public const string TARGETID = "TargetID";
        public const string SOURCEID = "SourceID"; //empty if is root
        public const string ACTIONID = "ActionID";
        public const string NEXTACTIONID = "NextActionID";
        /// <summary>
        /// The target position is stored as three scalar variables, one per axis.
        /// </summary>
        public const string TARGETPOSITIONX = "TargetPositionX";
        public const string TARGETPOSITIONY = "TargetPositionY";
        public const string TARGETPOSITIONZ = "TargetPositionZ";
        public const string ENDROTATEY = "EndRotationY";
        public const string ACCESSIBLEVERSION = "AccessibleVersion";

        //delta time massimo for non given matching in MA
        public const string MAXTIME = "MaxTime";

        /// <summary>
        /// Position and rotation are likewise split into one scalar variable per axis.
        /// </summary>
        public const string POSITIONX = "PositionX";
        public const string POSITIONY = "PositionY";
        public const string POSITIONZ = "PositionZ";
        public const string ROTATIONX = "RotationX";
        public const string ROTATIONY = "RotationY";
        public const string ROTATIONZ = "RotationZ";

        public const string DISABLE_TRANSFORM_SYNC = "DisableTransformSync";
        public const string DISABLE_POSITION_SYNC = "DisablePositionSync";

        public const string PREFABNAME = "PrefabName";
        public const string ROOTGAMEOBJECTNAME = "RootGameObjectName";
        public const string SCENENAME = "SceneName";
        public const string SCENEMATERIALSUFFIX = "SceneMaterialsSuffix";

        //wind parameters
        public const string SCENEMWINDENABLED = "SceneWindEnabled";
        public const string SCENEWINDXMIN = "SceneWindXMin";
        public const string SCENEWINDXMAX = "SceneWindXMax";
        public const string SCENEWINDSPEED = "SceneWindXSpeed";
        public const string DONTPAUSEINTHISSCENE = "DontPauseInThisScene";
        public const string SCENEVISITED = "SceneVisited";
        public const string LASTSCENENAME = "LastSceneName";
		
		//looking at target parameters
		public const string LOOKATTARGETNAME = "LookAtTargetName";
        public const string LOOKATMODE = "LookAtMode";
        public const string TALKLOOKATENABLED = "TalkLookAtEnabled";
		

        public const string COMMANDMANAGERID = "CommandManagerID";
        public const string CURRENTCOMMANDID = "CurrentCommandID";
        public const string CURRENTUSER = "CurrentUser";
        public const string INVENTORYID = "InventoryID";
        public const string ITEMID = "ItemID";

        public const string DIALOGUEID = "DialogueID";
        public const string DIALOGUEPARAMS = "DialogueParams";

        public const string CANWALK = "CanWalk";
        public const string WALKSPEED = "WalkSpeed";
        public const string WALKANIMATION = "WalkAnimation";
        public const string WALKANIMATIONSPEED = "WalkAnimationSpeed";
        public const string WALKLAYER = "WalkNavmeshLayer";
        public const string IDLEANIMATION = "IdleAnimation";
        public const string IDLEANIMATIONSPEED = "IdleAnimationSpeed";
        public const string BONE_NAME = "BoneName";
        public const string STOPPINGDISTANCE = "StoppingDistance";
        public const string USEONANIMATION = "UseOnAnimation";

        public const string POINTS = "Points";
        public const string STEPS = "Steps";
        public const string PLAYTIME = "PlayTime";

        public const string DISABLEINACCESSIBLEMODE = "DisableInAccessibleMode";
        public const string ACCESSIBILITYHELPLISTENED_INVENTORY = "AccessibilityHelpListened_inventory";
        public const string ACCESSIBILITYHELPLISTENED_MAP = "AccessibilityHelpListened_map";
        public const string ACCESSIBILITYHELPLISTENED_INFO = "AccessibilityHelpListened_info";
    }
}
