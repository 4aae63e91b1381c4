/*
 * Runs the main scene-exploration state, with only the scene accessibility layer active.
 * Initialize records itself as the main state type and, under accessibility, subscribes gesture
 * handlers for interactive-novel steps, the map and the info mini-game; Destroy removes them under
 * the same condition. Update handles keyboard shortcuts, pause and help. ManageInput turns mouse
 * clicks into element clicks, scene picks, description playback and camera changes. The map and
 * info actions can be reached both by gestures and by the 2 and 3 accessibility keys.
 */
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.Accessibiliy;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureView_Default_State_Navigation : AdventureView_Default_State
	{
        protected AdventureElementLogic _overElementLogic;
        protected EvilGuiImageButton keybHandler;
        /// <summary>
        /// Seconds left during which a Shift release does not step the interactive novel; it is set
        /// to 5 while Shift and Tab are held together.
        /// </summary>
        protected float _interactiveNovelTriggerCounter = 0;

		#region implemented abstract members of IState
		
		public override void Initialize ()
        {
			base.Initialize ();
            _lastMainStateType = this.GetType();

			AccessibilityManager.Active = true;
			AccessibilityManager.Self.ResetActiveLayers();
			AccessibilityManager.Self.AddActiveLayer(AdventureViewNames.ACCESSIBILITYLAYER_SCENE);


            Adventure.current.ui.GetGUISelectedElement().showMainActionIcon = true;


            // Destroy removes these same three handlers when AccessibilityToggle is set.
            if (AdventureConfig.AccessibilityToggle)
            {
                MobileGesturesListener.Self.OnCrossGesture += hCrossGesture;

				MobileGesturesListener.Self.OnSwipeFromBottomBorder += hAccessibilityOpenMap;
				MobileGesturesListener.Self.OnSwipeFromRightBorder += hAccessibilityOpenInfo;
            }
            else
            {

            }
        }

		
		public override void Update ()
		{
			base.Update ();

            ManageAccessibilityTouches();

            if(Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.Tab))
            {
                // For example, after Shift+Tab the counter sits at 5 and drops by about one per
                // second, and a Shift release only steps the novel again once it reaches 0, so the
                // combo does not trigger a step as well.
                _interactiveNovelTriggerCounter = 5;
            }
            if(_interactiveNovelTriggerCounter> 0)
            {
                _interactiveNovelTriggerCounter -= 1f * Time.deltaTime;
            }
            if (_interactiveNovelTriggerCounter <= 0)
            {
                if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
                {
                    AdventureMainState_Game.MakeOneStepOfInteractiveNovel();
                }
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                AdventureMainState_Game.Pause();
            }

            // Re-enables the UI after half a second if it is disabled.
            if(time > 0.5f && Adventure.current.ui != null && !Adventure.current.ui.enabled)
            {
                Adventure.current.ui.enabled = true;
            }



            if (AdventureAccessibility.OnKeyUp_2())
            {
				hAccessibilityOpenMap();
			}

			if (AdventureAccessibility.OnKeyUp_3())
            {
				hAccessibilityOpenInfo();
			}



            if (AdventureAccessibility.OnKeyUp_0())
            {
                PlayHelp();
            }
        }
		
		public override void Destroy ()	
		{
            if (AdventureConfig.AccessibilityToggle)
            {
                MobileGesturesListener.Self.OnCrossGesture -= hCrossGesture;

                MobileGesturesListener.Self.OnSwipeFromBottomBorder -= hAccessibilityOpenMap;
                MobileGesturesListener.Self.OnSwipeFromRightBorder -= hAccessibilityOpenInfo;
            }
            else
            {

            }


            base.Destroy ();
        }

        #endregion

        #region implemented abstract members of AdventureView_Default_State

        public override void ManageInput ()
		{
            _overElementLogic = null;
            AdventureElementViewBehaviour overElementViewBehaviour = null;

            // Nothing here runs while the pointer is over EvilGui elements, not even the camera
            // changes at the end, so GUI clicks do not reach the scene.
            if (EvilGui.isOver)
            {
                return;
            }

            // Scene hover, clicks and right clicks are only handled without accessibility; the
            // select keys below still apply either way.
            if (!AdventureConfig.AccessibilityToggle)
            {
                GameObject over = Adventure.current.ui.inputManager.GetOver();
                if (over != null)
                {
                    overElementViewBehaviour = over.GetComponent<AdventureElementViewBehaviour>();
                    if (overElementViewBehaviour != null)
                    {
                        _overElementLogic = overElementViewBehaviour.logic;
                        AccessibilityManager.Self.SetFocus(overElementViewBehaviour.selectableScript);

                    }
                }


                // Clicks during the first 0.15 seconds of the state are ignored.
                if (Click() && time > 0.15f)
                {
                    AdventureAnalytics.Self.SceneMouseClick();
                    
                    if (overElementViewBehaviour != null)
                    {
                        // A first click selects the hovered element when nothing is selected and
                        // then clicks it. If a different element is already selected, that
                        // selection is kept and the click falls through to CommonPickOnScene: with
                        // A selected and B hovered, B is neither selected nor clicked.
                        if (AdventureViewSelectionManager.Self.selectedLogicElement == null)
                        {
                            AdventureViewSelectionManager.Self.Select(overElementViewBehaviour.logic);
                        }
                        if (AdventureViewSelectionManager.Self.selectedLogicElement == overElementViewBehaviour.logic)
                        {
                            overElementViewBehaviour.Click();
                            return;
                        }
                    }
                    CommonPickOnScene();
                }
                // A right click stops the character's commands and, over an element, plays that
                // element's description with the Talk key.
                if (RightClick())
                {
                    
                    AdventureLogicUtils.Self.currentCharacterElement.commandManager.StopAllCommands();

                    if(overElementViewBehaviour != null)
                    {
                        AdventureAccessibility.PlayElementDescription(overElementViewBehaviour.logic, "Talk");
                    }
                }
            }

			if (AccessibilityManager.currentKeyb.OnSelectKeys())
            {
				CameraManager.Self.StateManager.Change(new CameraState_FollowSelectedElement(CameraManager.Self));
			}

            // A left click also makes the camera follow the character, unless an element click
            // already returned above.
            if(!AdventureConfig.AccessibilityToggle)
            {
                if (Click())
                {
                    CameraManager.Self.StateManager.Change(new CameraState_FollowCharacter(CameraManager.Self));
                }
            }
		}
		
		#endregion 


        /// <summary>
        /// A five-finger touch behaves the same as the cross gesture.
        /// </summary>
        protected override void Manage5Finger()
        {
            hCrossGesture();
        }

        protected void hCrossGesture()
        {
            AdventureMainState_Game.MakeOneStepOfInteractiveNovel();
        }

        protected void hAccessibilityOpenMap()
        {
            // Returns quietly unless accessibility is on, a current view exists as the default
            // view, and the map element exists. A map element whose state is not ENABLED plays the
            // no-map audio instead.
            if (!AdventureConfig.AccessibilityToggle)
            {
                return;
            }

            if (Adventure.current == null)
            {
                return;
            }

            AdventureView_Default defView = (AdventureView_Default)Adventure.current.view;
            if (defView == null)
            {
                return;
            }

			AdventureElementLogic element = Adventure.current.logic.GetElementByID("ITEM_AMCARC_MAP");
			if (element == null)
			{
				return;
			}

            if (element.CurrentStateID != "ENABLED")
            {
				AdventureAccessibility.PlayAudioTalkByDescriptiveID("_no_map");
                return;
            }

            // Toggles the map: from the map state it goes back, and from navigation it opens the
            // map state; any other current state is left as it is.
            if (defView.StateManager.Current is AdventureView_Default_State_Map)
            {
                ((AdventureView_Default_State_Map)defView.StateManager.Current).CommonBackToPrevious();
            }
            else if (defView.StateManager.Current is AdventureView_Default_State_Navigation)
            {
                defView.ChangeState<AdventureView_Default_State_MapAMCARC>();
            }
        }
		
		protected void hAccessibilityOpenInfo()
        {
            // Clears the character's commands before queuing the command that runs the AMCARC_INFO
            // mini-game logic.
            AdventureLogicUtils.Self.currentCharacterElement.commandManager.StopAllCommands();
            AdventureLogicUtils.Self.currentCharacterElement.commandManager.AddCommandFromScript("AdventureCommand_RunMiniGameLogic", "AMCARC_INFO");
		}

        public void hEnterKeybHandler(Vector3 coords, EvilGuiComponent cmp)
        {
        }
		
        public void hExitKeybHandler(Vector3 coords, EvilGuiComponent cmp)
        {
        }
		
        public void hClickHandler(Vector3 coords, EvilGuiComponent cmp)
        {

        }
	}
}
