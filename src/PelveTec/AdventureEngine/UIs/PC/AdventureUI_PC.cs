/*
 * Implements the PC adventure UI: it runs itself as a process, owns the input and accessibility
 * services it registers, and each frame updates them and forwards input to the current view. Most
 * members are thin factories over the static Create, current and DestroyCurrent of each GUI class.
 * Custom components are loaded from configuration keyed by key, then instantiated per groupID and
 * destroyed per group or by type.
 */
using System;
using System.Collections.Generic;
using PelveTec.Processes;
using PelveTec.Inputs;
using UnityEngine;
using System.Linq;

namespace PelveTec.AdventureEngine.UIs.PC
{
	public class AdventureUI_PC : IAdventureUI, IProcess
	{
		protected Adventure _parentAdventure;

		protected IInputManager _inputManager;

		protected PelveTec.Accessibiliy.IAccessibilityManager _accessibilityManager;

		protected AdventureElementLogic _overElementLogic;

		protected bool _enabled = true;

		protected Dictionary<string, CustomComponentConfig> _customComponentsType = new Dictionary<string, CustomComponentConfig>();

		protected Dictionary<string, List<IGUI>> _customComponentsInstance = new Dictionary<string, List<IGUI>>();

		public Adventure parentAdventure
		{
			get
			{
				return this._parentAdventure;
			}
			set
			{
				this._parentAdventure = value;
			}
		}

		public IInputManager inputManager
		{
			get
			{
				return this._inputManager;
			}
		}

		public bool ignorePause
		{
			get
			{
				return false;
			}
		}

		public bool enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
			}
		}

		/// <summary>
		/// Must run before Update, which dereferences both services.
		/// </summary>
		public virtual void Initialize()
		{
			ApplicationManager.current.Run(this);
			this._inputManager = (ApplicationManager.current.Services.Add<IInputManager>(new InputManagerPC()) as IInputManager);
			this._accessibilityManager = (ApplicationManager.current.Services.Add<PelveTec.Accessibiliy.IAccessibilityManager>(new PelveTec.Accessibiliy.AccessibilityManager()) as PelveTec.Accessibiliy.IAccessibilityManager);
			GUIMousePointer.Self.WakeUp();
		}

		/// <summary>
		/// The services are updated even while disabled or without a camera; only the view's input
		/// handling is gated.
		/// </summary>
		public virtual void Update()
		{
			this._inputManager.Update();
			this._accessibilityManager.Update();
			if(Camera.main == null)return;

			if (!enabled)return;
			
			if (Adventure.current.view == null) return;
			Adventure.current.view.ManageInput();
		}

		/// <summary>
		/// Both managers are nulled, so Update must not run after this.
		/// </summary>
		public virtual void Destroy()
		{
			ApplicationManager.current.Services.Remove(this._inputManager);
			ApplicationManager.current.Services.Remove(this._accessibilityManager);
			this._inputManager = null;
			this._accessibilityManager = null;
		}

		public IGUIActions CreateGUIActions(AdventureElementLogic logicElement_)
		{
			return GUIActions.CreateFromLogic(logicElement_);
		}

		public IGUIActions GetGUIActions()
		{
			return GUIActions.current;
		}

		public void DestroyGUIActions()
		{
			GUIActions.DestroyCurrent(false);
		}

		public IGUIInventory CreateGUIInventory()
		{
			return GUIInventory.Create();
		}

		public IGUIInventory GetGUIInventory()
		{
			// Returns whatever Create left as current; the same pattern is used by the other Get
			// methods.
			if (GUIInventory.current == null)
			{
				this.CreateGUIInventory();
			}
			return GUIInventory.current;
		}

		public void DestroyGUIInventory()
		{
			GUIInventory.DestroyCurrent();
		}

		public IGUIItemZoom CreateGUIItemZoom(string itemID)
		{
			return GUIItemZoom.Create(itemID);
		}

		public IGUITalk CreateGUITalk()
		{
			return GUITalk.Create();
		}

		public void DestroyGUITalk()
		{
			GUITalk.DestroyCurrent();
		}

		public IGUIMultipleAnswers CreateGUIMultipleAnswers()
		{
			return GUIMultipleAnswers.Create();
		}

		public void DestroyGUIMultipleAnswers()
		{
			GUIMultipleAnswers.DestroyCurrent();
		}

		public IGUISelectedElement GetGUISelectedElement()
		{
			return GUISelectedElement.Self;
		}

		public IGUITextCommandInput CreateGUITextCommandInput()
		{
			return GUITextCommandInput.Create();
		}

		public IGUITextCommandInput GetGUITextCommandInput()
		{
			if (GUITextCommandInput.current == null)
			{
				this.CreateGUITextCommandInput();
			}
			return GUITextCommandInput.current;
		}

		public IGUIDialogueTextCommandInput CreateGUIDialogueTextCommandInput()
		{
			return GUIDialogueTextCommandInput.Create();
		}

		public IGUIDialogueTextCommandInput GetGUIDialogueTextCommandInput()
		{
			if (GUIDialogueTextCommandInput.current == null)
			{
				this.CreateGUIDialogueTextCommandInput();
			}
			return GUIDialogueTextCommandInput.current;
		}

		public IGUIPause CreateGUIPause()
		{
			return GUIPause.Create();
		}

		public void DestroyGUIPause()
		{
			GUIPause.DestroyCurrent();
		}

		public void ShowHint(string guigadgeID, string text, Vector3 pos2D){
			// pos2D.y counts from the screen bottom and the label's y from the top, hence the
			// flip.
			EvilGuiLabel _label = EvilGuiLabel.create("HINT."+guigadgeID, text, (int)pos2D.x, Screen.height - (int)pos2D.y, null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
			_label.setSkin("HintLabel");

			// The hint rises 100 pixels over 2 seconds while fading over 2.5, then removes itself.
			Easing.easeFloat(_label.y, _label.y - 100, 2f, EasingType.InOutCubic).setOnEasingProgressFloat(delegate(Easing es, float val){
				if (_label != null){
					_label.y = (int)val;
				}
			});

			Easing.easeFloat(1.0f, 0.0f, 2.5f, EasingType.InOutCubic).setOnEasingProgressFloat(delegate(Easing es, float val){
				if (_label != null){
					_label.setColor(new Color(1f, 1f, 1f, val));
				}
			}).setOnEasingComplete(delegate{
				if (_label != null){
					EvilGui.instance().destroyGuiComponent("HINT", _label.name);
				}
			});
		}

		/// <summary>
		/// Loads the custom component configurations from the AdventureConfig.
		/// </summary>
		public void LoadCustomComponents()
		{
			CustomComponentConfig[] cusotmComponentsConfig = AdventureConfig.Self.ui.CustomComponentsConfig;
			if (cusotmComponentsConfig == null){
				return;
			}

			foreach (CustomComponentConfig customComponentConfig in cusotmComponentsConfig){
				// A later entry with the same key replaces the earlier one, and repeated loads
				// merge rather than clear.
				_customComponentsType[customComponentConfig.key] = customComponentConfig;
			}
		}

		/// <summary>
		/// Calling twice for a group adds a second set of instances next to the first. A type that
		/// does not implement IGUI is added as null by the as cast.
		/// </summary>
		public void ActivateCustomComponents(string groupID)
		{			
			if (!this._customComponentsInstance.ContainsKey(groupID))
			{
				this._customComponentsInstance[groupID] = new List<IGUI>();
			}

			foreach (CustomComponentConfig config in _customComponentsType.Values)
			{
				if (config.groupID == groupID)
				{
					if (config.ignoreInAccessibilityMode && AdventureConfig.AccessibilityToggle){
						continue;
					}

					if (config.ignoreInInteractiveNovel && AdventureMainState_Game.isInteractiveNovel){
						continue;
					}

					this._customComponentsInstance[groupID].Add(Activator.CreateInstance(config.type) as IGUI);
				}
			}
		}

		public void DestroyCustomCompoments(string groupID)
		{
			if (!this._customComponentsInstance.ContainsKey(groupID))
			{
				this._customComponentsInstance[groupID] = new List<IGUI>();
			}
			// Creating the empty list first lets a group that was never activated pass through
			// without a missing-key error.
			foreach (IGUI current in this._customComponentsInstance[groupID])
			{
				current.Destroy();
			}
			this._customComponentsInstance[groupID] = new List<IGUI>();
		}

		public void DestroyCustomComponentOfType<T>(string groupID) where T : IGUI
		{
			if (!this._customComponentsInstance.ContainsKey(groupID))
			{
				return;
			}
			// Iterates a copy so removing from the live list does not break the enumerator; every
			// instance of T or a subtype goes, while null entries fail the is test and stay.
			List<IGUI> list = new List<IGUI>(this._customComponentsInstance[groupID]);
			using (List<IGUI>.Enumerator enumerator = list.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IGUI current = enumerator.Current;
					if (current is T)
					{
						current.Destroy();
						this._customComponentsInstance[groupID].Remove(current);
					}
				}
			}
		}
	}
}
