/*
 * Central access point for game content, reached through a lazily created shared instance whose
 * constructor builds an XML loader and a localization manager. Loaders build Resources paths from
 * static folder names joined by "/". Prefab, texture, material and logic paths prefix _rootFolder,
 * which LoadAdventureDef resets to empty, while audio and music paths do not. Element definitions
 * are resolved by reflection from a type name plus "Def", then created empty or deserialized from
 * XML. Localization calls pass through to LocalizationManager, and helpers either take the text
 * before the first comma or, for Latin, assemble an action phrase from case-marked tokens.
 */
using UnityEngine;
using System.Reflection;
using System;
using System.Collections.Generic;

namespace PelveTec.AdventureEngine
{
	public class ResourcesManager
	{
		// SINGLETON
		protected static ResourcesManager _instance;

        protected XMLLoader _xmlLoader;
		
		protected LocalizationManager _localizationManager;
		
		/// <summary>
		/// Null until LoadAdventureDef sets it to empty. C# concatenation treats null as empty, so
		/// the paths come out the same either way.
		/// </summary>
		protected string _rootFolder;
		
		protected Quaternion qID=Quaternion.Euler(0,0,0);

        
		
		#region Const Strings
		
		
		
		/// <summary>
		/// Prepended by GetTypeOfMyAssembly, so element type names are resolved inside this
		/// namespace.
		/// </summary>
		public static string NAMESPACEPREFIX="PelveTec.AdventureEngine.";
		public static string FOLDER_SEPARATOR="/";
		public static string ADVENTURELOGIC_FOLDER="Logic";
		public static string ADVENTUREDEF_FILENAME="Adventure";
		public static string ADVENTUREELEMENT_SUBFOLDER="Elements";
		public static string ADVENTUREELEMENTCLASS_DEFPOSTFIX="Def";
		public static string ADVENTUREELEMENTCLASS_LOGICPOSTFIX="Logic";
		public static string ADVENTUREELEMENTCLASS_VIEWPOSTFIX="View";
		
		
		public static string TEXTURES_FOLDER="Textures";
		public static string TEXTURES_GUI_SUBFOLDER="GUI";
				
		public static string TEXTURES_GUI_ACTIONS_SUBFOLDER="Actions";
		public static string TEXTURES_GUI_ITEMS_SUBFOLDER="Items";
		public static string TEXTURES_GUI_ITEMSZOOM_SUBFOLDER="ItemsZoom";		
		public static string TEXTURES_GUI_COMMON_SUBFOLDER="Common";
		public static string TEXTURES_GUI_CUSTOM_SUBFOLDER="Custom";
		
		
		
		public static string PREFABS_FOLDER="Prefabs";
		public static string PREFABS_CHARACTERS_SUBFOLDER="Characters";
		public static string PREFABS_ITEMS_SUBFOLDER="Items";
		public static string PREFABS_COMMON_SUBFOLDER="Common";
		public static string PREFABS_CUSTOM_SUBFOLDER="Custom";
		
		public static string MATERIALS_FOLDER="Materials";
		
		public static string LOCALIZATIONS_FOLDER="Localizations";
		

		public static string DUBBING_SUBFOLDER="Dubbing";
		
		
		public static string AUDIO_SUBFOLDER="Audio";
		public static string AUDIO_FOOTSTEPS_SUBFOLDER="FootSteps";
		
		public static string MUSIC_SUBFOLDER="Music";
		public static string MINIGAMES_FOLDER="MiniGames";
		public static string AUDIO_MINIGAME_SOUND_SUBFOLDER="Sounds";
        
        
		
		//SAVE
		public static string SAVESYSTEMKEYS_SLOTS="SAVESYSTEMKEYS_SLOTS";
		/// <summary>
		/// Rebuilt on every read as one "Empty|" per slot, trailing separator included. For
		/// example, 3 slots give "Empty|Empty|Empty|".
		/// </summary>
		public static string SAVESYSTEMKEYS_SLOTS_DEFAULT
		{
			get
			{
				string slotsDefault=string.Empty;
				
				for(int i=0; i<SAVESYSTEM_NSLOTS; i++)
				{
					slotsDefault+= SAVESYSTEMKEYS_EMPTYSLOTNAME+SAVESYSTEMKEYS_SEPARATOR;
				}

                return slotsDefault;
			}
		}
		
		/// <summary>
		/// Read from the current version definition on every access, so it follows whichever
		/// version is current at the time.
		/// </summary>
		public static int SAVESYSTEM_NSLOTS
		{
			get
			{
				return SubVersioningDef.CurrentVersion.SaveSlotsQty;
			}
		}
		
		
		public static string SAVESYSTEMKEYS_AUTOSAVESLOTNAME="SAVESYSTEMKEYS_AUTOSAVE";
		public static string SAVESYSTEMKEYS_EMPTYSLOTNAME="Empty";
		public static string SAVESYSTEMKEYS_SLOTNAME="SaveGame";
		public static string SAVESYSTEMKEYS_SLOTNAME_NAME="SaveGameName";
		public static string SAVESYSTEMKEYS_SLOTNAMEMODE="SaveMode";
		public static char SAVESYSTEMKEYS_SEPARATOR='|';
		public static int SAVESYSTEM_LASTSAVE_SLOT=-2;
		public static int SAVESYSTEM_AUTOSAVE_SLOT=-1;
		public static int SAVESYSTEM_ACCESSIBILITY_SLOT=-3;
		public static string SAVESYSTEMKEYS_LASTGAMEINDEX="LastGameIndex";
		public static string SAVESYSTEMKEYS_MODE_DEFAULT="Default";
		public static string SAVESYSTEMKEYS_MODE_INTERACTIVENOVEL="InteractiveNovel";
		public static int SAVESYSTEM_ACCESSIBILITY_STARTSLOT=100;

		
		
		//SCENE MANAGER
		public static string MUSIC_GAMEOBJECTNAME="MUSIC";
		#endregion
		
		#region Properties
		public static ResourcesManager Self
		{
			get
			{
				if (_instance == null) 
				{
					_instance = new ResourcesManager();
				}
				return _instance;
			}
		}
		
		
		/// <summary>
		/// Pads only when the slot count exceeds 12. With 15 slots and a 12-entry array, three
		/// "Empty" entries are appended and a new array is returned. With 12 or fewer slots, or an
		/// array already long enough, the content comes back unchanged.
		/// </summary>
		public static string[] FixSlotsNumberArray(string[] slots)
        {
			if (SAVESYSTEM_NSLOTS>12)
			{
                var _slots = new List<string>(slots);
                for (int i = slots.Length; i < SAVESYSTEM_NSLOTS; i++)
				{
                    _slots.Add(SAVESYSTEMKEYS_EMPTYSLOTNAME) ;
				}
				return _slots.ToArray();
			}
			
			return slots;
		}
		
		#endregion
		
		/// <summary>
		/// Runs on first access to Self, so the first use of this manager also loads the
		/// localization database.
		/// </summary>
		public ResourcesManager()
		{
            _xmlLoader = new XMLLoader();
			_localizationManager=new LocalizationManager();
			_localizationManager.Update();
		}
			
		

		
		
		#region Sound
		
		/// <summary>
		/// Read live from the options menu selection on each access, so the value is never cached
		/// here.
		/// </summary>
		public float sfxVolume
		{
			get
			{
				return MainMenuOptions.Self.Fx_Sfx._selectedKeyValue.floatValue;
			}
		}

		public float musicVolume
		{
			get
			{
				return MainMenuOptions.Self.Fx_InGameMusic._selectedKeyValue.floatValue;
			}
		}

		#endregion
		
		#region Logic
		
		
		/// <summary>
		/// Clearing _rootFolder here changes the prefix of every later rooted path. Localization is
		/// refreshed before the definition at "Logic/Adventure" is loaded.
		/// </summary>
		public AdventureDef LoadAdventureDef(string folder)
		{

			_rootFolder=string.Empty;
			
			_localizationManager.Update();

			return _xmlLoader.Load<AdventureDef>(_rootFolder+ADVENTURELOGIC_FOLDER+FOLDER_SEPARATOR+ADVENTUREDEF_FILENAME);
		}
		
		/// <summary>
		/// An empty typeName selects the base AdventureElementDef. Otherwise "Door" becomes
		/// "DoorDef", which is resolved as "PelveTec.AdventureEngine.DoorDef". An unresolved type
		/// is logged and gives null, and an empty fileName yields a fresh default instance instead
		/// of a loaded one.
		/// </summary>
		public AdventureElementDef LoadAdventureElementDef(string typeName,string fileName)
		{
			Type type;
            if (string.IsNullOrEmpty(typeName))
            {
                type = typeof(AdventureElementDef);
            }
            else
            {
                typeName+=ADVENTUREELEMENTCLASS_DEFPOSTFIX;
                type = Self.GetTypeOfMyAssembly(typeName);
            }
            if (type == null)
            {
                Debug.LogError(typeName + " is not a valid type for " + fileName);
                return null;
            }

            if (string.IsNullOrEmpty(fileName))
            {
                return Activator.CreateInstance(type) as AdventureElementDef;
            }
            else
            {
                return DeserializeAdventureElementDefFromXML(type,fileName);
            }
		}
		
		/// <summary>
		/// The full path is stored in FileName, and ExtractElementFileName strips the same prefix
		/// back off. The result is expected to be an AdventureElementDef, because FileName is
		/// assigned on it directly.
		/// </summary>
		private AdventureElementDef DeserializeAdventureElementDefFromXML(Type type, string fileName)  {
			string elementFileName=_rootFolder+ADVENTURELOGIC_FOLDER+FOLDER_SEPARATOR+ADVENTUREELEMENT_SUBFOLDER+FOLDER_SEPARATOR+fileName;
			AdventureElementDef result;
			// The check ignores case, so "Door.XML" uses the plain loader and "Door" uses LoadZS.
			if (! fileName.ToLower().Contains(".xml"))
			{				
			   result = _xmlLoader.LoadZS(type, elementFileName) as AdventureElementDef;
			}
			else
			{
				result = _xmlLoader.Load(type, elementFileName) as AdventureElementDef;
			}
			result.FileName = elementFileName;
            return result;
		}
		
		public string GetXMLScriptAliasFilePath()
		{
			// An editor asset path, unlike the Resources.Load paths, which are relative to the
			// Resources folder.
			return "Assets/Resources/"+_rootFolder+ADVENTURELOGIC_FOLDER+FOLDER_SEPARATOR+"AdventureAlias.xml";
		}
		
		#endregion
		
		
		#region Prefabs
		
		/// <summary>
		/// A missing prefab is logged and gives null. Otherwise the copy is placed at position, the
		/// zero vector by default, with the prefab's own rotation.
		/// </summary>
		public GameObject GetGameObjectFromPrefab(string prefabName, Vector3 position=default(Vector3))
		{
			GameObject newPrefab=Resources.Load(_rootFolder+PREFABS_FOLDER+FOLDER_SEPARATOR+prefabName) as GameObject;
			if (newPrefab==null)
			{
				Debug.LogError(prefabName+" NOT FOUND");
				return null;
			}
			GameObject goInstance=UnityEngine.Object.Instantiate(newPrefab,position, newPrefab.transform.rotation) as GameObject;
			
			return goInstance;
		}
		
		public GameObject GetCharacterGameObjectFromPrefab(string characterPrefabName, string materialSuffix="")
		{
			
			// Resolves to "Prefabs/Characters/<name>" below the root folder.
			GameObject characterGo=GetGameObjectFromPrefab(PREFABS_CHARACTERS_SUBFOLDER+FOLDER_SEPARATOR+characterPrefabName);
			
			return characterGo;
		}
		
		public GameObject GetCharacterGameObjectFromPrefab(string characterPrefabName, Vector3 position, string materialSuffix="")
		{
			
			GameObject characterGo=GetGameObjectFromPrefab(PREFABS_CHARACTERS_SUBFOLDER+FOLDER_SEPARATOR+characterPrefabName,position);
			
			return characterGo;
		}
		
		public GameObject GetItemGameObjectFromPrefab(string itemPrefabName)
		{
			return GetGameObjectFromPrefab(PREFABS_ITEMS_SUBFOLDER+FOLDER_SEPARATOR+itemPrefabName);
		}
		
		public GameObject GetGameObjectFromCommonPrefab(string prefabName)
		{
			return GetGameObjectFromPrefab(PREFABS_COMMON_SUBFOLDER+FOLDER_SEPARATOR+prefabName);
		}
		
		public GameObject GetGameObjectFromCustomPrefab(string prefabName)
		{
			return GetGameObjectFromPrefab(PREFABS_CUSTOM_SUBFOLDER+FOLDER_SEPARATOR+prefabName);
		}
		
		#endregion
		
		#region Textures
		public Texture LoadTexture(string fileName)
		{
			// When the load is null or a RenderTexture, the same path is loaded again as a
			// RenderTexture, so a missing texture still ends as null.
			Texture texture=Resources.Load(_rootFolder+TEXTURES_FOLDER+FOLDER_SEPARATOR+fileName) as Texture;
			
			if  (texture==null || texture is RenderTexture)//Backwards compatibility
			{
				RenderTexture rt=Resources.Load(_rootFolder+TEXTURES_FOLDER+FOLDER_SEPARATOR+fileName) as RenderTexture;
				return rt;
			}
			
			return texture;
		}
		
		/// <summary>
		/// Each GUI helper nests under this one. For example, LoadGUIActionTexture("Open") loads
		/// "Textures/GUI/Actions/Open".
		/// </summary>
		public Texture LoadGUITexture(string textureName)
		{
			return LoadTexture(TEXTURES_GUI_SUBFOLDER+FOLDER_SEPARATOR+textureName);
		}

		public Texture LoadGUIActionTexture(string textureName)
		{
			return LoadGUITexture(TEXTURES_GUI_ACTIONS_SUBFOLDER+FOLDER_SEPARATOR+textureName);
		}

		public Texture LoadGUIInventoryItemTexture(string textureName)
		{
			return LoadGUITexture(TEXTURES_GUI_ITEMS_SUBFOLDER+FOLDER_SEPARATOR+textureName);
		}

        public Texture LoadGUIInventoryItemZoomTexture(string textureName)
        {
            return LoadGUITexture(TEXTURES_GUI_ITEMSZOOM_SUBFOLDER + FOLDER_SEPARATOR + textureName);
        }

        public Texture LoadGUICommonTexture(string textureName)
		{
			return LoadGUITexture(TEXTURES_GUI_COMMON_SUBFOLDER+FOLDER_SEPARATOR+textureName);
		}

        public Texture LoadGUICustomTexture(string textureName)
        {
            return LoadGUITexture(TEXTURES_GUI_CUSTOM_SUBFOLDER + FOLDER_SEPARATOR + textureName);
        }
		
		public Texture LoadTutorialTexture(string langID)
		{
			// Resolves below Textures, for example "Textures/Tutorials/tutorial_en" for langID
			// "en".
			return LoadTexture("Tutorials/tutorial_"+langID);
		}
		#endregion
		

		
		public Material LoadMaterial(string materialName)
		{
			return Resources.Load(_rootFolder+MATERIALS_FOLDER+FOLDER_SEPARATOR+materialName) as Material;
		}
		
		#region  Audio
		
		public AudioClip LoadDubbingAudioClip(string gameObjectnameOfSource, string audioFile)
		{
			string dubbingPath=LOCALIZATIONS_FOLDER+FOLDER_SEPARATOR+LanguageModes.currentDubbing.GetLangID()+FOLDER_SEPARATOR+DUBBING_SUBFOLDER+FOLDER_SEPARATOR+gameObjectnameOfSource+FOLDER_SEPARATOR+audioFile;
			return Resources.Load(dubbingPath) as AudioClip;
		}
		
		public AudioClip LoadFootStepAudioClip(string audioFile, int rndMin, int rndMax)
		{
			
			// The integer Random.Range excludes its upper bound, so rndMin 1 and rndMax 4 pick
			// from 1 to 3 and yield paths like "Audio/FootSteps/step_2".
			int rnd=UnityEngine.Random.Range(rndMin,rndMax);
			string stepsound=AUDIO_SUBFOLDER+FOLDER_SEPARATOR+AUDIO_FOOTSTEPS_SUBFOLDER+FOLDER_SEPARATOR+audioFile+"_"+rnd;
			return Resources.Load(stepsound) as AudioClip;
		}

		public AudioClip LoadMiniGameAudioClip(string minigameID, string audioFile)
		{
			string dubbingPath=MINIGAMES_FOLDER+FOLDER_SEPARATOR+minigameID+FOLDER_SEPARATOR+AUDIO_MINIGAME_SOUND_SUBFOLDER+FOLDER_SEPARATOR+audioFile;
			return Resources.Load(dubbingPath) as AudioClip;
		}
		
		
		public AudioClip LoadSfx(string audioFile)
		{
			string dubbingPath=AUDIO_SUBFOLDER+FOLDER_SEPARATOR+audioFile;
			return Resources.Load(dubbingPath) as AudioClip;
		}

		#endregion
		
		#region SoundTracks
		public GameObject PlaySoundTrack(string musicName)
		{
			// The current track is stopped only after the new one is found, so a missing name
			// leaves the old music playing.
			GameObject music=Resources.Load(MUSIC_SUBFOLDER+FOLDER_SEPARATOR+musicName,typeof(GameObject)) as GameObject;
			if (music==null)
			{
				Debug.LogError(musicName+" NOT FOUND");
				return null;
			}
			
			StopSoundTrack();
			
				
			GameObject m=(GameObject) GameObject.Instantiate(music);
			// Renaming the copy to "MUSIC" is what lets StopSoundTrack locate it by name.
			m.name=MUSIC_GAMEOBJECTNAME;
			
			return m;
		}
		
		public void StopSoundTrack()
		{
			// GameObject.Find returns a single match, so only one object named "MUSIC" is
			// destroyed per call.
			GameObject.Destroy(GameObject.Find(MUSIC_GAMEOBJECTNAME));
		}

		#endregion
		
		#region Reflection Utils

        public System.Type GetTypeOfMyAssembly(string className)
        {
            return ReflectionUtils.GetTypeUsingAssembly(NAMESPACEPREFIX + className, this);
        }

        public string ExtractElementFileName(string str)
        {
            // Null comes back as is. Otherwise "Logic/Elements/Door.xml" becomes "Door.xml", which
            // undoes the path that DeserializeAdventureElementDefFromXML stores.
            if (str == null)
            {
                return str;
            }
            return str.Replace(_rootFolder + ADVENTURELOGIC_FOLDER + FOLDER_SEPARATOR + ADVENTUREELEMENT_SUBFOLDER + FOLDER_SEPARATOR, string.Empty);
        }

		#endregion
		
		#region Localization


		/// <summary>
		/// Updates the database of localized texts
		/// </summary>
		/// <see cref="LocalizationManager"/>
		public void Update()
		{
			_localizationManager.Update();
		}

		public string[] GetLanguages()
		{
			return _localizationManager.languages;
		}
	
		/// <summary>
		/// This method returns an string array with the name of each text file.
		/// </summary>
		public string[] GetTextFiles()
		{
			return _localizationManager.GetFiles();
		}
	
		public int[] GetTextIDs(string lang, string file)
		{
			return 	_localizationManager.GetIDs(lang,file);
		}
	
		/// <summary>
		///Return a specific field of the localized text
		/// </summary>
		/// <param name='lang'>
		/// language ID
		/// </param>
		/// <param name='file'>
		/// the text file in the localized branch. (The branch is the one corresponding to the language ID)
		/// </param>
		/// <param name='id'>
		/// id numey of the text in the file.
		/// </param>
		/// <param name='fieldName'>
		///Text of the field. It's assumed that it contains a string. Usually fields in the file are named 'fileDub' and 'descriptive_id'
		/// </param>
		public string GetTextField(string lang, string file, int id, string fieldName)
		{
			return _localizationManager.GetField(lang,file,id,fieldName);
		}
	
		public bool SetTextField(string file, int id, string fieldName, string fieldValue)
		{
		   return _localizationManager.SetField(file,id,fieldName,fieldValue);
		}
	
		public string GetText(string lang,int id)
		{
			// The empty file argument and the "id" key field are passed to
			// LocalizationManager.GetText, and the numeric id is sent in string form.
			return _localizationManager.GetText(lang,string.Empty,"id",id.ToString());
		}
	
		public string GetText(string lang, string descriptiveID)
		{
			return _localizationManager.GetText(lang,string.Empty,"descriptive_id",descriptiveID);
		}
		
		public string GetMainText(string lang,int id)
		{
			// Localized names can hold comma-separated forms, and this returns only the first.
			// "Key,Keys" gives "Key", while text without a comma is returned whole.
			string mixedText=_localizationManager.GetText(lang,string.Empty,"id",id.ToString());
			
			if (!mixedText.Contains(","))
			{
				return mixedText;
			}
		
		
			string[] nameforms= mixedText.Split(',');
			return nameforms[0];
		}
	
		public string GetMainText(string lang, string descriptiveID)
		{
			string mixedText=_localizationManager.GetText(lang,string.Empty,"descriptive_id",descriptiveID);
			if (!mixedText.Contains(","))
			{
				return mixedText;
			}
		
		
			string[] nameforms= mixedText.Split(',');
			return nameforms[0];
		}
	
		
		public string GetText(string lang, string file, int id)
		{
			return _localizationManager.GetText(lang,file,"id",id.ToString());
		}
	
		public string GetText(string lang, string file, string descriptiveID)
		{
			return _localizationManager.GetText(lang,file,"descriptive_id",descriptiveID);
		}	
	
		public string GetAudioFromTextID(string lang, int id)
		{
			return _localizationManager.GetField(lang,id,"fileDub");
		}
	
		public string GetAudioFromTextID(string lang, string descriptiveID)
		{
			// Resolves the descriptive ID to its numeric ID first, then reads that entry's
			// "fileDub" field.
			int id= _localizationManager.GetIDfromDescriptiveID( lang,  descriptiveID);
			return GetAudioFromTextID( lang,  id);
		}
	
		public int AddText(string file, string text)
		{
			return _localizationManager.AddText( file,  text);
		}
	
		public int AddText(string file, string descriptiveID, string text)
		{
			// A negative id is taken as failure, so the descriptive ID is set only for a
			// non-negative id, and the id is returned either way.
			int id=_localizationManager.AddText( file,  text);
		
			if (id>=0)
				_localizationManager.SetField(file,id,"descriptive_id",descriptiveID);
		
			return id;
		}
	
		public bool SetText(string lang, string file, int id, string text)
		{
			return _localizationManager.SetText(lang, file, id, text);
		}
	
	
		public bool DeleteText( string file, int id)
		{
			return _localizationManager.DeleteText( file,  id);
		}
		
        //Utils
        public string GetActionDescription(string lang, string IDaction, string IDobj)
        {
            // For "lat", the action's first comma form is split on '%' and empty tokens are
            // skipped. A case token picks a form of the object text at index subIndex+1, so ACC
            // uses txt[2]. A "PREPin" token looks up the text with descriptive ID "in", and any
            // other token is copied as it is. Each piece is followed by a space.
            string rsul = string.Empty;


            switch (lang)
            {
                case "lat":

                string actionInLat = GetText(lang, IDaction).Split(',')[0];
                       
                        string[] words= actionInLat.Split('%');
                        if (words!=null)
                        {
                            for(int i=0; i<words.Length;i++)
                            {
                                if (words[i]==string.Empty)
                                {
                                    continue;
                                }
                                
                                
                                
                                if(words[i]=="NOM" || words[i]=="GEN" ||  words[i]=="DAT" || words[i]=="ACC" || words[i]=="ABL")
                                {
                                    // The case order is NOM 0, ACC 1, GEN 2, DAT 3, ABL 4, which
                                    // differs from the order in the test above.
                                    int subIndex=0;
                                    switch(words[i])
                                    {
                                    case "NOM":
                                        subIndex=0;
                                        break;
                                    case "ACC":
                                        subIndex=1;
                                        break;
                                    case "GEN":
                                        subIndex=2;
                                        break;
                                    case "DAT":
                                        subIndex=3;
                                        break;
                                    case "ABL":
                                        subIndex=4;
                                        break;
                                    }
                                    
                                    string[] txt=  GetText(lang,IDobj).Split(',');
                                    if (txt.Length>=subIndex)
                                    {
										
										
										// An index past the end of the object's forms is caught
										// and logged, and nothing is appended for that token.
										try{
											rsul+=txt[subIndex+1]+" ";
										}
										catch(Exception)
										{
											Debug.Log("ERRORE LATINO"+IDaction+" "+IDobj);
										}

                                    }
                                }
                                else if (words[i].StartsWith("PREP", StringComparison.Ordinal))
                                {
                                    rsul+=GetText(lang,words[i].Substring(4,words[i].Length-4))+" ";
                                }
                                else
                                {
                                    rsul+=words[i]+" ";
                                }
                                
                            }
                        }

                    break;
                default:
                        // Other languages join the two first forms, for example "Open" and "Door"
                        // giving "Open door", with the object lowercased.
                        rsul=GetMainText(lang,IDaction);
                        rsul+=" "+GetMainText(lang,IDobj).ToLower();
                    break;
            }

            return rsul;
        }
		#endregion
    }
}
