/*
 * Ties together a definition loaded by ResourcesManager, a logic object and a view. It registers
 * itself with ApplicationManager as a process on Initialize and as a named service on Run. The
 * static factories load and initialize the definition, then build the Adventure; the constructor
 * publishes it as Adventure.current. Logic and view are built separately through
 * AdventureServicesLocator. Save and Load move the logic's serialized string through PlayerPrefs
 * slot keys, and Load rebuilds the definition tree and logic from that string.
 */
using System;
using System.Text;


using PelveTec.XMLScript;

using PelveTec.Services;

using PelveTec.Processes;
using PelveTec.States;


using UnityEngine;


namespace PelveTec.AdventureEngine
{	
	/// <summary>
	/// Do not use this method in non unity environment.
	/// </summary>
	public class Adventure : Stateable, IProcess, IService
	{
		public delegate void GenericDelegateVOID();
		public delegate void GenericDelegateSTRING(string valueString);
		public delegate void GenericDelegateOBJECT(object valueObject);
		public delegate void GenericDelegateINT(int valueInt);
		public delegate void GenericDelegateTWOSTRINGS(string valueStringA, string valueStringB);
		public delegate void GenericDelegateTHREESTRINGS(string valueStringA, string valueStringB, string valueStringC);
		
		/// <summary>
		/// Overwritten by every constructor call, so the most recently built Adventure wins even if
		/// an older one is still running.
		/// </summary>
		public static Adventure current;
		/// <summary>
		/// Remembered by Create and CreateFromFolder so that New and LoadLast can reload the
		/// definition from the same folder later.
		/// </summary>
		public static string lastFolder;
		
		public AdventureDef def;
		
		public IAdventureLogic logic;
		public IAdventureView view;
		public IAdventureUI ui;
		
		protected static string SERVICE_NAME = "Adventure";
		
		/****************************/
		/* public static methods    */
		/****************************/
		
		public static Adventure Create()
		{
			lastFolder = string.Empty;
			AdventureDef def = ResourcesManager.Self.LoadAdventureDef(string.Empty);
			return Adventure.CreateFromDef(def);
		}
		
		public static Adventure CreateFromFolder(string folder)
		{
			lastFolder = folder;
			AdventureDef def = ResourcesManager.Self.LoadAdventureDef(folder);
			return Adventure.CreateFromDef(def);
		}
		
		public static Adventure CreateFromDef(AdventureDef def)
		{
			// The definition is initialized before the Adventure exists, and the constructor sets
			// current before Initialize starts the process. This means code run from
			// ApplicationManager.Run can already reach Adventure.current.def.
			def.Initialize();
			Adventure adventure = new Adventure();
			adventure.def = def;
			adventure.Initialize();
			return adventure;
		}
		
		public static Adventure CreateAndRun(string folderName)
		{
			Adventure adventure = Adventure.CreateFromFolder(folderName);
			adventure.Run();
			return adventure;
		}
		
		/****************************/
		/* public properties        */
		/****************************/
		public string ID
		{
			get
			{
				return def.ID;
			}
		}
		
		public AdventureConfig config
		{
			get
			{
				return AdventureConfig.Self;
			}
		}
		
		public AdventureAnalytics stats
		{
			get
			{
				return AdventureAnalytics.Self;
			}
		}
		
		public AdventureAd ads
		{
			get
			{
				return AdventureAd.Self;
			}
		}
		
		protected bool _ignorePause = false;
		public bool ignorePause
		{
			get
			{
				return _ignorePause;
			}
		}
		
		public Adventure()
		{
			Adventure.current = this;
		}
		
		public void Run()
		{
			ApplicationManager.current.Services.Add(
				SERVICE_NAME, 
				(IService)this
			);
		}
		
		public void CreateLogicFromDef()
		{
			// The locator sets parentAdventure before Initialize runs, so the logic can reach this
			// adventure's def while initializing.
			logic = AdventureServicesLocator.GetLogic<IAdventureLogic>(this);
			logic.Initialize();
		}
		
		public void CreateViewFromLogic()
		{
			view = AdventureServicesLocator.GetView<IAdventureView>(this);
			
			view.Initialize();
		}
		
		public override void Initialize()
		{
			base.Initialize();

			ApplicationManager.current.Run(this);
		}
		
		/// <summary>
		/// Logic is only created by CreateLogicFromDef, New or Load, so Update may run before any
		/// logic exists and must null-check it.
		/// </summary>
		public void Update()
		{
			StateManager.Update();
			if(logic != null)
				logic.Update();
		}
		
		public void Destroy()
		{
			DestroyDef();
			DestroyLogic();
			DestroyView();
		}
		
		public void DestroyDef()
		{
			if(def != null)
				def.Destroy();
			def = null;
		}
		
		public void DestroyLogic()
		{
			if(logic != null)
				logic.Destroy();
			logic = null;
		}
		
		public void DestroyView()
		{
			if(view != null)
			{
				// The view is stopped as a process instead of destroyed, so the view type must
				// also implement IProcess or this cast throws.
				IProcess process = (IProcess)view;
				ApplicationManager.current.Stop(process);
				view = null;
			}
		}

		/// <summary>
		/// Replaces only the logic; the existing view is left in place. The definition is reloaded
		/// from lastFolder and its element tree rebuilt before new logic is created from it.
		/// </summary>
		public void New()
		{
			if(logic != null)
				logic.Destroy();
			logic = null;

			def = ResourcesManager.Self.LoadAdventureDef(Adventure.lastFolder);
			def.CreateElementDefTree();
			
			CreateLogicFromDef();
		}
	
		/// <summary>
		/// Requires logic to be non-null. It stores the serialized game, marks this slot as the
		/// last played and records whether interactive novel mode was active. It then reads the
		/// string back and logs an error if it differs.
		/// </summary>
		public void Save(int slotIndex)
		{
			string s = logic.GetStringToSave();
			Debug.Log("SAVING AT " + slotIndex);
			PlayerPrefs.SetString(ResourcesManager.SAVESYSTEMKEYS_SLOTNAME+slotIndex, s);
			PlayerPrefs.SetInt(ResourcesManager.SAVESYSTEMKEYS_LASTGAMEINDEX, slotIndex);
			PlayerPrefs.SetString(ResourcesManager.SAVESYSTEMKEYS_SLOTNAMEMODE+slotIndex, 
				AdventureMainState_Game.isInteractiveNovel ? 
					ResourcesManager.SAVESYSTEMKEYS_MODE_INTERACTIVENOVEL : 
					ResourcesManager.SAVESYSTEMKEYS_MODE_DEFAULT
			);
				
			string sCheck = PlayerPrefs.GetString(ResourcesManager.SAVESYSTEMKEYS_SLOTNAME+slotIndex);
			if(!s.Equals(sCheck))
				Debug.LogError("ERRORE SALVATAGGIO");
		}
		public void AutoSave()
		{
			// Only this path calls PlayerPrefs.Save, which flushes the label to disk. Save itself
			// only sets keys.
			PlayerPrefs.SetString(ResourcesManager.SAVESYSTEMKEYS_AUTOSAVESLOTNAME, "Autosave " + System.DateTime.Now + " " + AdventureLogicUtils.Self.GetStepsPercentage() + "%");
			PlayerPrefs.Save();
			Save(ResourcesManager.SAVESYSTEM_AUTOSAVE_SLOT);
		}
		
		/// <summary>
		/// An empty or missing slot logs and returns without touching the running logic. A slot
		/// with no stored mode loads in default mode.
		/// </summary>
		public void Load(int slotIndex)
		{
			string s = PlayerPrefs.GetString(
				ResourcesManager.SAVESYSTEMKEYS_SLOTNAME+slotIndex,
				string.Empty
			);
				
			if(string.IsNullOrEmpty(s))
			{
				Debug.LogError("Slot " + slotIndex + " IS EMPTY!!");
				return;
			}
			if(logic != null)
				logic.Destroy();
			logic = null;
			string modeToCheck = PlayerPrefs.GetString(
					ResourcesManager.SAVESYSTEMKEYS_SLOTNAMEMODE+slotIndex, 
					ResourcesManager.SAVESYSTEMKEYS_MODE_DEFAULT
			);
			if(modeToCheck == ResourcesManager.SAVESYSTEMKEYS_MODE_INTERACTIVENOVEL)
			{
				AdventureMainState_Game.mode = AdventureMainState_Game.MODES.INTERACTIVE_NOVEL;
			}
			else
			{
				AdventureMainState_Game.mode = AdventureMainState_Game.MODES.DEFAULT;
			}
				
			// The saved string replaces only the definition's root element, so the rest of def
			// stays as it was before the load.
			this.def.rootElement = new XMLLoader().LoadFromString<AdventureElementHeaderDef>(s);
			def.CreateElementDefTree();
			CreateLogicFromDef();
			
			// Loading the last-save slot leaves the last-game index unchanged; any other slot
			// becomes the one LoadLast picks next.
			if(slotIndex != ResourcesManager.SAVESYSTEM_LASTSAVE_SLOT)
				PlayerPrefs.SetInt(ResourcesManager.SAVESYSTEMKEYS_LASTGAMEINDEX, slotIndex);
		}
		
		public void LoadLast()
		{
			// With no stored index the default equals SAVESYSTEM_LASTSAVE_SLOT, so a fresh install
			// starts New. After Save(3) the index is 3, and LoadLast loads slot 3.
			int lastGameSlotIndex = PlayerPrefs.GetInt(ResourcesManager.SAVESYSTEMKEYS_LASTGAMEINDEX, ResourcesManager.SAVESYSTEM_LASTSAVE_SLOT);
			
			if(lastGameSlotIndex == ResourcesManager.SAVESYSTEM_LASTSAVE_SLOT)
				New();
			else
				Load(lastGameSlotIndex);
		}
	}
}
