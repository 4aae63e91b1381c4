/*
 * Builds the view for an adventure scene. Initialize loads the Unity scene when its name differs
 * from the previous scene view's. InitializeScene then creates child views, places them on named
 * placeholder objects, hides holder objects for elements that are no longer children, sets up the
 * camera and switches to navigation. Hidden holders are parked in removedChild, and
 * AdventureItemView can reclaim them through GetFromRemovedViewChild. Once the scene is loaded,
 * hLogicChildsChange reacts to items and characters entering or leaving it. The static _lastScene,
 * exposed as current, is set when a scene finishes InitializeScene and cleared on Destroy.
 */
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default.View;
using System.Collections.Generic;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
    /// <summary>
    ///  Adventure scene view.
    /// </summary>
    public class AdventureSceneView : AdventureElementView
    {
        /// <summary>
        /// last scene.
        /// </summary>
        protected static AdventureSceneView _lastScene = null;

        /// <summary>
        /// true if Unity scene has been loaded
        /// </summary>
        protected bool _unitySceneLoaded;

        /// <summary>
        /// Null until a scene view completes InitializeScene, and again after the last one is
        /// destroyed.
        /// </summary>
        public static AdventureSceneView current { get { return _lastScene; } }

        /// <summary>
        /// Holder objects hidden by RemoveViewChild, keyed by GameObject name. An entry is handed
        /// back once and then removed.
        /// </summary>
        protected Dictionary<string, GameObject> removedChild = new Dictionary<string, GameObject>();
        /// <summary>
        /// Static, so it counts scene initializations across all scene views; AutoSave uses it.
        /// </summary>
        static int autoSaveCount = 0;

        /// <summary>
        /// Destroy specified sceneToDestroy.
        /// </summary>
        /// <param name="sceneToDestroy">Scene to destroy.</param>
        public static void Destroy(AdventureSceneView sceneToDestroy)
        {
            if (sceneToDestroy == null)
            {
                return;
            }

            // Clearing the static first keeps DestroyLast from reaching a view that is already
            // destroyed.
            if (sceneToDestroy == _lastScene)
            {
                _lastScene = null;
            }

            sceneToDestroy.Destroy();
        }



        /// <summary>
        /// Destroys the last scene.
        /// </summary>
        public static void DestroyLast()
        {
            Destroy(_lastScene);
        }


        /// <summary>
        /// Initialize this instance.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            string sceneName = logic.variables.GetString("SceneName", string.Empty);
            string lastSceneName = string.Empty;

            if (_lastScene != null)
            {
                lastSceneName = _lastScene.logic.variables.GetString("SceneName", string.Empty);
            }

            // Example: "Hall" followed by "Hall" reuses the loaded scene. "Hall" followed by
            // "Cellar" destroys the old view and loads "Cellar".
            if (lastSceneName != sceneName)
            {
                if (_lastScene != null)
                {
                    _lastScene.Destroy();

                }

                FadeScript.Self.FadeIn();


                // For "_EMPTY_SCENE" nothing is loaded and InitializeScene does not run. current
                // then stays null, and child changes are ignored because _unitySceneLoaded stays
                // false.
                if (sceneName != "_EMPTY_SCENE")
                {
                    SceneLoader.Self.Load(sceneName, InitializeScene);
                }

            }
            else
            {
                InitializeScene(lastSceneName);
            }

            // Runs on both paths, including the "_EMPTY_SCENE" case.
            AutomationCommandsManager.instance.DestroyAllRunningCommandsWithoutCallbacks();

        }

        /// <summary>
        /// Initializes the scene.
        /// </summary>
        /// <param name="sceneName">Scene name.</param>
        public void InitializeScene(string sceneName)
        {
            string rootGameObjectName = logic.variables.GetString("RootGameObjectName", string.Empty);
            // Every later placement step searches below this root, so the named object has to
            // exist in the loaded scene.
            gameObject = GameObject.Find(rootGameObjectName);

          

            // The order matters. Child views must exist before they are placed. Fixed placeholders
            // are applied before the "from" placeholders, which can move characters again. Holders
            // for departed elements are hidden last.
            CreateChildsView();

            SetChildsViewsOnPlaceHolders();
            SetChildsViewsOnPlaceHoldersFrom();
            RemoveViewOfNoMoreChild();

            // Setting these only here lets hLogicChildsChange start handling changes once the
            // scene is fully built.
            _lastScene = this;
            _unitySceneLoaded = true;

            PlatformManager.Self.SetUpMaterialsOfScene(logic.variables.GetString("SceneName", string.Empty));
            CameraSetUp();
            (Adventure.current.view as AdventureView_Default).ChangeState<AdventureView_Default_State_Navigation>();



            if (AdventureConfig.AccessibilityToggle)
            {
                // The first visit plays the element description. The flag is then set, so later
                // visits play "_access_" plus the lowercased ID; for example, ID "Kitchen" gives
                // "_access_kitchen".
                if (logic.variables.GetString("SceneVisited", "false") == "false")
                    AdventureAccessibility.PlayElementDescription(logic, "AudioTalk");
                else
                    SentenceReader.Self.PlaySentence("_access_" + logic.Def.ID.ToLower());
            }

           
            logic.variables.SetString("SceneVisited", "true");

            // AutoSave runs when a half-second linear easing completes, not immediately.
            Easing.easeFloat(0,1,0.5f,EasingType.Linear).setOnEasingComplete(()=>AutoSave());
            // Removes the "MINIGAMEBORDER" bars that InteractiveBackGround creates when a mini
            // game starts.
            EvilGui.instance().destroyGui("MINIGAMEBORDER");

            AdventureAnalytics.Self.SceneChanged(sceneName);
        }



        /// <summary>
        /// Destroy this instance.
        /// </summary>
        public override void Destroy()
        {
            if (gameObject != null)
            {
                GameObject.Destroy(gameObject);
            }

            base.Destroy();
            _lastScene = null;

            //Example: this class leaks memory on change
            //so we have to do this management directly 
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
        }


        /// <summary>
        /// The camera checks run in the order scroll, rotate, area, and each match overwrites the
        /// mode. A scene with scroll bounds and a CameraAreaBinder therefore ends in AREA mode.
        /// Only the first bounds object found is used, and 16:9 screens take that object's 16:9
        /// scroll bounds instead.
        /// </summary>
        protected void CameraSetUp()
        {
            //search for scroll controller bounds
            CameraScrollBounds[] sBounds = (GameObject.FindObjectsOfType(typeof(CameraScrollBounds)) as CameraScrollBounds[]);
            if (sBounds != null && sBounds.Length > 0)
            {
                CameraManager.Self.scrollBoundsMin = sBounds[0].min;
                CameraManager.Self.scrollBoundsMax = sBounds[0].max;

                if (AspectRatioScript.is16_9)
                {
                    CameraManager.Self.scrollBoundsMin = sBounds[0].min16_9;
                    CameraManager.Self.scrollBoundsMax = sBounds[0].max16_9;
                }

                CameraManager.Self.mode = CameraManager.MODES.SCROLL;
            }

            //search for rotate controller bounds
            CameraRotateBounds[] rBounds = (GameObject.FindObjectsOfType(typeof(CameraRotateBounds)) as CameraRotateBounds[]);

            if (rBounds != null && rBounds.Length > 0)
            {
                CameraManager.Self.rotationBoundsMin = rBounds[0].min;
                CameraManager.Self.rotationBoundsMax = rBounds[0].max;
                CameraManager.Self.mode = CameraManager.MODES.ROTATE;
                CameraManager.Self.Reset();
            }

            if (GameObject.FindObjectOfType(typeof(CameraAreaBinder)) != null)
            {
                CameraManager.Self.mode = CameraManager.MODES.AREA;
                CameraManager.Self.Reset();
            }


            PlatformManager.Self.SetUpPostProcessOfCamera(CameraManager.Self.currentCamera);

            //check the render path of the camera, for using it on movie mode
            CameraRenderPath cRP = CameraManager.Self.currentCamera.gameObject.GetComponent<CameraRenderPath>();
            // Added when missing, so the current camera carries one after this call.
            if (cRP == null)
            {
                cRP = CameraManager.Self.currentCamera.gameObject.AddComponent<CameraRenderPath>();
            }

        }

        /// <summary>
        /// Holders are named PLACE_HOLDER_PREFIX plus the element ID. A holder applies only when
        /// the element has both a logic and a view and its stored PositionX, PositionY and
        /// PositionZ are all 0; any stored non-zero coordinate keeps the element where it was.
        /// </summary>
        protected void SetChildsViewsOnPlaceHolders()
        {
            List<Transform> childs = GameObjectUtils.GetChildsWithNameStartWith(AdventureViewNames.PLACE_HOLDER_PREFIX, gameObject.transform);

            foreach (Transform t in childs)
            {
                string id = t.name.Replace(AdventureViewNames.PLACE_HOLDER_PREFIX, string.Empty);
                AdventureElementLogic childLogic = Adventure.current.logic.GetElementByID(id);
                AdventureElementView childView = Adventure.current.view.GetElementByID(id) as AdventureElementView;

                if (childLogic != null && childView != null && childLogic.variables.GetFloat("PositionX", 0) == 0 &&
                childLogic.variables.GetFloat("PositionY", 0) == 0 && childLogic.variables.GetFloat("PositionZ", 0) == 0)
                {
                    childView.SetPositon(t.position);
                    childView.SetRotation(t.rotation);
                }
            }
        }

        /// <summary>
        /// The current character and elements whose previous parent was another scene go to "from"
        /// placeholders. Elements whose previous parent is this scene return to their stored
        /// Position variables.
        /// </summary>
        protected void SetChildsViewsOnPlaceHoldersFrom(bool putOnDestination = false)
        {
            foreach (AdventureElementView view in _childs)
            {
                if (view.logic == AdventureLogicUtils.Self.currentCharacterElement|| view.logic.oldParent != logic)
                {
                    SetChildViewOnPlaceHoldersFrom(view, putOnDestination);
                }
                //do not replace the gameobject of oldParent to current scene
                else
                {
                    if (view.gameObject != null)
                    {
                        view.gameObject.transform.position = new Vector3(view.logic.variables.GetFloat("PositionX", 0),
                            view.logic.variables.GetFloat("PositionY", 0), view.logic.variables.GetFloat("PositionZ", 0));

                    }
                }

            }
        }

        protected void SetChildViewOnPlaceHoldersFrom(AdventureElementView viewElement, bool putOnDestination = false)
        {
            // The flag skips the "from" placement once and is reset, so the next arrival places
            // the character normally.
            if (viewElement.logic == AdventureLogicUtils.Self.currentCharacterElement && (viewElement.logic as AdventureCharacterLogic).dontPutOnPlaceHolderFrom)
            {
                (viewElement.logic as AdventureCharacterLogic).dontPutOnPlaceHolderFrom = false;
                return;
            }
            if (viewElement.logic.oldParent != null)
            {
                string id = viewElement.logic.oldParent.Def.ID;

                // Falls back to the logic's LastSceneName when the old parent has no ID.
                if (id == null)
                {
                    id = viewElement.logic.variables.GetString("LastSceneName", string.Empty);

                }
                //if this character is comming from ambient map
                if (viewElement.logic == AdventureLogicUtils.Self.currentCharacterElement && AdventureLogicUtils.Self.currentCharacterElement.comingFromAmbientMap != string.Empty)
                {
                    // An arrival from the ambient map overrides the old parent's ID, and it is
                    // consumed here so it applies only once.
                    id = AdventureLogicUtils.Self.currentCharacterElement.comingFromAmbientMap;
                    AdventureLogicUtils.Self.currentCharacterElement.comingFromAmbientMap = string.Empty;
                }

                List<Transform> childs = GameObjectUtils.GetChildsWithNameStartWith(AdventureViewNames.PLACE_HOLDER_FROM_PREFIX, gameObject.transform);

                foreach (Transform t in childs)
                {
                    // Matching is by substring, and the first match in list order wins; id "Hall"
                    // matches any holder whose name contains "Hall".
                    if (t.name.Contains(id))
                    {
                        viewElement.SetPositon(t.position);
                        viewElement.SetRotation(t.rotation);

                        Transform dest = t.FindChild(AdventureViewNames.DESTINATION_POINT);

                        if (dest != null)
                        {
                            // Without putOnDestination, a character is turned toward the
                            // destination point and sent walking to it, while other elements stay
                            // on the holder. With it, any element is placed straight on the
                            // destination.
                            if (!putOnDestination)
                            {

                                if (viewElement.logic is AdventureCharacterLogic)
                                {
                                    AdventureViewUtils.Self.LookAt(viewElement.logic, dest.position, 100);
                                    AdventureCommandManagerView.AddMoveToPoint(viewElement.logic, dest.position);
                                }
                            }
                            else
                            {
                                viewElement.SetPositon(dest.position);
                                viewElement.SetRotation(dest.rotation);
                            }
                        }

                        // oldParent moves to this scene only on a match, so a later pass restores
                        // such an element from its stored position.
                        viewElement.logic.oldParent = logic;
                        break;
                    }
                }


            }
        }




        /// <summary>
        /// Holders are named VIEWOF_HOLDER_PREFIX plus the ID. Those full names become the
        /// removedChild keys that AdventureItemView looks up.
        /// </summary>
        protected void RemoveViewOfNoMoreChild()
        {
            List<Transform> childs = GameObjectUtils.GetChildsWithNameStartWith(AdventureViewNames.VIEWOF_HOLDER_PREFIX, gameObject.transform);

            foreach (Transform t in childs)
            {
                string id = t.name.Replace(AdventureViewNames.VIEWOF_HOLDER_PREFIX, string.Empty);

                if (!logic.HasChild(id))
                {
                    RemoveViewChild(t.gameObject);
                }
            }
        }

        /// <summary>
        /// Gets the removed view child if exists.
        /// </summary>
        /// <returns>The remove view.</returns>
        /// <param name="name">Name.</param>
        public GameObject GetFromRemovedViewChild(string name)
        {


            if (removedChild.ContainsKey(name))
            {
                GameObject g = removedChild[name];
                // The holder is reactivated before it is returned. A missing name returns null.
                g.SetActiveRecursively(true);
                removedChild.Remove(name);
                return g;
            }

            return null;
        }

        /// <summary>
        /// Removes the view child.
        /// </summary>
        /// <param name="gameObjectToRemove">Game object to remove.</param>
        protected void RemoveViewChild(GameObject gameObjectToRemove)
        {
            gameObjectToRemove.SetActiveRecursively(false);

            // The indexer overwrites any entry with the same name instead of throwing.
            removedChild[gameObjectToRemove.name] = gameObjectToRemove;
        }

        /// <summary>
        /// Handles the logic of the childs event change.
        /// </summary>
        /// <param name="elementLogic">Element logic.</param>
        /// <param name="args">Arguments.</param>
        public override void hLogicChildsChange(AdventureElementLogic elementLogic, object args)
        {
            // Changes that arrive before the scene is loaded are ignored; InitializeScene builds
            // from the current logic at that point.
            if (!_unitySceneLoaded)
            {
                return;
            }

            base.hLogicChildsChange(elementLogic, args);

            // args carries the changed child's logic.
            AdventureElementLogic newChild = (AdventureElementLogic)args;

            if (!(newChild is AdventureItemLogic) && !(newChild is AdventureCharacterLogic))
            {
                return;
            }

            // A parent equal to this scene means the element arrived. Otherwise it left, and its
            // view is hidden; the view is looked up first among this view's children, then in the
            // whole view.
            if (newChild.parent == logic)
            {
                NewElementOnScene(newChild);
            }
            else
            {
                AdventureElementView childView = GetViewElementByLogic(newChild);

                if (childView == null)
                {
                    childView = Adventure.current.view.GetElementByID(newChild.Def.ID) as AdventureElementView;
                }

                if (childView != null)
                {
                    RemoveViewChild(childView.gameObject);
                }
            }
        }

        protected void NewElementOnScene(AdventureElementLogic newChild)
        {
            AdventureElementView viewElement = Adventure.current.view.GetElementByID(newChild.Def.ID) as AdventureElementView;
            // A view is created and placed on a "from" holder only when none exists yet.
            if (viewElement == null)
            {
                AdventureView_Default adView = (AdventureView_Default)Adventure.current.view;
                viewElement = adView.CreateElementViewFromLogic(newChild);

                if (viewElement != null)
                {
                    AddChild(viewElement);
                    SetChildViewOnPlaceHoldersFrom(viewElement);
                }
            }

            // An existing but inactive view, such as one hidden when the element left, is re-added
            // and moved to its PLACE_HOLDER_PREFIX holder, searched across all loaded objects. The
            // new position is saved to the logic, so a non-zero result keeps
            // SetChildsViewsOnPlaceHolders from moving it later.
            if (viewElement != null && !viewElement.gameObject.active)
            {
                AddChild(viewElement);

                GameObject gO = GameObject.Find(AdventureViewNames.PLACE_HOLDER_PREFIX + viewElement.logic.Def.ID);

                if (gO != null)
                {
                    viewElement.gameObject.transform.position = gO.gameObject.transform.position;
                    newChild.variables.SetFloat("PositionX", viewElement.gameObject.transform.position.x);
                    newChild.variables.SetFloat("PositionY", viewElement.gameObject.transform.position.y);
                    newChild.variables.SetFloat("PositionZ", viewElement.gameObject.transform.position.z);
                }




                viewElement.gameObject.SetActiveRecursively(true);
                // Reparented under the scene root, so destroying that root also destroys this
                // object.
                viewElement.gameObject.transform.parent = gameObject.transform;




                // Characters are moved again by the "from" holders, which can override the
                // position just set.
                if (newChild is AdventureCharacterLogic)
                {
                    SetChildViewOnPlaceHoldersFrom(viewElement);
                }
            }
        }

        void AutoSave()
        {
            autoSaveCount++;

            // Example: calls one to five only count. The sixth call saves and resets the count to
            // 0, so a full autosave happens once every six scene initializations.
            if (autoSaveCount > 5)
            {
                Adventure.current.AutoSave();
                autoSaveCount = 0;
            }

            // The accessibility save runs on every call, independent of the counter.
            if (AdventureConfig.AccessibilityToggle)
            {
                AdventureAccessibility.SaveCurrentGame();
            }
        }
    }



}
