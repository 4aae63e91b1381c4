/*
 * One button of the radial action menu. A static factory fills in the parent menu, the action and
 * the slot. Initialize then places the button on an arc based on the menu's direction toward the
 * screen centre, loads on and off textures for the action's icon, and animates the button outward
 * while it grows and fades in. When that entry animation ends, mouse handlers (only when
 * accessibility is off) and an accessibility component are attached; both lead to the same
 * Rollover, Rollout, ClickDown and ClickUp methods. ClickDown hands the action to the acting
 * character's command manager, and ClickUp closes the whole menu through
 * GUIActions.DestroyCurrent, which runs EaseOut on each button before tearing the menu down.
 */
using UnityEngine;
using PelveTec.Accessibiliy;
namespace PelveTec.AdventureEngine.UIs.PC
{
	public class GUIActionButton : GUIGadget
	{

		public ActionLogic logicAction;
		protected string GUIID;
		public GUIActions parentGUI;
		/// <summary>
		/// Slot counted from 0. It is used in the GUI id and picks this button's step along the
		/// arc.
		/// </summary>
		public int index;
		/// <summary>
		/// Number of buttons in the menu. It widens the radius the button travels out to, by 3 per
		/// button.
		/// </summary>
		public int maxIndex = 1;

		protected Texture2D _offTexture;
		protected Texture2D _onTexture;
		protected EvilGuiImageButton _imageButton;
		/// <summary>
		/// Final offset from the panel middle. Initialize sets it, and EaseOut uses it as the
		/// starting point.
		/// </summary>
		protected Vector2 positionDest;

		public AccessibileSelectableAction accessibleScript;

		public GUIActionButton()
		{

		}
		public static GUIActionButton CreateFromLogic(GUIActions parentGUI_, ActionLogic logicAction_, int index, int maxIndex)
		{
			GUIActionButton action = new GUIActionButton();
			action.parentGUI = parentGUI_;
			action.logicAction = logicAction_;
			action.index = index;
			action.maxIndex = maxIndex;
			// Initialize reads parentGUI, logicAction, index and maxIndex, so they must be set
			// before it runs.
			action.Initialize();
			return action;
		}
		public static string GetTextureNameOfAction(ActionLogic logicAction)
		{
			return GetTextureNameOfAction(logicAction.actionID);
		}
		public static string GetTextureNameOfAction(string actionID)
		{

			return AdventureConfig.Self.ui.GetActionIcon(actionID);
		}
		public void Initialize()
		{
			this.GUIID = "GUIActionButton" + this.index;
			// screenCenterDirection comes from Atan2 in radians, so this value lies between -180
			// and 180 degrees.
			float angleContainerAngle = this.parentGUI.screenCenterDirection * Mathf.Rad2Deg;

			// The int cast truncates toward zero, snapping to a multiple of 45: 100 becomes 90 and
			// -100 becomes -90.
			angleContainerAngle = (int)(angleContainerAngle / 45) * 45;

			// Both operands are ints, so the division truncates before 10 is added. Four actions
			// give 180/4 + 10 = 55 degrees per button; three give 70.
			float angleArc = 180 / this.parentGUI.nActions + 10;
			float middleArc = angleArc / 2f;

			// Each button gets its own slice, starting a quarter turn past the snapped angle, and
			// sits at the slice centre. With three actions, index 0 and a snapped 90 degrees give
			// 90 + 0 + 35 + 90 = 215 degrees.
			float finalAngle = (angleContainerAngle + angleArc * index + middleArc + 90) * Mathf.Deg2Rad;
			Vector2 normalizedAngle = new Vector2(Mathf.Cos(finalAngle), Mathf.Sin(finalAngle));

			// The negative factor sends the button out in the opposite direction, 90 plus 3 per
			// button from the middle. Three buttons give a radius of 99.
			this.positionDest = normalizedAngle * -(90 + maxIndex * 3);


			string actionTextureName = GUIActionButton.GetTextureNameOfAction(logicAction);
			this._offTexture = ResourcesManager.Self.LoadGUIActionTexture(actionTextureName + "Off") as Texture2D;
			this._onTexture = ResourcesManager.Self.LoadGUIActionTexture(actionTextureName + "On") as Texture2D;
			// Casting the unit vector gives 0 for any component strictly between -1 and 1, so the
			// button starts on or next to the panel middle. The eases below then move it out.
			this._imageButton = EvilGuiImageButton.create(this.GUIID + ".ActionButton_" + logicAction.actionID, this._offTexture, (int)normalizedAngle.x, (int)normalizedAngle.y, 100, 100, 100, 100, this.parentGUI.container, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
			this._imageButton.setSkin("EmptyImageButton");
			// The x, y, scale and alpha eases all last 0.25 seconds, so the button flies out while
			// growing from 0.2 to full size and full opacity.
			Easing.easeFloat(normalizedAngle.x, this.positionDest.x, 0.25f, EasingType.InOutCubic).setOnEasingProgressFloat(delegate (Easing easing, float val)
			{
				if (this._imageButton != null)
					this._imageButton.x = (int)val;


			});
			Easing.easeFloat(normalizedAngle.y, this.positionDest.y, 0.25f, EasingType.InOutCubic).setOnEasingProgressFloat(delegate (Easing easing, float val)
			{
				if (this._imageButton != null)
					this._imageButton.y = (int)val;


			});
			Easing.easeFloat(0.2f, 1f, 0.25f, EasingType.InOutCubic).setOnEasingProgressFloat(delegate (Easing easing, float val)
			{
				if (this._imageButton != null)
				{
					this._imageButton.gameObject.transform.localScale = Vector3.one * val;
					this._imageButton.setColorBase(new Color(1f, 1f, 1f, val));
				}

			});
			// This linear ease of the same length acts as a timer. Handlers and the accessibility
			// component are attached only after the entry animation ends.
			Easing.easeFloat(0f, 1f, 0.25f, EasingType.Linear).setOnEasingComplete(delegate ()
			{
				if (this._imageButton != null)
				{
					// With accessibility on, no mouse handlers are registered, and the button is
					// driven only by the accessibility events below.
					if (AdventureConfig.AccessibilityToggle == false)
					{
						this._imageButton.registerDelegate("onMouseDown", new EvilGuiComponent.EvilGuiEvent(this.hClickDown));
						this._imageButton.registerDelegate("onMouseUp", new EvilGuiComponent.EvilGuiEvent(this.hClickUp));
						this._imageButton.registerDelegate("onMouseEnter", new EvilGuiComponent.EvilGuiEvent(this.hEnter));
						this._imageButton.registerDelegate("onMouseExit", new EvilGuiComponent.EvilGuiEvent(this.hExit));
					}
					this.accessibleScript = this._imageButton.gameObject.AddComponent<AccessibileSelectableAction>();
					this.accessibleScript.layer = AdventureViewNames.ACCESSIBILITYLAYER_ACTIONS;
					this.accessibleScript.OnSelect += new AccessibleScript.AccessibilityEvent(this.Rollover);
					this.accessibleScript.OnDeSelect += new AccessibleScript.AccessibilityEvent(this.Rollout);
					// Multicast delegates run in subscription order, so an accessible confirm runs
					// ClickDown and then ClickUp: the same pair a mouse press and release produce.
					this.accessibleScript.OnOk += new AccessibleScript.AccessibilityEvent(this.ClickDown);
					this.accessibleScript.OnOk += new AccessibleScript.AccessibilityEvent(this.ClickUp);
					this.accessibleScript.Initialize();

					// Only the first button takes focus, and only when accessibility is on and
					// automation is idle. It is also rolled over and selected as if it were
					// hovered.
					if (index == 0 && AdventureConfig.AccessibilityToggle && AutomationCommandsManager.instance.isBusy == false)
					{
						AccessibilityManager.currentFocusManager.currentTabIndex = 1;
						AccessibilityManager.Self.SetFocus(this.accessibleScript);
						Rollover();
						AdventureViewSelectionManager.Self.Select(this.logicAction);
					}
				}
			});


		}
		/// <summary>
		/// Moves the button back to the panel middle, shrinking and fading it to zero over 0.25
		/// seconds. It does not remove the button.
		/// </summary>
		public void EaseOut()
		{
			Easing.easeFloat(this.positionDest.x, 0, 0.25f, EasingType.InOutCubic).setOnEasingProgressFloat(delegate (Easing easing, float val)
			{
				if (this._imageButton != null)
					this._imageButton.x = (int)val;


			});
			Easing.easeFloat(this.positionDest.y, 0, 0.25f, EasingType.InOutCubic).setOnEasingProgressFloat(delegate (Easing easing, float val)
			{
				if (this._imageButton != null)
					this._imageButton.y = (int)val;

			});
			Easing.easeFloat(1f, 0f, 0.25f, EasingType.InOutCubic).setOnEasingProgressFloat(delegate (Easing easing, float val)
			{
				if (this._imageButton != null)
				{
					this._imageButton.gameObject.transform.localScale = Vector3.one * val;
					this._imageButton.setColorBase(new Color(1f, 1f, 1f, val));
				}


			});

		}
		/// <summary>
		/// Removing a new delegate instance matches on target and method, so these lines detach the
		/// handlers added in Initialize. If the menu closes before the entry timer fires,
		/// accessibleScript is still null and only the GUI is destroyed.
		/// </summary>
		public void Destroy()
		{
			if (accessibleScript != null)
			{
				this.accessibleScript.OnSelect -= new AccessibleScript.AccessibilityEvent(this.Rollover);
				this.accessibleScript.OnDeSelect -= new AccessibleScript.AccessibilityEvent(this.Rollout);
				this.accessibleScript.OnOk -= new AccessibleScript.AccessibilityEvent(this.ClickDown);
				this.accessibleScript.OnOk -= new AccessibleScript.AccessibilityEvent(this.ClickUp);

			}
			EvilGui.instance().destroyGui(this.GUIID);
		}
		public void hClickDown(Vector3 coords, EvilGuiComponent cmp)
		{
			// The adventure UI stays disabled from mouse down until hClickUp turns it back on
			// after ClickUp.
			Adventure.current.ui.enabled = false;
			ClickDown();

		}
		public void hClickUp(Vector3 coords, EvilGuiComponent cmp)
		{
			ClickUp();
			Adventure.current.ui.enabled = true;

		}
		public void hEnter(Vector3 coords, EvilGuiComponent cmp)
		{
			Rollover();

		}
		public void hExit(Vector3 coords, EvilGuiComponent cmp)
		{
			Rollout();

		}
		public void ClickDown()
		{
            // No action fires while the default view is in its dialogue state. The cast assumes
            // the current view is the default view.
            if (((ViewModes.Default.AdventureView_Default)Adventure.current.view).StateManager.Current is ViewModes.Default.AdventureView_Default_State_Dialogue)
            {
                return;
            }



            // The character that performs the action is looked up by the action's sourceID.
            AdventureCharacterLogic logicTarget = (AdventureCharacterLogic)Adventure.current.logic.GetElementByID(logicAction.sourceID);
			// If that character already has a command aimed at the element owning this action, the
			// click is ignored instead of stopping and refiring.
			if (logicTarget.commandManager.HasCommandWithTarget(logicAction.parent.parentElement.Def.ID) == true)
			{
				return;
			}

			logicTarget.commandManager.StopAllCommands();
			logicTarget.commandManager.FireAction(logicAction);
			AdventureAccessibility.PlayBell();
		}
		public void ClickUp()
		{
			AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx("Sfx/blip1"), Vector3.zero, ResourcesManager.Self.sfxVolume);
			// Closes the whole menu with its ease-out, not just this button. ClickUp runs even
			// when ClickDown returned early.
			GUIActions.DestroyCurrent(false);
		}
		public void Rollover()
		{
			// The over texture and over colour are set before the view check, so the highlight
			// still shows when there is no view.
			this._imageButton.setTextureOver(this._onTexture);
			Easing.easeFloat(0f, 1.6f, 0.3f, EasingType.InOutCubic).setOnEasingProgressFloat(delegate (Easing easing, float val)
			{
				if (this._imageButton != null)
					this._imageButton.setColorOver(new Color(1f, 1f, 1f, val));

			});
			if (Adventure.current.view == null)
			{
				return;
			}
			// The selection manager receives both the action and this button.
			Adventure.current.view.selectionManager.Select(this.logicAction);
			GameObjectUtils.FlashFxOn(this._imageButton.gameObject);
			Adventure.current.view.selectionManager.Select(this);
			AdventureAccessibility.PlayActionAudio(logicAction);

		}
		public void Rollout()
		{
			// Only the over colour fades here; the over texture set in Rollover stays.
			Easing.easeFloat(1f, 0f, 0.3f, EasingType.InOutCubic).setOnEasingProgressFloat(delegate (Easing easing, float val)
			{
				if (this._imageButton != null)
					this._imageButton.setColorOver(new Color(1f, 1f, 1f, val));
			});

		}

	}
}
