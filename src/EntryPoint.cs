/*
 * Boot component that persists across scenes, publishes itself through Self, creates the Adventure
 * and picks one of three start paths. Accessibility mode runs when the config toggle is on;
 * otherwise the menu state opens, or a new game starts directly when AutoStart is set. The
 * accessibility and auto-start paths assign Adventure.current, and they create and initialize the
 * UI if none exists before switching state.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

public class EntryPoint : MonoBehaviour {
    public static EntryPoint Self;

    public static string[] args;

    public bool AutoStart = false;
    public Adventure currentAdventure;
    public string AdventureXML = string.Empty;

    public string AutoStartSetCurrentControlledCharacterAsChildOf = string.Empty;


    public string startLanguageDubbing = "eng";
    public string startLanguageText = "eng";

    // Use this for initialization
    void Start () {

        DontDestroyOnLoad(this.gameObject);

        Self = this;
        if (!string.IsNullOrEmpty(AdventureXML))
        {
            // Only when the current version ID contains "(ita)": the definition file name becomes
            // the inspector value with ".xml" removed, e.g. "adventure.xml" becomes "adventure".
            if (SubVersioningDef.CurrentVersion.ID.Contains("(ita)"))
                ResourcesManager.ADVENTUREDEF_FILENAME = AdventureXML.Replace(".xml", string.Empty);
        }

        currentAdventure = Adventure.Create();

        // Checked before AutoStart, so accessibility mode wins even when AutoStart is set.
        if (AdventureConfig.AccessibilityToggle)
        {
            CreateAccessibilityMode();
            return;
        }

        if (!AutoStart)
            CreateFromMenu();
        else
            CreateAutoStart();
    }

    void CreateFromMenu()
    {
        // inject current Adventure object to AdventureMainState_* of the menu
        currentAdventure.StateManager.Change<AdventureMainState_Menu>();
    }

    public void CreateAccessibilityMode()
    {
        // inject current Adventure object to AdventureMainState_* of the menu
        Adventure.current = currentAdventure;

        if (Adventure.current.ui == null)
        {
            Adventure.current.ui = AdventureServicesLocator.GetUI<IAdventureUI>(Adventure.current);
            Adventure.current.ui.Initialize();
        }

        AdventureMainState_Menu.AccessibilityStartGame();
    }

    void CreateAutoStart()
    {
        // inject current Adventure object to AdventureMainState_Game
        Adventure.current = currentAdventure;

        if (Adventure.current.ui == null)
        {
            Adventure.current.ui = AdventureServicesLocator.GetUI<IAdventureUI>(Adventure.current);
            Adventure.current.ui.Initialize();
        }

        AdventureMainState_Game gameState = Adventure.current.StateManager.Change<AdventureMainState_Game>() as AdventureMainState_Game;
        gameState.NewGame();

        if (!string.IsNullOrEmpty(AutoStartSetCurrentControlledCharacterAsChildOf))
        {
            AdventureElementLogic elementParent = Adventure.current.logic.GetElementByID(AutoStartSetCurrentControlledCharacterAsChildOf);
            // A missing ID only logs an error; the game still starts and the languages are still
            // set.
            if(elementParent == null)
                Debug.LogError("ELEMENT '" + AutoStartSetCurrentControlledCharacterAsChildOf + "' NOT FOUND");

            else
                Easing.easeFloat(0f, 1f, 2, EasingType.Linear).setOnEasingComplete(() =>
                    {
                        AdventureLogicUtils.Self.currentCharacterElement.SetParent(AutoStartSetCurrentControlledCharacterAsChildOf);
                    }
                );
                
        }

        

        // The languages from the inspector fields are applied only on this auto-start path.
        MainMenuOptions.Self.Localization_Dubbing.SetLangID(startLanguageDubbing);
        MainMenuOptions.Self.Localization_DialoguesText.SetLangID(startLanguageText);
    }


    void Update()
    {
        if(Input.GetKeyDown(KeyCode.G))
        {
        }
    }
}
