/*
 * Test bed for the logic layer. Start builds the main menu view, registers the adventure and
 * application script locators, runs a script manager loaded with the alias file, and creates and
 * runs a fixed adventure with a new game's logic and the UI (which the views and the menu's input
 * need), keeping the object across scenes. Each frame it updates the menu and runs the static
 * analyzer when Space is released. When N is released it sends EYMERICH2 one scene link closer to
 * EYMERICH's scene. Its GUI builds a default or debug view from the logic, or reloads the scene
 * when a view exists.
 */
using UnityEngine;
using PelveTec.Events;
using PelveTec.XMLScript;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

public class LogicTester : MonoBehaviour
{
    /// <summary>
    /// Static handle to the adventure made in Start; _LogicDebugScript reads it and draws nothing
    /// while it is null.
    /// </summary>
    public static Adventure current;

    // Use this for initialization
    void Start()
    {
        if (current != null)
        {
            Destroy(this.gameObject);
            return;
        }

        MainMenu.instance.InitializeView();

        ScriptManager.Locator.AddExternalLocator(new ScriptAdventureLocator());
        ScriptManager.Locator.AddExternalLocator(new ScriptApplicationManagerLocator());

        ApplicationManager.current.Run(new ScriptManager(ResourcesManager.Self.GetXMLScriptAliasFilePath()));

        current = Adventure.CreateAndRun("Eymerich_AMCARC");
        current.New();
        current.ui = AdventureServicesLocator.GetUI<IAdventureUI>(current);
        current.ui.Initialize();
        DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        MainMenu.instance.Update();

        if (Input.GetKeyUp(KeyCode.Space))
        {
            AdventureDefStaticAnalyzer.current.Analyze(current);
            AdventureDefStaticAnalyzer.current.GetNextAction(AdventureDefStaticAnalyzer.current.GetListOfConditionsToNextStates());
            AdventureDefStaticAnalyzer.current.GetActiveLinkToOtherSceneFromElement(AdventureLogicUtils.Self.currentCharacterElement.Def.ID, AdventureDefStaticAnalyzer.current.GetListOfConditionsToOtherScene());

        }

        if (Input.GetKeyUp(KeyCode.N))
        {
            AdventureElementLogic eymerich = Adventure.current.logic.GetElementByID("EYMERICH2");
            AdventureSceneLogic sceneParentEymerich = AdventureLogicUtils.Self.FindFirstParentOfType<AdventureSceneLogic>(eymerich);

            AdventureElementLogic Raimondo = Adventure.current.logic.GetElementByID("EYMERICH");
            AdventureSceneLogic sceneParentRaimondo = AdventureLogicUtils.Self.FindFirstParentOfType<AdventureSceneLogic>(Raimondo);

            // Takes one link from EYMERICH2's scene toward EYMERICH's scene and queues a
            // scene-change command to the link's target; a null scene here throws at .Def.
            ScriptConditionToScene nextLink = AdventureDefScenesPathAnalyzer.current.GetNextLinkToScene(sceneParentEymerich.Def.ID, sceneParentRaimondo.Def.ID);

            (eymerich as AdventureCharacterLogic).commandManager.AddCommandFromScript("AdventureCommand_ChangeSceneLogic", nextLink.targetScene.ID);
        }

    }

    void OnGUI()
    {
        if (Adventure.current.view == null)
        {
            if (GUI.Button(new Rect(Screen.width - 250, 2 * 13, 250, 25), "CREATE DEFAULT VIEW"))
            {
                AdventureServicesLocator.viewImplementation = ViewImplementations.DEFAULT;
                Adventure.current.CreateViewFromLogic();
            }

            if (GUI.Button(new Rect(Screen.width - 250, 52, 250, 25), "CREATE DEBUG VIEW"))
            {
                AdventureServicesLocator.viewImplementation = ViewImplementations.DEBUG;
                Adventure.current.CreateViewFromLogic();
            }
        }
        else
        {
            if (GUI.Button(new Rect(Screen.width - 250, 2 * 13, 250, 25), "DESTROY VIEW"))
            {
                // The scene reload is followed directly by building a view from the logic again.
                Application.LoadLevel("LOGICtester");
                Adventure.current.CreateViewFromLogic();
            }
        }
    }

}
