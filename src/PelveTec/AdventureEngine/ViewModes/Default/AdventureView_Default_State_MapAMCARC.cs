/*
 * Map view state for the AMCARC scenes. Initialize disables the main camera, loads the map prefab,
 * fills the progress bar with leaves, and turns visited scene buttons into clickable elements. It
 * also shows the arrows for the current scene and reveals character details from scene and element
 * states. Update drives hover focus and clicks by pointer unless the accessibility toggle is on,
 * and goes back on Escape or a three-finger touch. A button click fades out, then TeleportToMap
 * either moves the character into the target scene or fades back in with a spoken line; clicked
 * blocks further clicks in the meantime. Destroy undoes the camera, prefab and listener changes
 * made by Initialize.
 */
using UnityEngine;
using PelveTec.Accessibiliy;
using System.Collections.Generic;
using System;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine;
using PelveTec.States;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureView_Default_State_MapAMCARC : AdventureView_Default_State_Map
	{
		/// <summary>
		/// Loaded in Initialize at a distant position and destroyed in Destroy.
		/// </summary>
		private GameObject mapBaseGO;
        /// <summary>
        /// The main camera at Initialize time; it is disabled there and re-enabled in Destroy
        /// together with CameraManager.
        /// </summary>
        protected Camera _lastCameraMain;
        /// <summary>
        /// ID of the scene the map was opened from; SetUpArrows sets it and TeleportToMap uses it
        /// as the route start.
        /// </summary>
        private string currentSceneID;

        public override void Initialize()
        {
            base.Initialize();
            // Paired with StopListeningAdventureElementCreation in Destroy.
            MiniGamesUtils.StartListeningAdventureElementCreation();
            _lastCameraMain = Camera.main;
            CameraManager.Self.enabled = false;
            _lastCameraMain.enabled = false;

            AdventureLogicUtils.Self.currentCharacterElement.commandManager.StopAllCommands();


            mapBaseGO = ResourcesManager.Self.GetGameObjectFromCustomPrefab("MapBase");
            mapBaseGO.transform.position = new Vector3(1000, 1000, 1000);

            InitProgressionBar();

            InitMap();
            SetUpArrows();

            SetUpDetailsAccordingToLogicStates();

            AccessibilityManager.Self.ResetActiveLayers();
            AccessibilityManager.Self.AddActiveLayer(AdventureViewNames.ACCESSIBILITYLAYER_MINIGAME);


        }

        /// <summary>
        /// Four leaf templates parked at (100,100,100); only copies are attached to markers, and
        /// Destroy removes the templates.
        /// </summary>
        GameObject[] leafPrefabs;

        public void InitProgressionBar()
        {
            leafPrefabs = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                leafPrefabs[i] = ResourcesManager.Self.GetGameObjectFromCustomPrefab("MapLeaf" + (i + 1));
                leafPrefabs[i].transform.position = Vector3.one * 100;
            }


            // The percentage is truncated, then clamped: 42.7 gives 42, so markers pt1 to pt42
            // each get a random leaf and the label reads "42/100". Markers that are not found are
            // skipped.
            int percentage = (int)AdventureLogicUtils.Self.GetPointsPercentage();
            percentage = Mathf.Clamp(percentage, 0, 100);

            for (int i = 1; i <= percentage; i++)
            {
                GameObject go = GameObject.Find("pt" + i);
                if (go == null) continue;

                // The int overload of Range excludes 4, so r is always a valid index into the four
                // templates.
                int r = UnityEngine.Random.Range(0, 4);
                GameObject src = leafPrefabs[r];

                GameObject newGo = GameObject.Instantiate(src) as GameObject;
                newGo.transform.parent = go.transform;
                newGo.transform.localPosition = new Vector3(0, .1f, 0);
                newGo.transform.localRotation = Quaternion.Euler(0, 0, 0);
                newGo.transform.localScale = Vector3.one;



            }
            GameObject.Find("ProgressionText").GetComponent<TextMesh>().text = percentage + @"/100";
        }

        public void InitMap()
        {


            string id = "";
            AdventureSceneLogic sceneLogic;
            string visitedSceneState;

            // Covers scenes 00 to 12: values of i below 10 are zero-padded, so 3 becomes "03" and
            // 12 stays "12".
            for (int i = 0; i < 13; i++)
            {

                id = (i < 10) ? "0" + i : string.Empty + i;
                sceneLogic = Adventure.current.logic.GetElementByID("SCENE_AMCARC" + id) as AdventureSceneLogic;
                if (sceneLogic == null) continue;

                // A missing variable counts as not visited.
                visitedSceneState = sceneLogic.variables.GetString("SceneVisited", "false");

                if (visitedSceneState == "true")
                {

					// A visited scene's button gets a GO element whose hover shows the scene text,
					// and an optional "_b" button for the same scene is set up the same way.
					// Buttons of unvisited scenes are deactivated.
					MiniGamesUtils.CreateNewActiveViewElementOnGameObject("ITEM_btSCENE_AMCARC" + id, "_ViewOf_btAMCARC" + id, "GO", new ActionLogic.ActionEvent(OnMapClick));
					GameObject go = GameObject.Find("_ViewOf_btAMCARC" + id  );
					go.GetComponent<AdventureElementViewBehaviour>().OnSelect += hOver;

                    GameObject bRoom = GameObject.Find("_ViewOf_btAMCARC" + id+"_b");
                    if (bRoom != null)
                    {
                        MiniGamesUtils.CreateNewActiveViewElementOnGameObject("ITEM_btSCENE_AMCARC" + id+"_b", "_ViewOf_btAMCARC" + id + "_b", "GO", new ActionLogic.ActionEvent(OnMapClick));
                        bRoom.GetComponent<AdventureElementViewBehaviour>().OnSelect += hOver;
                    }
                }
				else
				{
                    GameObject go = GameObject.Find("_ViewOf_btAMCARC" + id);
                    if (go != null) 
						go.active = false; 
					
				}
				

            }
        }

		public override void Update ()
		{
			base.Update ();

            if (!AdventureConfig.AccessibilityToggle)
            {
                AdventureElementViewBehaviour over = null;
                GameObject goOver = Adventure.current.ui.inputManager.GetOver();
                if (goOver != null)
                {
                    over = goOver.GetComponent<AdventureElementViewBehaviour>();

                    if (over != null)
                    {
                        AccessibilityManager.Self.SetFocus(over.selectableScript);
                    }
                    else
                    {
                        GUIMousePointer.Self.Out();

                    }
                }
                else
                {
                    GUIMousePointer.Self.Out();

                }



                // Clicks are ignored until the inherited time exceeds 0.15, and only count when
                // the pointer is over an adventure element.
                if (Click() && time > .15f && over != null)
                {
                    over.Click();
                    return;
                }
            }


			// Escape or exactly three touches go back, whether or not the accessibility toggle is
			// on.
			if ( Input.GetKeyUp(KeyCode.Escape) || Input.touches.Length == 3 )
			{
				CommonBackToPrevious();
			}


		
		}

		public override void Destroy ()
		{ 
			base.Destroy ();
			if (mapBaseGO != null) GameObject.Destroy(mapBaseGO);

            if (_lastCameraMain != null)
				_lastCameraMain.enabled = true;
			CameraManager.Self.enabled = true;

            foreach(GameObject leaf in leafPrefabs)
            {
                GameObject.Destroy(leaf);
            }

            MiniGamesUtils.StopListeningAdventureElementCreation();
		}
		
		/// <summary>
		/// Left empty so no input handling runs here; Update does it instead.
		/// </summary>
		public override void ManageInput ()
		{
		}


        private void SetUpArrows()
        {


            string currentSceneElementID;
            currentSceneElementID = AdventureLogicUtils.Self.currentSceneElement.Def.ID;
            currentSceneID = currentSceneElementID;
            List<Transform> allArrows = GameObjectUtils.GetChildsWithNameStartWith("arrow", GameObject.Find("ARROWSCONTAINER").transform);
            foreach (Transform arrowTransform in allArrows)
            {
                // An arrow is shown only when its name contains the current scene ID.
                arrowTransform.active = arrowTransform.name.Contains(currentSceneElementID);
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
            AdventureSceneLogic scene = Adventure.current.logic.GetElementByID(sceneID) as AdventureSceneLogic;

            if (scene == null) return;

           string visited =  scene.variables.GetString("SceneVisited", "false");
           

            if (visited == "true")
            {
                GameObject.Find(gameObjectName).renderer.enabled = true;
            }
        }
        /// <summary>
        /// states is a '|'-separated list, and the object is shown when any trimmed entry equals
        /// the element's current state. For example, "MORTA|MORTA_TRASCINANDO|BUTTATA" matches any
        /// of its three states. A missing element or object changes nothing.
        /// </summary>
        private void SetUpDetailAccordinToLogicState(string elementLogicID, string states, string gameObjectName)
        {
            AdventureElementLogic element = Adventure.current.logic.GetElementByID(elementLogicID);
            if (element == null) return;

            string[] stateArray = states.Split('|');
            foreach (string state in stateArray)
            {
                if (state.Trim() == element.CurrentStateID.Trim())
                {
                    GameObject go = GameObject.Find(gameObjectName);
                    if (go != null) go.renderer.enabled = true;
                    break;
                }
            }

            
        }


        protected void TeleportToMap(string sceneID)
        {


			// Dropping "_b" finds the scene, e.g. "SCENE_AMCARC12_b" becomes "SCENE_AMCARC12",
			// while the original ID records whether a "_b" button was chosen.
			string sceneIDOriginal = sceneID;
			sceneID = sceneID.Replace ("_b", string.Empty);
			Debug.Log (sceneID);
			// Choosing the scene named in LastSceneName only resets clicked and fades back in,
			// without moving the character.
			if (sceneID == AdventureLogicUtils.Self.currentSceneElement.variables.GetString("LastSceneName", string.Empty)) 
      		{
				AdventureLogicUtils.Self.currentCharacterElement.dontPutOnPlaceHolderFrom=true;
				clicked = false;
				FadeScript.Self.FadeIn();
				return;
			}
				

            ScriptConditionToScene sce = AdventureDefScenesPathAnalyzer.current.GetNextLinkToScene(currentSceneID, sceneID);

			//Hack for 12b
			if (sceneIDOriginal == "SCENE_AMCARC12_b" && 
			    Adventure.current.logic.GetElementByID ("ITEM_AMCARC12_WoodenGate").IsNotState ("ROTTO"))
			{
				// When ITEM_AMCARC12_WoodenGate is not in state ROTTO, a 12_b choice is treated as
				// plain 12, so no "_b" is appended below.
				sceneIDOriginal = "SCENE_AMCARC12";
			}
			if ( sce != null )
            {

                // With a route, the character's placeholder source becomes the configured map ID,
                // plus "_b" for a _b button. Its commands are then stopped and it is added to the
                // target scene.
                AdventureLogicUtils.Self.currentCharacterElement.comingFromAmbientMap = AdventureConfig.Self.mapSceneIDForPlaceHolderFromHack + (sceneIDOriginal.Contains ("_b") ? "_b" : string.Empty) ;
                AdventureLogicUtils.Self.currentCharacterElement.commandManager.StopAllCommands();
                Adventure.current.logic.GetElementByID(sceneID).AddChild(AdventureLogicUtils.Self.currentCharacterElement);

            }
            else
            {
                // Without a route, clicked is reset and the screen fades in; after half a second
                // the character speaks text 1348.
                Debug.Log(currentSceneID + "->" + sceneID + "---NO REACHABLE");
                clicked = false;
                FadeScript.Self.FadeIn();
                Easing.easeFloat(0, 1, .5f, EasingType.Linear).setOnEasingComplete(() =>
                {
                    AdventureLogicUtils.Self.currentCharacterElement.Talk("1348", "1348");
                });
                
            }
        }

        public bool clicked;

        public void OnMapClick(ActionLogic action)
        {
            if (clicked) return;
            clicked = true;
            // Removing "ITEM_bt" from the button ID gives the scene ID, e.g.
            // "ITEM_btSCENE_AMCARC03" becomes "SCENE_AMCARC03". The teleport waits for the
            // fade-out to end.
            FadeScript.Self.FadeOut().OnEnd += () => { TeleportToMap(action.parent.parentElement.Def.ID.Replace("ITEM_bt", string.Empty)); };
        }


 


        public void hOver()
		{
			// Maps the hovered button ID to a text ID, e.g. "ITEM_btSCENE_AMCARC12_b" becomes
			// "audio_SCENE_AMCARC12", so both buttons of a scene show the same text.
			string idToUse = AdventureViewSelectionManager.Self.selectedLogicElement.Def.ID;
			idToUse = idToUse.Replace ("ITEM_bt", "audio_");
			idToUse = idToUse.Replace ("_b", string.Empty);	
			var text = ResourcesManager.Self.GetMainText (LanguageModes.GetTextLangID (), idToUse);
			(Adventure.current.ui.GetGUISelectedElement () as GUISelectedElement).SetText (text);
		}


    }

}
