/*
 * Builds a map screen from saved progress and logic states: a random leaf is put on each point
 * marker up to the progress percentage, visited scenes get clickable buttons, arrows point at the
 * last scene, and character details show by scene visits or logic states. A click on a visited
 * scene either leaves the map when it is the scene already in use, or queues a change of scene
 * when the path analyzer finds a link from the last scene.
 */
using System.Collections.Generic;
using UnityEngine;
using PelveTec.AdventureEngine;

public class AMCARC_MAP : InteractiveBackGround
{
    private string currentSceneID;
    public override void Initialize()
    {
        base.Initialize();
        ignorePlaceHolderFromOnBackToLastScene = true;
        GameObject[] leafPrefabs = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            leafPrefabs[i] = ResourcesManager.Self.GetGameObjectFromCustomPrefab("MapLeaf" + (i + 1));
            // The four leaf prefabs act only as templates for the clones below; they are moved to
            // (100,100,100).
            leafPrefabs[i].transform.position = Vector3.one * 100f;
        }
        int progress = AdventureLogicUtils.Self.GetPointsPercentage();

        progress = Mathf.Clamp(progress, 0, 100);

        // Progress is clamped to 0–100, so 37 decorates pt1 to pt37, and missing markers are
        // skipped.
        for (int i = 1; i <= progress; i++)
        {
            GameObject pta = GameObject.Find("pt" + i);
            if (pta == null) continue;
            int prefabSelected = UnityEngine.Random.Range(0, 4);
            GameObject go = leafPrefabs[prefabSelected];
            GameObject nl = GameObject.Instantiate(go) as GameObject;
            nl.transform.parent = pta.transform;
            nl.transform.localPosition = new Vector3(0f, 0.1f, 0f);
            nl.transform.localRotation = UnityEngine.Quaternion.Euler(0f, 0f, 0f);
            nl.transform.localScale = Vector3.one;
        }

        for (int i = 0; i < 13; i++)
        {
            // Pads the index to two digits, so 3 gives SCENE_AMCARC03 and 12 gives SCENE_AMCARC12.
            string s = i < 10 ? "0" + i : string.Empty + i;
            AdventureSceneLogic asl = Adventure.current.logic.GetElementByID("SCENE_AMCARC" + s) as AdventureSceneLogic;
            if (asl == null) continue;
            string sceneVisited = asl.variables.GetString("SceneVisited","false");
            if (sceneVisited=="true")
            {
                MiniGamesUtils.CreateNewActiveViewElementOnGameObject("ITEM_btSCENE_AMCARC" + s, "_ViewOf_btAMCARC" + s, "OBSERVE", OnMapClick);
            }
            else
            {
                GameObject go = GameObject.Find("_ViewOf_btAMCARC" + s);
                if (go != null) go.active = false;
            }
        }

        GameObject.Find("ProgressionText").GetComponent<TextMesh>().text = progress+"/100";

        SetUpArrows();
        SetUpDetailsAccordingToLogicStates();
    }

    /// <summary>
    /// Left empty, so base.Update is not run for this screen.
    /// </summary>
    public override void Update()
    {
        
    }

    private void SetUpArrows()
    {
        // With no LastSceneName stored, "*" is used, so only arrows whose names contain "*" stay
        // active; the value is kept for the path lookup in OnMapClick.
        string lastSceneName = AdventureLogicUtils.Self.currentCharacterElement.variables.GetString("LastSceneName", "*");
        currentSceneID = lastSceneName;
        List<Transform> children = GameObjectUtils.GetChildsWithNameStartWith("arrow", GameObject.Find("ARROWSCONTAINER").transform);
        foreach(Transform t in children)
        {
            t.active = t.name.Contains(lastSceneName);
        }

    }

    private void SetUpDetailsAccordingToLogicStates()
    {
       SetUpDetailAccordinToSceneVisited("SCENE_AMCARC05", "CHARACTER_Guardia_0");
       SetUpDetailAccordinToLogicState("CHARACTER_Guardia", "MORTA|MORTA_TRASCINANDO|BUTTATA", "CHARACTER_Guardia_1");
       SetUpDetailAccordinToSceneVisited("SCENE_AMCARC01", "CHARACTER_Vinet_0");
       SetUpDetailAccordinToLogicState("CHARACTER_Vinet", "ULTIMO_DIALOGO_DA_FARE", "CHARACTER_Vinet_1");
       SetUpDetailAccordinToSceneVisited("SCENE_AMCARC10", "CHARACTER_Bibliotecario_0");
       SetUpDetailAccordinToLogicState("CHARACTER_Bibliotecario", "SVENUTO|IMBAVAGLIABILE|IMBAVAGLIATO", "CHARACTER_Bibliotecario_1");
    }

    private void SetUpDetailAccordinToSceneVisited(string sceneID, string gameObjectName)
    {
        AdventureSceneLogic asl = Adventure.current.logic.GetElementByID(sceneID) as AdventureSceneLogic;
        if (asl == null) return;
        string sceneVisited = asl.variables.GetString("SceneVisited", "false");
        if (sceneVisited == "true")
        {
            GameObject.Find(gameObjectName).renderer.enabled = true;
        }
    }

    /// <summary>
    /// The states are separated by '|' and compared after trimming; the first match shows the
    /// object and stops.
    /// </summary>
    private void SetUpDetailAccordinToLogicState(string elementLogicID, string states, string gameObjectName)
    {
        AdventureElementLogic ael = Adventure.current.logic.GetElementByID(elementLogicID);
        if (ael == null) return;
        string[] stArr = states.Split('|');
        foreach (string s in stArr)
        {
            if (s.Trim() == ael.CurrentStateID.Trim())
            {
                GameObject go = GameObject.Find(gameObjectName);
                if (go != null) go.renderer.enabled = true;
                return;
            }
        }
    }

    public void OnMapClick(ActionLogic action)
    {
        // The scene ID comes from the clicked item's ID with "ITEM_bt" removed, so
        // ITEM_btSCENE_AMCARC03 gives SCENE_AMCARC03.
        string newScene = action.parent.parentElement.Def.ID.Replace("ITEM_bt", string.Empty);
        if (newScene == AdventureLogicUtils.Self.currentSceneElement.variables.GetString("LastSceneName", string.Empty))
        {
            AdventureLogicUtils.Self.currentCharacterElement.dontPutOnPlaceHolderFrom = true;
            Exit();
            return;
        }
        ScriptConditionToScene url = AdventureDefScenesPathAnalyzer.current.GetNextLinkToScene(currentSceneID, newScene);
        if (url != null)
        {
            AdventureLogicUtils.Self.currentCharacterElement.commandManager.StopAllCommands();
            AdventureLogicUtils.Self.currentCharacterElement.commandManager.AddCommandFromScript("AdventureCommand_ChangeSceneLogic", newScene);
        }
        else
        {
            Talk("1348", "1348", null);
        }
    }
}
