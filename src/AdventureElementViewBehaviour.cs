/*
 * Binds a scene GameObject to an adventure logic element and keeps the two in step. Start fetches
 * or adds an AccessibileSelectableElement and hooks its select and deselect events to this class's
 * handlers. Each Update first runs SyncLogic, which looks up the logic by logicElementID once and
 * reads its flag variables. It then runs SyncTransform when the object is not selectable or sits
 * on the scene accessibility layer. The first sync pulls position and rotation from the logic's
 * variables, and later frames push changes back. Selection and clicks go through the selection
 * manager, and Destroy removes the component and the variable subscription.
 */
using System;
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.States;
using PelveTec.Variables;

public class AdventureElementViewBehaviour : MonoBehaviour, IAdventureElementView
{
	//******************************************************************************
	// EVENTS
	//******************************************************************************
	public static bool CHECKLOCALIZATION = false;
	
	/// <summary>
	/// Parameterless signature shared by OnClick and OnSelect.
	/// </summary>
	public delegate void AdventureElementViewBehaviourEvent();
	/// <summary>
	/// Raised at the end of Click, only when the view is not in a dragging-items or dialogue state
	/// and no exception occurred first.
	/// </summary>
	public event AdventureElementViewBehaviourEvent OnClick;
	/// <summary>
	/// Raised by SelectMe after the selection manager has accepted this element.
	/// </summary>
	public event AdventureElementViewBehaviourEvent OnSelect;
	
	//******************************************************************************
	// FIELDS
	//******************************************************************************
	protected AdventureElementLogic _logic = null;
	
	/// <summary>
	/// Key used by SyncLogic to find the logic element; if empty while a logic is already assigned,
	/// SyncLogic fills it from Def.ID.
	/// </summary>
	public string logicElementID;
	/// <summary>
	/// Copied onto the selectable component in Start only when non-empty, so an empty value keeps
	/// that component's own layer.
	/// </summary>
	public string accessibilityLayer;
	
	/// <summary>
	/// When false, Start adds no selectable component and Update syncs the transform on every
	/// frame.
	/// </summary>
	public bool selectable = true;
	
	public AccessibileSelectableElement selectableScript = null;
	
	/// <summary>
	/// Can only be switched on by SyncLogic, which reads the logic variable once; after that,
	/// hTransformSyncUpdate can switch it either way.
	/// </summary>
	public bool disableTransformSync = false;
	/// <summary>
	/// When true, position is neither read from nor written to the logic, but rotation still is.
	/// </summary>
	public bool disablePositionSync = false;
	
	/// <summary>
	/// True until the first SyncTransform pass has copied the stored transform from the logic onto
	/// the object.
	/// </summary>
	protected bool _firstSync = true;

	/// <summary>
	/// Incremented once for each frame in which a changed transform is written back to the logic.
	/// </summary>
	protected int _slowSyncCounter = 0;
	protected int _slowSyncCounterMax = 10;

	/// <summary>
	/// Current and last frame values are compared by IsTransformChanged to decide whether to write
	/// to the logic.
	/// </summary>
	protected Vector3 _currentPosition;
	protected Vector3 _lastPosition;

	protected Vector3 _currentRotation;
	protected Vector3 _lastRotation;

	//******************************************************************************
	// PROPS
	//******************************************************************************	
	public AdventureElementLogic logic
	{
		// Assigning logic directly skips SyncLogic's lookup, so the DisableTransformSync and
		// DisablePositionSync variables are then never read or subscribed.
		get { return _logic; } 
		set { _logic = value; }
	}
	
	//******************************************************************************
	// PUBLIC METHODS
	//******************************************************************************	
	public virtual void Start()
	{
		// The handlers added here are not removed in Destroy; only the component itself is
		// destroyed there.
		if(selectable)
		{
			selectableScript = this.gameObject.GetComponent<AccessibileSelectableElement>();
			if(selectableScript == null)
			{
				selectableScript = this.gameObject.AddComponent<AccessibileSelectableElement>();
			}
			if(!string.IsNullOrEmpty(accessibilityLayer))
			{
				selectableScript.accessibilityLayer = accessibilityLayer;
			}
			selectableScript.OnSelect += hSelect;
			selectableScript.OnDeSelect += hDeselect;
		}
	}
	
	/// <summary>
	/// SyncLogic runs first so _logic is resolved before SyncTransform, which returns early while
	/// it is still null.
	/// </summary>
	public virtual void Update()
	{
		SyncLogic();
		
		if(!selectable) 
		{
			SyncTransform();
		}
		else
		{
			// A selectable element without its component returns here, which also skips the Alt
			// key check below.
			if(selectableScript == null){return;}
					
			if(selectableScript.layer == AdventureViewNames.ACCESSIBILITYLAYER_SCENE) 
			{
				SyncTransform();		
			}	
		}		
	
		// In accessibility mode, pressing either Alt key plays the audio description of the
		// element that is currently selected.
		if(AdventureConfig.AccessibilityToggle && AdventureViewSelectionManager.Self.selectedLogicElement == logic)
		{
			if(Input.GetKeyDown(KeyCode.LeftAlt) || Input.GetKeyDown(KeyCode.RightAlt) || Input.GetKeyDown(KeyCode.AltGr))
			{
				AdventureAccessibility.PlayElementDescription(logic, "AudioTalk");
			}
		}
	}
		
	/// <summary>
	/// Unity's destroy callback delegates to Destroy so the same cleanup also runs when Destroy is
	/// called directly.
	/// </summary>
	public void OnDestroy()
	{
		this.Destroy();		
	}
	
	public void Destroy()
	{	
		if(selectableScript != null)
		{
			UnityEngine.Object.Destroy(selectableScript);
		}
		
		if(_logic != null)
		{
			VariableLogic v = _logic.variables.GetVariable("DisableTransformSync");
			if(v != null)
			{
				v.OnValueChange -= hTransformSyncUpdate;
			}
		}
	}
	
	//******************************************************************************
	// PRIVATE METHODS
	//****************************************************************************** 
	public void SyncLogic()
	{
		// Nothing is resolved until an adventure and its logic exist, so the lookup is retried
		// every frame until then.
		if(Adventure.current == null){return;}// Se non ho l'adventure esco;
		if(Adventure.current.logic == null){return;}// Se non ho l'adventure esco;
		
		if(_logic == null)
		{
			// The lookup runs only while _logic is null, so the flag variables below are read
			// once, at the moment the element is first found.
			if(logicElementID != null)
			{
				_logic = Adventure.current.logic.GetElementByID(logicElementID);

				// The change subscription is added only when the inspector has not already
				// disabled sync, and Destroy removes it again.
				if(!disableTransformSync)
				{
					if(_logic.variables.GetString("DisableTransformSync", "false") == "true")
					{
						disableTransformSync = true;
					}
										
					VariableLogic v = _logic.variables.GetVariable("DisableTransformSync");
					if(v != null)
					{
						v.OnValueChange += hTransformSyncUpdate;
					}
				}
				
				if(!disablePositionSync && _logic.variables.GetString("DisablePositionSync", "false") == "true")
				{
					disablePositionSync = true;
				}
			}
		}
		else
		{
			// Else-branch: a logic assigned from outside gives this view its ID, so later
			// localisation checks and analytics have a key.
			if(String.IsNullOrEmpty( logicElementID ))
			{
				logicElementID = _logic.Def.ID;
			}
		}	
		
		// While the DisableInAccessibleMode variable is "true", the element is re-added as a child
		// of the root element on every frame.
		if(AdventureConfig.AccessibilityToggle && _logic != null)
		{
			if(_logic.variables.GetString("DisableInAccessibleMode", "false") == "true")
			{
				// HIDE VIEW
				Adventure.current.logic.rootElement.AddChild(logic);
			}
		}

		// The missing-translation check below runs only when the static CHECKLOCALIZATION switch
		// is on, and then it logs on every frame.
		if(!CHECKLOCALIZATION){return;}	
		if(String.IsNullOrEmpty(ResourcesManager.Self.GetText(LanguageModes.GetTextLangID(),logicElementID)))
		{
			Debug.LogError("MANCA TRADUZIONE DI ----->"+ logicElementID +"<----");
		}		
	}
		
	/// <summary>
	/// Does nothing until _logic is set, or while transform sync is disabled.
	/// </summary>
	protected void SyncTransform()
	{
		if(_logic == null){return;}
		if(disableTransformSync){return;}
			
		// The first pass reads from the logic; every later pass writes to it.
		if(_firstSync)
		{
			// Any NavMeshAgent on the object is enabled before the stored position is applied.
			NavMeshAgent agent = base.gameObject.GetComponent<NavMeshAgent>();
			if(agent != null)
			{
				agent.enabled = true;
			}
			
			// The current transform values are the defaults, so an element with no stored position
			// variables keeps its scene placement.
			Vector3 pos = transform.position;
			if(!disablePositionSync)
			{
				transform.position = new Vector3(_logic.variables.GetFloat("PositionX",pos.x), _logic.variables.GetFloat("PositionY",pos.y), _logic.variables.GetFloat("PositionZ",pos.z));
			}
			
			// Rotation is restored even when disablePositionSync is set.
			Vector3 rot = transform.rotation.eulerAngles;
			transform.rotation = Quaternion.Euler(new Vector3(_logic.variables.GetFloat("RotationX",rot.x), _logic.variables.GetFloat("RotationY",rot.y), _logic.variables.GetFloat("RotationZ",rot.z)));

			_firstSync = false;		
		}
		else
		{
			// _lastPosition starts at zero, so an object at (1,2,3) counts as changed on its
			// second pass and writes its values to the logic straight away.
			_currentPosition = transform.position; 

			_currentRotation = transform.rotation.eulerAngles;
			// The variables are written only on frames where the transform moved, not on every
			// Update.
			if(IsTransformChanged())
			{
				if(!disablePositionSync)
				{
					_logic.variables.SetFloat("PositionX", _currentPosition.x);
					_logic.variables.SetFloat("PositionY", _currentPosition.y);
					_logic.variables.SetFloat("PositionZ", _currentPosition.z);
				}
				
				_currentRotation = transform.rotation.eulerAngles;
				_logic.variables.SetFloat("RotationX", _currentRotation.x);
				_logic.variables.SetFloat("RotationY", _currentRotation.y);
				_logic.variables.SetFloat("RotationZ", _currentRotation.z);
				
				
				_slowSyncCounter++;
			}
			
			// These are stored on every pass, whether or not anything changed, so the next frame
			// compares with this one.
			_lastPosition = _currentPosition;
			_lastRotation = _currentRotation;
		}
	}
	
	/// <summary>
	/// Uses Unity's Vector3 inequality, which treats differences below a tiny tolerance as equal.
	/// </summary>
	public bool IsTransformChanged()
	{
		return _currentPosition != _lastPosition || _currentRotation != _lastRotation;
	}

	//******************************************************************************
	// FUNCTIONS : HANDLERS
	//****************************************************************************** 
	public void hSelect()
	{	
		// A select event from the accessibility component counts only while the input manager
		// reports the pointer over this object.
		if(Adventure.current.ui.inputManager.IsOver(this.gameObject))
		{
			SelectMe();
		}
	}
	
	/// <summary>
	/// Clears the selection only if this element is still the selected one, so deselecting a stale
	/// view does not drop another element's selection.
	/// </summary>
	public void hDeselect()
	{
		if(AdventureViewSelectionManager.Self.selectedLogicElement == logic)
		{
			AdventureViewSelectionManager.Self.Select(null);
		}		
	}
		
	/// <summary>
	/// Any exception is caught and logged, so a failed selection never propagates to the caller.
	/// </summary>
	public void SelectMe()
	{
		try
		{
			// With the inventory shown and accessibility off, points near the top edge are ignored
			// because the inventory covers that area.
			if(!Adventure.current.ui.GetGUIInventory().isHidden && !AdventureConfig.AccessibilityToggle)
			{
				Debug.Log("IGNORA GLI OGGETTI IN SCENA SOTTO L'INVENTARIO");
				// Mouse y counts up from the bottom of the screen: on a 768-pixel screen, y = 700
				// gives 68 < 128, so the selection is skipped.
				int overflowHeight = 128;
				if(PelveTec.AdventureEngine.UIs.PC.GUIGadget.IsSmall()) {
					overflowHeight = 60;
				}
				
				if((Screen.height - Input.mousePosition.y) < overflowHeight)
				{
					return;
				}
			}
			
			AdventureViewSelectionManager.Self.Select(logic);	
			if(OnSelect != null){
				OnSelect();
			}	
		}
		catch (Exception e)
		{
			Debug.LogError("AEVB ERROR ON SELECT=" + e);
		}		
	}
	
	/// <summary>
	/// Disabled components and missing adventure or view make the click a no-op before analytics
	/// are recorded.
	/// </summary>
	public void Click()
	{
		if(!this.enabled){return;}
		if(Adventure.current == null){return;}
		if(Adventure.current.view == null){return;}
		
		Debug.Log(AdventureViewSelectionManager.Self.selectedObject);
		
		AdventureAnalytics.Self.ClickOn(logicElementID);
		
		try
		{
			AdventureView_Default view =  (AdventureView_Default)Adventure.current.view;
			IState currentState = view.StateManager.Current;
			
			// Clicks during item dragging or dialogue are ignored, and OnClick is not raised
			// either.
			if(currentState is AdventureView_Default_State_DraggingItems ||
				currentState is AdventureView_Default_State_Dialogue 
				)
			{
				// do nothing
			}
			else
			{
				// In accessibility mode the action GUI opens only if the selection manager's
				// selected object is already this logic.
				if(logic.actions.GetAllActions().Count > 0)
				{
					if(AdventureConfig.AccessibilityToggle)
					{
						Debug.Log(AdventureViewSelectionManager.Self.selectedObject +" === "+logic);
						if(AdventureViewSelectionManager.Self.selectedObject == logic)
						{	
							OpenActionGUI();
						}
					}
					else
					{						
						OpenActionGUI();
					}
				}	
				
				if(logic == AdventureLogicUtils.Self.currentCharacterElement)
				{
				
				}
				else
				{
					// Clicking anything other than the current character or an item in that
					// character's inventory hides the inventory.
					if(logic.parent != AdventureLogicUtils.Self.currentCharacterElement.inventory)
					{
						Adventure.current.ui.GetGUIInventory().Hide();
					}
				}
				
				if(OnClick != null){
					OnClick();
				}
					
			}		
		}
		catch (Exception e)
		{
			Debug.LogError("AEVB ERROR ON CLICK=" + e+ " "+logicElementID);
		}		
	}
	
	/// <summary>
	/// Opens nothing unless the current character's command manager holds only move-to commands.
	/// </summary>
	public void OpenActionGUI()
	{
		if(!AdventureLogicUtils.Self.currentCharacterElement.commandManager.HasOnlyCommandsOfType<AdventureCommand_MoveToLogic>())
		{
			return;
		}
		
		Adventure.current.ui.CreateGUIActions(this.logic);
		
		// With one action and accessibility off, the GUI is created but the view stays in its
		// state; two or more actions, or accessibility with no mini-game running, switch to action
		// navigation.
		if(
			(logic.actions.GetAllActions().Count > 1)
			||
			(
			AdventureConfig.AccessibilityToggle
			&& MiniGame.current == null // Check needed if is cutscene
			)
		){
			AdventureView_Default view =  (AdventureView_Default)Adventure.current.view;
			view.ChangeState<AdventureView_Default_State_ActionsNavigation>();
		}
	}
	
	/// <summary>
	/// Only logs the drop.
	/// </summary>
	public void Drop()
	{
		Debug.Log("DROPPED ON " + logic);
	}
	
	/// <summary>
	/// Subscribed to the logic's DisableTransformSync variable in SyncLogic.
	/// </summary>
	public void hTransformSyncUpdate(object oldValue, object newValue)
	{
		Debug.Log("CHANGED");
		
		string val = "" + newValue;
		// Only the exact text "true" disables sync; null becomes "" and "True" differs by case, so
		// both re-enable it.
		disableTransformSync = (val == "true")?true:false;
	}
}
