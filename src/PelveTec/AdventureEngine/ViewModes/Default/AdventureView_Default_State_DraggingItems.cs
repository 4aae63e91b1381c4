/*
 * Runs the view while an inventory item is being dragged toward a target, deciding each frame
 * whether the drag has ended and firing a use-on action when it does. Initialize opens the
 * inventory, scene and mini-game accessibility layers. Update prefixes the hovered-element label
 * with a localized use-on sentence. ManageInput tracks the hovered element and picks the drop rule
 * from currentDraggingMode and the accessibility setup; on a drop it resolves a target and hands
 * it to DropDo. Destroy clears the prefix and the use-on ID that Update sets every frame.
 */
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using UnityEngine.EventSystems;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.Accessibiliy;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureView_Default_State_DraggingItems : AdventureView_Default_State
	{
		/// <summary>
		/// How a drag ends when accessibility is off: MOUSE when the left button is released, KEY
		/// on OK or a left-button release after half a second, and AUTO only after Drop has been
		/// called.
		/// </summary>
		public enum MODE
		{
			MOUSE,
			KEY,
			AUTO
		}

		public AdventureElementLogic currentDraggingItem;
		protected AdventureElementLogic _overElementLogic;
		public MODE currentDraggingMode;
		/// <summary>
		/// Set by Drop and read by ManageInput, where it only survives in AUTO mode without
		/// accessibility, because every other branch overwrites the local copy.
		/// </summary>
		protected bool baseDropped = false;

		/// <summary>
		/// Built by the first Update that has a dragged item and then kept, so the localized lookup
		/// runs once per state instance.
		/// </summary>
		private string useOnSentence = string.Empty;

		public void Drop()
		{
			baseDropped = true;
		}

		#region implemented abstract members of IState

		public override void Initialize ()
		{
			base.Initialize ();
			
			Adventure.current.ui.enabled = true;
			Adventure.current.ui.DestroyGUIActions();
			
			AccessibilityManager.Self.ResetActiveLayers();
			AccessibilityManager.Self.AddActiveLayer(AdventureViewNames.ACCESSIBILITYLAYER_INVENTORY);
            AccessibilityManager.Self.AddActiveLayer(AdventureViewNames.ACCESSIBILITYLAYER_SCENE);
            AccessibilityManager.Self.AddActiveLayer(AdventureViewNames.ACCESSIBILITYLAYER_MINIGAME);

            Adventure.current.ui.GetGUISelectedElement().showMainActionIcon = false;

            AccessibilityManager.currentKeyb.twoTouch = false;
		}
		
		public override void Update ()
		{
			base.Update ();

            AccessibilityManager.Self.SetFocusToFirstOfCurrentLayerIfCurrentFocusIsOutCurrentLayer();
            ManageAccessibilityTouches();

			if(currentDraggingItem != null)
            {
                if (string.IsNullOrEmpty(useOnSentence))
                {
                    useOnSentence = ResourcesManager.Self.GetText(LanguageModes.GetTextLangID(), "UseOnSentence");
                    // The %1 in the localized template is replaced with the lowercase main text of
                    // the dragged item's ID.
                    useOnSentence = useOnSentence.Replace("%1", ResourcesManager.Self.GetMainText(LanguageModes.GetTextLangID(), currentDraggingItem.Def.ID).ToLower());
                }
                Adventure.current.ui.GetGUISelectedElement().textPrefix = useOnSentence + " ";

				// Reset to empty by Destroy, so the use-on ID only holds while this state runs.
				AdventureAccessibility.UseOnElementID = currentDraggingItem.Def.ID;

                // Clears the pointer's action icons on every frame for as long as the drag lasts.
                GUIMousePointer.Self.SetActionIcon(null);
                GUIMousePointer.Self.SetMultipleActionIcon(false);
            }



            Adventure.current.ui.enabled = true;
		}
		
		public override void Destroy ()
		{
			base.Destroy ();

            Adventure.current.ui.GetGUISelectedElement().textPrefix = string.Empty;
			AdventureAccessibility.UseOnElementID = string.Empty;
		}
		
		#endregion 

		#region implemented abstract members of AdventureView_Default_State
		
		public override void ManageInput ()
		{
			_overElementLogic = null;
            AdventureElementViewBehaviour overElementViewBehaviour = null;

            GameObject over = Adventure.current.ui.inputManager.GetOver();
            if(over != null)
            {
                overElementViewBehaviour = over.GetComponent<AdventureElementViewBehaviour>();
                if (overElementViewBehaviour != null)
                {
                    // Hovering over the dragged item itself is ignored, so it never becomes the
                    // hover target or takes focus.
                    if (overElementViewBehaviour.logic != currentDraggingItem)
                    {
                        _overElementLogic = overElementViewBehaviour.logic;
                        AccessibilityManager.Self.SetFocus(overElementViewBehaviour.selectableScript);
                    }
                }
                else
                {

                }
            }

			// Starts from the Drop flag. Only the AUTO case with accessibility off keeps this
			// value, since each other branch below reassigns it.
			bool baseDrop = baseDropped;

            

			if (!AdventureConfig.AccessibilityToggle)
            {
				switch (currentDraggingMode)
                {
				    case MODE.MOUSE:
					    baseDrop = !Input.GetMouseButton(0);
					    break;
				    case MODE.KEY:
                        // An OK press or mouse release only counts once the state has run for half
                        // a second.
                        baseDrop = time > 0.5f && (AccessibilityManager.currentKeyb.OnOk() || Input.GetMouseButtonUp(0));
					    break;
				}
			}
            else if (AdventureMainState_Game.oneStepOfInteractiveNovel
                || AdventureMainState_Game.isInteractiveNovel
                || AdventureLogicUtils.Self.currentSceneElement is AdventureMiniGameLogic)
            {
                // In interactive-novel steps or mini-game scenes under accessibility, the drop
                // happens by itself after one second without any input.
                baseDrop = time > 1f;
            }
            else
            {
                baseDrop = time > 1f && AccessibilityManager.currentKeyb.OnOk();
			}



            if(baseDrop)
            {
                // If nothing is selected yet, the hovered element is selected so the lookup below
                // finds it. With no selection and no hover, the last selected element is used
                // instead.
                if(AdventureViewSelectionManager.Self.selectedLogicElement == null && overElementViewBehaviour != null)
                {
                    overElementViewBehaviour.SelectMe();
                }

                AdventureElementLogic desiredElement = AdventureViewSelectionManager.Self.selectedLogicElement;
                if (desiredElement == null)
                {
                    desiredElement = AdventureViewSelectionManager.Self.lastSelectedElement;
                }
                
                Debug.Log("DROP ON" + desiredElement + "   last=" + AdventureViewSelectionManager.Self.lastSelectedElement + "   of " + currentDraggingItem);

                
                if (currentDraggingItem != null)
                {
                    DropDo(desiredElement);
                }
                else
                {
                    Debug.LogWarning("CURRENT DRAGGING ELEMENT IS NULL!");
                }
			}

            // Escape, or three or more touches under accessibility, aborts the drag back to the
            // main state without firing any use-on action.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                CommonBackToMainState();

				AdventureAccessibility.PlayHelp_Abort();
            }

            if (AdventureConfig.AccessibilityToggle && Input.touches.Length >= 3)
            {
                CommonBackToMainState();

				AdventureAccessibility.PlayHelp_Abort();
            }
		}
		
		#endregion
		
		/// <summary>
		/// Builds a USEON action whose source is the current character, whose parent is the
		/// target's actions and whose only parameter is the dragged item's ID, and fires it. It
		/// then returns to the main state and calls Drop on the state that call returns. A null
		/// target falls back to the dragged item itself. The mini-game state's Drop override
		/// forwards both IDs to the character inventory's DispatchDrop.
		/// </summary>
		public void DropDo(AdventureElementLogic targetLogicElement)
        {
            if (targetLogicElement == null)
            {
                targetLogicElement = this.currentDraggingItem;
            }

			ActionLogic action = new ActionLogic();
            action.actionID = "USEON";
            action.sourceID = AdventureLogicUtils.Self.currentCharacterElement.Def.ID;
            action.parent = targetLogicElement.actions;
            action.parameters = new object[]{this.currentDraggingItem.Def.ID};
            AdventureLogicUtils.Self.currentCharacterElement.commandManager.FireAction(action);

            CommonBackToMainState().Drop(currentDraggingItem.Def.ID, targetLogicElement == null ? string.Empty : targetLogicElement.Def.ID);
		}
	}
}
