/*
 * Builds and owns the radial action menu for one adventure element, keeping the open menu in a
 * static field. CreateFromLogic closes any current menu at once. Initialize then places a panel at
 * the clamped pointer position, lists the current character's visible actions, and creates one
 * GUIActionButton per action, or fires a lone action directly without showing a menu. A button's
 * ClickUp or a state change of the element starts the animated Destroy, which eases the buttons
 * out and calls DestroyImmediate after 0.25 seconds. An instance counter keeps that delayed
 * teardown from touching a newer menu.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PelveTec.AdventureEngine.UIs.PC
{
	public class GUIActions : GUIGadget, IGUI, IGUIActions
	{
		public AdventureElementLogic logicElement;
		protected string GUIID;
		public EvilGuiPanel container;

		protected List<ActionLogic> _actionLogics;
		protected List<GUIActionButton> _actionsButtons = new List<GUIActionButton>();

		protected static GUIActions _lastGUIActions;

		public float screenCenterDirection;

		protected static int instanceCount = 0;
		static int nInstance = 0;
		int thisNInstance;

		public GUIActions()
		{

		}

		public static GUIActions current { get { return _lastGUIActions; } }
		public static GUIActions CreateFromLogic(AdventureElementLogic logicElement_)
		{
			DestroyCurrent(true);

			// An element with no action list gets no menu, and the previous menu is already gone.
			if (logicElement_.actions == null)
				return null;
			// The static field is set before Initialize runs. If Initialize fires a lone action,
			// that closes this same menu, and CreateFromLogic then returns null.
			_lastGUIActions = new GUIActions();
			_lastGUIActions.logicElement = logicElement_;
			_lastGUIActions.Initialize();

			return _lastGUIActions;

		}

		public static void DestroyCurrent(bool immediate)
		{
			if (_lastGUIActions != null)
			{
				if (immediate)
				{
					_lastGUIActions.DestroyImmediate();
				}
				else
				{
					_lastGUIActions.Destroy();
				}

				_lastGUIActions = null;
			}

		}

		public int nActions { get { return _actionLogics.Count; } }
		public void Initialize()
		{
			// The counter gives each menu its own panel id and lets DestroyImmediate tell whether
			// this menu is still the newest.
			nInstance++;
			GUIID = "GUIActionContainer" + nInstance;
			thisNInstance = nInstance;
			Vector2 normalizedMousePosition = Adventure.current.ui.inputManager.Position;


			// Clamping keeps the panel on screen: at 1920x1080, a pointer at (50, 900) becomes
			// (100, 880).
			normalizedMousePosition.x = Mathf.Clamp(normalizedMousePosition.x, 100, Screen.width - 200);
			normalizedMousePosition.y = Mathf.Clamp(normalizedMousePosition.y, 100, Screen.height - 200);
			// Angle in radians from the screen centre toward the clamped pointer. In that example
			// atan2(340, -860) is about 158 degrees, which the buttons snap to 135.
			this.screenCenterDirection = Mathf.Atan2(normalizedMousePosition.y - Screen.height / 2f, normalizedMousePosition.x - Screen.width / 2f);

			int buttonSize = 64 * 4;
			// y is flipped into top-down GUI coordinates, and the panel corner is placed half a
			// panel up and to the left so the 256-wide panel is centred on the point.
			_position = new Vector2(normalizedMousePosition.x, Screen.height - normalizedMousePosition.y);
			this.container = EvilGuiPanel.create(GUIID + ".Panel", (int)_position.x - buttonSize / 2, (int)_position.y - buttonSize / 2, buttonSize, buttonSize, null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
			this.container.setSkin("EmptyContainer");

			string idCharacterElement = AdventureLogicUtils.Self.currentCharacterElement.Def.ID;
			_actionLogics = this.logicElement.actions.GetAllActionForSourceWithoutHidden(idCharacterElement);

			// A lone action fires at once when accessibility is off or a minigame is running. A
			// temporary button is created, clicked and destroyed, and its ClickUp closes this
			// menu.
			if (_actionLogics.Count == 1 && (!AdventureConfig.AccessibilityToggle || MiniGame.current != null))
			{
				GUIActionButton lonely = GUIActionButton.CreateFromLogic(this, _actionLogics[0], 1, 1);
				lonely.ClickDown();
				lonely.ClickUp();
				lonely.Destroy();
				return;
			}
			AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx("Sfx/short_whoosh1"), Vector3.zero, ResourcesManager.Self.sfxVolume);

			foreach (ActionLogic action in _actionLogics)
			{

				// Each button's index is the count so far, giving 0 to n-1, with n passed as
				// maxIndex.
				this._actionsButtons.Add(GUIActionButton.CreateFromLogic(this, action, this._actionsButtons.Count, this._actionLogics.Count));

			}
			// Any state change of the element closes the menu with its animation.
			logicElement.OnStateChange += new AdventureElementLogic.AdventureElementLogicEvent(hLogicElementStateChange);


		}

		public void hLogicElementStateChange(AdventureElementLogic element, object args)
		{
			if (this.logicElement != null)
			{ logicElement.OnStateChange -= new AdventureElementLogic.AdventureElementLogicEvent(hLogicElementStateChange); }
			DestroyCurrent(false);
		}
		public void Destroy()
		{
			if (this.logicElement != null)
			{ logicElement.OnStateChange -= new AdventureElementLogic.AdventureElementLogicEvent(hLogicElementStateChange); }
			foreach (GUIActionButton button in this._actionsButtons)
			{
				button.EaseOut();

			}
			Easing.easeFloat(0, 1, 0.25f, EasingType.Linear).setOnEasingComplete(delegate ()
			{
				DestroyImmediate();
			});
			// A menu with a single action was never shown, so it closes without the whoosh.
			if (this._actionLogics.Count != 1)
			{
				AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx("Sfx/short_whoosh2"), Vector3.zero, ResourcesManager.Self.sfxVolume);

			}

		}

		public void DestroyImmediate()
		{
			if (this.logicElement != null)
			{ logicElement.OnStateChange -= new AdventureElementLogic.AdventureElementLogicEvent(hLogicElementStateChange); }

			// button GUIIDs are shared by index with a newer menu; this panel's destroy takes its own buttons
			if (thisNInstance == nInstance)
			{
				foreach (GUIActionButton button in this._actionsButtons)
				{
					button.Destroy();
				}
			}
			EvilGui.instance().destroyGui(this.GUIID);
			// When an older menu's delayed teardown runs, the static field keeps pointing at the
			// newer menu.
			if (thisNInstance == nInstance)
			{ _lastGUIActions = null; }
		}
		protected override void UpdatePosition()
		{
			base.UpdatePosition();
			// Clamps the position stored by the base setter and moves the panel corner to it.
			_position.x = Mathf.Clamp(this._position.x, 100, Screen.width - 200);
			_position.y = Mathf.Clamp(this._position.y, 100, Screen.height - 200);
			container.x = (int)_position.x;
			container.y = (int)_position.y;
		}
	}
}
