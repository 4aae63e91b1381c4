/*
 * Runs a mini game inside its own Unity scene. Initialize loads the scene named by the logic's
 * "SceneName" variable, or reuses it when the previous mini game view used the same name.
 * InitializeScene then creates the MiniGame subclass named by "ClassName" and hooks a per-frame
 * updater. Each frame, Update forwards to that mini game and forces success while the logic is in
 * the force-success state. A success travels from MiniGame.Success through OnSuccess to
 * hMiniGameSuccess, which records an event and changes the logic state. The statics _lastScene and
 * currentMinigame are shared by every instance and cleared by Destroy.
 */
using UnityEngine;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
    /// <summary>
    ///  Adventure scene view.
    /// </summary>
    public class AdventureMiniGameView : AdventureElementView
    {
        /// <summary>
        /// last scene.
        /// </summary>
        protected static AdventureMiniGameView _lastScene;

        /// <summary>
        /// Set by InitializeScene and cleared by Destroy. Because it is static, Update reaches only
        /// the most recently created mini game.
        /// </summary>
        public static MiniGame currentMinigame;

        /// <summary>
        /// Carries the UpdaterScript that calls Update each frame; destroying it stops those calls.
        /// </summary>
        protected GameObject _updater;


        protected bool _unitySceneLoaded;

        /// <summary>
        /// Makes the switch to the mini game view state happen only once per view.
        /// </summary>
        protected bool _viewStateInitialized;

        /// <summary>
        /// Destroy specified sceneToDestroy.
        /// </summary>
        /// <param name="sceneToDestroy">Scene to destroy.</param>
        public static void Destroy(AdventureMiniGameView sceneToDestroy)
        {
            if (sceneToDestroy == null)
            {
                return;
            }

            // Clearing the static first keeps a later DestroyLast from destroying this view a
            // second time.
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

            // With no previous view, lastSceneName keeps its initial value and the comparison
            // below decides on that.
            if (_lastScene != null)
            {
                lastSceneName = _lastScene.logic.variables.GetString("SceneName", string.Empty);
            }

            // Example: previous view "Lab", this view "Lab" gives no reload, and
            // InitializeScene("Lab") runs at once. "Lab" followed by "Attic" destroys the old
            // view, fades in and loads "Attic".
            if (lastSceneName != sceneName)
            {
                if (_lastScene != null)
                {
                    _lastScene.Destroy();

                }

                FadeScript.Self.FadeIn();




                // InitializeScene is passed as the loader's callback, so the setup runs when that
                // callback fires.
                SceneLoader.Self.Load(sceneName, InitializeScene);

            }
            else
            {
                InitializeScene(lastSceneName);
            }


        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        public override void Update()
        {
            base.Update();

            // The view may not exist on early frames. After this single switch, MiniGame.Update
            // keeps moving the view out of navigation.
            if (!this._viewStateInitialized && Adventure.current.view != null)
            {
                (Adventure.current.view as AdventureView_Default).ChangeState<AdventureView_Default_State_MiniGame>();
                this._viewStateInitialized = true;

            }

            currentMinigame.Update();

            // Checked every frame, so hForceSuccess repeats for as long as the logic stays in this
            // state.
            if (logic.CurrentStateID == AdventureViewNames.STATE_MINIGAME_FORCE_SUCCESS)
            {
                hForceSuccess();
            }
        }

        /// <summary>
        /// Initializes the scene.
        /// </summary>
        /// <param name="sceneName">Scene name.</param>
        public void InitializeScene(string sceneName)
        {
            string rootGameObjectName = logic.variables.GetString("RootGameObjectName", string.Empty);
            gameObject = GameObject.Find(rootGameObjectName);

            _updater = new GameObject("MiniGameHandler");
            // Subscribed only here, so Update does not run before the scene setup has started.
            _updater.AddComponent<UpdaterScript>().OnUpdate += Update;

            string typeName = logic.variables.GetString("ClassName", string.Empty);
            // Without an assembly-qualified name, Type.GetType searches only the calling assembly
            // and mscorlib.
            System.Type type = System.Type.GetType(typeName);

            if (type == null)
            {
                Debug.LogError("ERROR: you must create a minigame class '" + typeName + "'!");
            }

            currentMinigame = System.Activator.CreateInstance(type) as MiniGame;
            // Subscribing before Initialize lets a success raised during the mini game's own setup
            // still reach hMiniGameSuccess.
            currentMinigame.OnSuccess += hMiniGameSuccess;
            currentMinigame.Initialize();

            if (Adventure.current != null && Adventure.current.view != null)
            {
                Adventure.current.view.AddElement(this);
            }

            // Recorded only now, so the next view's Initialize can compare its scene name with
            // this one.
            _lastScene = this;
            _unitySceneLoaded = true;

            PlatformManager.Self.SetUpPostProcessOfCamera(CameraManager.Self.currentCamera);
            CreateUserCharacterCommandManagerView();

            AutomationCommandsManager.instance.DestroyAllRunningCommandsWithoutCallbacks();

            //Handles the custom components
            Adventure.current.ui.ActivateCustomComponents(GetType().Name);


        }

        /// <summary>
        /// Builds a view for the current character's command manager and attaches it as a child of
        /// this view. Nothing is built when the character has no command manager.
        /// </summary>
        protected void CreateUserCharacterCommandManagerView()
        {
            AdventureView_Default adView = (AdventureView_Default)Adventure.current.view;
            AdventureCommandManagerLogic rootCommandsOfCharacter = AdventureLogicUtils.Self.currentCharacterElement.commandManager;

            if (rootCommandsOfCharacter == null)
            {
                return;
            }

            AdventureElementView a = adView.CreateElementViewFromLogic(rootCommandsOfCharacter);


            if (a != null)
            {
                AddChild(a);
            }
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

            if (_updater != null)
            {
                GameObject.Destroy(_updater);
            }

            // The handler is removed before the mini game is destroyed and the static is cleared,
            // so no later success reaches this view. MiniGame.Destroy clears MiniGame.current and
            // stops listening for element creation.
            if (currentMinigame != null)
            {
                currentMinigame.OnSuccess -= hMiniGameSuccess;
                currentMinigame.Destroy();
                currentMinigame = null;
            }

            base.Destroy();
            _lastScene = null;
            //Example: this class leaks memory on change
            //so we have to do this management directly 
            System.GC.Collect();
            Resources.UnloadUnusedAssets();

            //Handles the destruction of custom components
            Adventure.current.ui.DestroyCustomCompoments(GetType().Name);
        }



        /// <summary>
        /// Goes through Success, so subclass overrides also run, such as InteractiveBackGround
        /// exiting the mini game.
        /// </summary>
        public void hForceSuccess()
        {
            //uso el mini game 



            if (currentMinigame != null)
            {
                currentMinigame.Success();
            }


        }

        /// <summary>
        /// Handle the current minigame success event
        /// </summary>
        public void hMiniGameSuccess()
        {
            // The event manager is fetched from the application services on each success.
            Events.IEventManager eManager = ApplicationManager.current.Services.Get<Events.IEventManager>() as Events.IEventManager;

            //capture success event
            eManager.WriteEvent(logic, AdventureViewNames.EVENT_MINIGAME_SUCCESS);

            logic.ChangeState(AdventureViewNames.STATE_MINIGAME_SUCCESS);
        }



        /// <summary>
        /// Talk using the current minigame as the owner and source object for text bubble
        /// </summary>
        /// <param name="textID">Text I.</param>
        /// <param name="audioFile">Audio file.</param>
        public void Talk(string textID, string audioFile)
        {
            if (currentMinigame == null)
            {
                return;
            }

            // Only InteractiveBackGround mini games can talk; for any other type the call does
            // nothing.
            if (currentMinigame is InteractiveBackGround)
            {
                (currentMinigame as InteractiveBackGround).Talk(textID, audioFile, null);
            }
        }
    }



}
