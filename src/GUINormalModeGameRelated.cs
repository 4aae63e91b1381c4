/*
 * Builds four pieces of the normal-mode game HUD: a back button that leaves an
 * InteractiveBackGround mini game, a watcher that counts narrative elements in state ON, a
 * gods-help button with a cooldown shader and a counter badge, and an accessibility helper that
 * reads out scene descriptions and help. Each class creates its own helper GameObject and adds an
 * UpdaterScript to it; that component's OnUpdate event drives the instance's Update, and Destroy
 * tears the helper object down again. Most of the state they work from is shared and static:
 * AdventureConfig, AdventureMainState_Game, AdventureLogicUtils.Self and the static N_NOTIFY
 * counter.
 */
using System;
using System.Collections.Generic;

using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.Events;

using UnityEngine;

/// <summary>
/// Game-bar button shown during mini games; clicking it, pressing OnOk in accessibility navigation,
/// or pressing Escape when AccessibilityToggle is on all lead to hIconClick.
/// </summary>
public class EymerichGUIMiniGameBar_BackIcon : EymerichGUIGameBar_Button
{
	
	// ********************************************************************
	// Constructor(s)
	public EymerichGUIMiniGameBar_BackIcon():base()
	{
		// The helper object is created before the icon so that Update is hooked up from the start;
		// Update is what advances _time.
		_goTempBack = new GameObject("zzTEMPBACK");
		_goTempBack.AddComponent<UpdaterScript>().OnUpdate += this.Update;

		// The icon is created and then enabled, so it becomes clickable as soon as construction
		// finishes.
		CreateIcon();
		EnableIcon();
	}
	
	// ********************************************************************
	// Methods(work/helper)
	//	
	protected AdventureElementLogic itemElement;
	protected string GUIID = "MGBackIcon";
	private GameObject _goTempBack;
	
	// ------ GENERAL
	public override string GetLabel()
	{
		return ResourcesManager.Self.GetText(LanguageModes.GetTextLangID(), "back");
	}
	
	public override string GetAudioID()
	{
		return "842";
	}
	
	/// <summary>
	/// Seconds accumulated from Time.deltaTime across Update calls; hIconClick ignores clicks until
	/// it reaches 1.
	/// </summary>
	float _time;
	// ------ CYCLE 
	public override void Update()
	{
		base.Update();

		// INPUT ESC se non lo gestisco qui non viene gestito da nessuno
		if (AdventureConfig.AccessibilityToggle)
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				hIconClick();
			}


			
			// This line sits outside both ifs, so _time grows on every Update whether or not the
			// accessibility toggle is on.
			_time+=Time.deltaTime;
		
	}
	
	/// <summary>
	/// Removes the icon's GUI component and the helper object, then nulls icon; EnableIcon treats a
	/// null icon as a signal to rebuild it.
	/// </summary>
	public override void Destroy()
	{
		if (icon != null)
		{
			EvilGui.instance().destroyGuiComponent(GUIID, icon.name);
			GameObject.Destroy(_goTempBack);
			icon = null;
		}
	}


	// **** METHODS
	public void CreateIcon()
	{
		Texture2D txt = ResourcesManager.Self.LoadGUICustomTexture("backIcon") as Texture2D;
		
		// ICON
		int xO = 0;
		// In interactive-novel mode the icon is shifted by one icon width plus 4 pixels, relative
		// to the right edge, to leave room for another button.
		if (AdventureMainState_Game.isInteractiveNovel)
			xO = SIZEFIX + 4;
		icon = EvilGuiImageButton.create(GUIID + ".backIcon", txt, xO - OFFSETX, 0, SIZEFIX, SIZEFIX, SIZEFIX, SIZEFIX, null, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Right);
		icon.setSkin("EmptyImageButton");

	}
	
	/// <summary>
	/// Greys out the icon without destroying it: it drops the mouse delegates and the accessibility
	/// component, then tints the icon with Color.white/2, which halves alpha as well as RGB.
	/// </summary>
	public void DisableIcon()
	{
		icon.deregisterAllDelegates();

		var accScript = icon.gameObject.GetComponent<AccessibleSelectableGUIComponent>();
		if (accScript != null)
			MonoBehaviour.Destroy(accScript);

		// EnableIcon restores the tint to full white.
		GameObjectUtils.SetColorOfGameObjectRecursive(Color.white/2, icon.gameObject.transform);
		
	}

	/// <summary>
	/// Can be called after DisableIcon or Destroy. A missing icon is recreated first, then the
	/// delegates are registered again.
	/// </summary>
	public void EnableIcon()
	{
		if (icon == null)
			CreateIcon();
		
		icon.registerDelegate("onMouseEnter", hIconOver);
		icon.registerDelegate("onMouseExit", hIconOut);
		icon.registerDelegate("onMouseUp", hClickUp);

		// The accessible selectable is added only while AccessibilityToggle is off; while it is
		// on, Update's Escape handling gives keyboard access instead.
		if (!AdventureConfig.AccessibilityToggle)
		{
			var accScript = icon.gameObject.AddComponent<AccessibleSelectableGUIComponent>();
			accScript.layerPreset = AdventureViewNames.ACCESSIBILITYLAYER_MINIGAME;
			accScript.OnOk += hIconClick;
		}
		
		GameObjectUtils.SetColorOfGameObjectRecursive(Color.white, icon.gameObject.transform);
		
	}
	
	
	
	public void hClickUp(Vector3 coords, EvilGuiComponent cmp){
		hIconClick();
	}
	
	public void hIconClick()
	{
		// Acts as a guard against an early click: a press 0.4 s after construction, for example,
		// is ignored.
		if (_time<1)
			return;

		// Assicurati che non ci siano comandi avviati 
		AdventureLogicUtils.Self.currentCharacterElement.commandManager.StopAllCommands();
		
		// Character commands are already stopped at this point, even when no mini game is running
		// and the method returns here.
		if (MiniGame.current == null)
			return;
		if(MiniGame.current is InteractiveBackGround){
			// Before exiting, the mini game's ignorePlaceHolderFromOnBackToLastScene value is
			// copied onto the character, which affects where the character is placed back in the
			// previous scene.
			AdventureLogicUtils.Self.currentCharacterElement.dontPutOnPlaceHolderFrom = MiniGame.current.ignorePlaceHolderFromOnBackToLastScene;
			((InteractiveBackGround)MiniGame.current).Exit();
		}
	}

}




/**
 *		Classe che si occupa di gestire il notificatore di un' informazione narrativa di diario.
 *		Viene istanziato già da richiesta in EymerichGUIGameBarArrangerNormalMode
 * 		Il codice non è pulito.
 * 
 * 
 * 		Un' informazione narrativa e tale qndo si trova nell' AdventureElementsContainer.xml tra i figli dell' Element con ID NARRATIVE_CONTAINER
 * 
 */
public class EymerichGUINarrativeInfoNotifier : IGUI
{
	/// <summary>
	/// Static, so the latest count of ON narrative items can be read without holding a notifier
	/// instance.
	/// </summary>
	public static int N_NOTIFY =0;
	private static string CONTAINER_ELEMENT_ID = "NARRATIVE_CONTAINER";
	private static string GAME_OBJECT_NAME = "NarrativeInfoNotifier";
	
	// ********************************************************************
	// Properties(set/get)
	//	
	protected Vector2 _position;
	public Vector2 position
	{
		get { return _position; }
		set
		{
			_position = value;
		}
	}



	// ********************************************************************
	// Constructor(s)
	public EymerichGUINarrativeInfoNotifier()
	{
		
		// CONTAINER
		infoContainer = Adventure.current.logic.GetElementByID(EymerichGUINarrativeInfoNotifier.CONTAINER_ELEMENT_ID);
		
		//Listen to state change of childs of the container
		StartListenInfoChanges();
		
		// GAME OBJECT (used for performing some checking in the update() method
		go = new GameObject(GAME_OBJECT_NAME);
		go.AddComponent<UpdaterScript>().OnUpdate += this.Update;
	}
	
	
	// ********************************************************************
	// Methods(work/helper)
	//	
	// ------ GENERAL
	public virtual string GetLabel()
	{
		return "NARRATIVE NOTIFIER";
	}
	
	public virtual string GetAudioID()
	{
		return string.Empty;
	}
	
	
	
	// ------ CYCLE 
	public void Update()
	{
		if(Adventure.current.view == null)
		{
			return;
		}
		
		if (infoContainer == null)
			return;
		
		// The cast result can be null; in that case the "is" check below is false, and the state
		// is treated as not navigation.
		var currentState = ((AdventureView)Adventure.current.view).StateManager.Current as AdventureView_Default_State;
		
		// Counting is skipped while the view is outside navigation, automation is busy, or the
		// character still has queued commands, unless _forceShow is set.
		if (!(currentState is AdventureView_Default_State_Navigation)
		    ||	AutomationCommandsManager.instance.isBusy
		    ||	AdventureLogicUtils.Self.currentCharacterElement.commandManager.childs.Count>0)
			
		{
			if (!_forceShow)
			{
				// _notifyTimer is set to 100 while counting is suppressed; hInfoStateChange sets
				// it back to 0 when an item turns ON.
				_notifyTimer = 100;
				return;
			}
		}
		
		// A new list is built on every counted pass, so N_NOTIFY always equals the number of
		// children whose CurrentStateID is exactly "ON" at that moment.
		infoON = new List<AdventureElementLogic>();
		//Search for info state ON 
		foreach (AdventureElementLogic childElement in infoContainer.childs)
		{
			if (childElement.CurrentStateID == "ON")
				infoON.Add(childElement);
		}
		
		EymerichGUINarrativeInfoNotifier.N_NOTIFY = infoON.Count;
		if (infoON.Count <=0)
		{
			return;
		}		
	}

	protected GameObject go;
	protected bool _forceShow=false;
	protected float _notifyTimer=0;
	
	protected List<AdventureElementLogic> infoON = new List<AdventureElementLogic>();
	protected AdventureElementLogic infoContainer;
	
	/// <summary>
	/// Unsubscribes from the narrative children first. It then clears infoON and detaches Update
	/// from the helper object before destroying that object.
	/// </summary>
	public void Destroy()
	{
		StopListenInfoChanges();
		infoON = new List<AdventureElementLogic>();
		infoON = null;
		if (go!=null)
			go.GetComponent<UpdaterScript>().OnUpdate -= this.Update;
		UnityEngine.Object.Destroy(go);
	}
	
	// ------ EVENTS INTERFACE	
	public void StartListenInfoChanges()
	{
		if (Adventure.current == null)
			return;
		if (Adventure.current.logic == null)
			return;
		// The container is looked up again instead of using infoContainer, so this also works when
		// called apart from the constructor.
		AdventureElementLogic container = Adventure.current.logic.GetElementByID(EymerichGUINarrativeInfoNotifier.CONTAINER_ELEMENT_ID);
		if (container == null)
			return;
		
		// Only the children present at call time get the handler; children added to the container
		// later are not watched.
		foreach (AdventureElementLogic childElement in container.childs)
		{
			childElement.OnStateChange += this.hInfoStateChange;	
		}
	}
	
	public void StopListenInfoChanges()
	{
		// Se tolgo la listen mentre fa il caricamento casca il mondo!
		if (Adventure.current == null)
			return;
		if (Adventure.current.logic == null)
			return;
		AdventureElementLogic container = Adventure.current.logic.GetElementByID(EymerichGUINarrativeInfoNotifier.CONTAINER_ELEMENT_ID);
		if (container == null)
			return;
		
		foreach (AdventureElementLogic childElement in container.childs)
		{
			childElement.OnStateChange -= this.hInfoStateChange;	
		}
	}

	// ####################### HANDLERS #######################
	public void hInfoStateChange(AdventureElementLogic elementLogic, object args)
	{
		// Only a change into "ON" matters; changes into any other state leave _notifyTimer as it
		// is.
		if (elementLogic.CurrentStateID == "ON")
		{
			this._notifyTimer =0;
		}
	}
}


/// <summary>
/// Gods-help button: a click advances the interactive novel by one step, a shader shows the
/// cooldown, and when god help is decrementable a red badge shows the remaining count.
/// </summary>
public class EymerichGUIPointsNotifier : EymerichGUIGameBar_Button
{
	protected const int SIZE = 64;
	protected const int ICONY = 0;
	protected string GUIID = "CroceDivina";

	// ********************************************************************
	// Constructor(s)
	public EymerichGUIPointsNotifier():base()
	{
		shaderCooldown = Shader.Find("JALVAVO/EVILGUI_MobileCoolDown");
		
		Texture2D txt = ResourcesManager.Self.LoadGUICustomTexture("croceDivina") as Texture2D;
		// Outside interactive-novel mode the icon is anchored bottom-left, past the offset plus
		// one icon width; inside that mode it is anchored bottom-right.
		if(!AdventureMainState_Game.isInteractiveNovel)
			icon = EvilGuiImageButton.create(GUIID + ".croceDivina", txt, OFFSETX + 20 + SIZEFIX, 0, SIZEFIX, SIZEFIX, SIZEFIX, SIZEFIX * 2, null, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Left);
		else
			icon = EvilGuiImageButton.create(GUIID + ".croceDivina", txt, 4 - OFFSETX, 0, SIZEFIX, SIZEFIX, SIZEFIX, SIZEFIX * 2, null, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Right);
		icon.setSkin("EmptyImageButton");
		// The renderer stays hidden while delegates and accessibility hooks are attached and is
		// turned back on below together with the cooldown shader.
		icon.imageScript.gameObject.renderer.enabled = false;
		
		icon.registerDelegate("onMouseEnter", hIconOver);
		icon.registerDelegate("onMouseExit", hIconOut);
		icon.registerDelegate("onMouseUp", hClickUp);

		{
			var accScript = icon.gameObject.AddComponent<AccessibleSelectableGUIComponent>();
			accScript.layer = AdventureViewNames.ACCESSIBILITYLAYER_SCENE;
			accScript.OnOk += hIconClick;
			// Selecting the button in accessibility navigation triggers the same hover handling as
			// the mouse.
			accScript.OnSelect += () => this.hIconOver(Vector3.zero, null);
		}

		
		icon.imageScript.gameObject.renderer.enabled = true;
		icon.imageScript.gameObject.renderer.material.shader = shaderCooldown;
		icon.imageScript.NoHoverEffect = true;
		icon.NoHoverEffect = true;		
		// GameObject.Find returns null when no "croceDivina_label" object exists, so that object
		// must already be in the scene when this constructor runs.
		GameObject.Find("croceDivina_label").gameObject.renderer.material.SetColor("_Color",Color.black);
		
		// The badge exists only when god help can be decremented; Update refreshes it only under
		// the same condition.
		if (AdventureMainState_Game.IsNotGodHelpDecrementable() == false)
		{
			numberIcon = EvilGuiImage.create(GUIID + ".numberIcon", ResourcesManager.Self.LoadGUICommonTexture("notifyRedDot"), 0, 0, 32, 32, icon);
			numberIcon.zorder += 4;
			
			numberLabel = EvilGuiLabel.create(GUIID + ".numberLabel", "", -1, -2, numberIcon, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
			numberLabel.setSkin("SplashText01");
			numberLabel.zorder++;
			// Small and big GUI sizes rescale the badge and nudge its position to keep the number
			// centred.
			if (GUIGadget.IsSmall())
			{
				numberIcon.gameObject.transform.localScale /= 1.25f;
				numberIcon.x += 6;
				numberLabel.x += 1;
			}
			if (GUIGadget.IsBig())
			{
				numberIcon.gameObject.transform.localScale *= 1.75f;
				numberLabel.gameObject.transform.localScale *= 1.25f;
				numberLabel.x -= 6;
				numberLabel.y += 6;
			}
		}

		
		StartListenPointsChanges();
		
		// GAME OBJECT (used for performing some checking in the update() method
		go = new GameObject(GAME_OBJECT_NAME);
		go.AddComponent<UpdaterScript>().OnUpdate += this.Update;
	}
	
	
	// ********************************************************************
	// Methods(work/helper)
	//	
	// ------ GENERAL
	public override string GetLabel()
	{
		return string.Empty;
	}
	
	public override string GetAudioID()
	{
		return string.Empty;
	}
	
	private static string CONTAINER_ELEMENT_ID = "POINTS_CONTAINER";
	private static string GAME_OBJECT_NAME = "PointsNotifier";
	
	// ------ CYCLE 
	private EvilGuiImage numberIcon;
	private EvilGuiLabel numberLabel;
	
	private Shader shaderCooldown;
	
	private int updateCount;
	private int updateDelay = 10;
	
	private bool _sbrilluccicoCoolDown;
	private int _lastGodsHelpNumber = -1;
	protected bool showed;
	
	/// <summary>
	/// Visibility is checked on every call; everything after the counter runs once every
	/// updateDelay calls. With a delay of 10, calls 1 to 9 return early and the 10th resets the
	/// counter and does the work.
	/// </summary>
	public override void Update()
	{
		// CheckToShow returning true hides the button.
		if (MineCheckToShow())
			Hide();
		else
			Show();
		
		updateCount++;
		if (updateCount < updateDelay)
			return;
		updateCount = 0;
		
		if(Adventure.current.view == null)
		{
			return;
		}
		
		// Acoltatori di godshelp
		if (AdventureMainState_Game.IsNotGodHelpDecrementable() == false)
		{
			int godsHelpNumber = AdventureMainState_Game.GetNumberOfGodHelp();
			// _lastGodsHelpNumber starts at -1, so the first throttled pass writes the label for
			// any count of 0 or more.
			if (godsHelpNumber != _lastGodsHelpNumber)
			{
				//Update label
				if (numberLabel != null)
				{
					// A positive count is shown as a number; zero or less is shown as "+".
					if (godsHelpNumber > 0)
						numberLabel.setText("" + AdventureMainState_Game.GetNumberOfGodHelp());
					else
						numberLabel.setText("+");
					
				}
				_lastGodsHelpNumber = godsHelpNumber;
			}
		}
		
		//COOLDOWN SHADER
		float cdC = AdventureMainState_Game.GetCoolDownCounter();
		// Converts the cooldown counter into a 0-to-1 shader value. For example, a counter at half
		// of COOLDOWNMAX gives 0.5, and anything past COOLDOWNMAX is clamped to 1.
		float cd = cdC / AdventureMainState_Game.COOLDOWNMAX;
		cd = Mathf.Clamp(cd, 0, 1);
		
		// While the counter is at or below the maximum, the flag is set and the cooldown shader is
		// put back in place. On the first pass after the counter goes past the maximum, the label
		// flashes once and the flag is cleared.
		if(cdC <= AdventureMainState_Game.COOLDOWNMAX)
		{
			_sbrilluccicoCoolDown = true;
			if(icon.imageScript.gameObject.renderer.material.shader != shaderCooldown )
			{
				icon.imageScript.gameObject.renderer.material.shader = shaderCooldown;
			}
		}
		else
		{
			if(_sbrilluccicoCoolDown)
			{
				GameObjectUtils.FlashFxOn(GameObject.Find("croceDivina_label"));
			}
			_sbrilluccicoCoolDown = false;
		}
		icon.imageScript.gameObject.renderer.material.SetFloat("_CoolDown", cd);
	}
	
	
	protected GameObject go;
	

	
	public override void Destroy()
	{
		StopListenPointsChanges();
		if(icon != null)
		{
			// The whole GUI is destroyed under the "CroceDivina" id, which matches GUIID, so the
			// badge and label go with the icon.
			EvilGui.instance().destroyGui("CroceDivina");
		}
		if (go!=null)
			go.GetComponent<UpdaterScript>().OnUpdate -= this.Update;
		UnityEngine.Object.Destroy(go);
	}
	
	// ------ EVENTS INTERFACE	
	public void StartListenPointsChanges()
	{
		if (Adventure.current == null)
			return;
		if (Adventure.current.logic == null)
			return;
		// These three handlers must be removed by StopListenPointsChanges, because
		// AdventureLogicUtils.Self keeps them past the life of this button.
		AdventureLogicUtils.Self.OnAddPoint += this.hAddPoint;
		AdventureLogicUtils.Self.OnOnePointUp += this.hOnePointUp;
		AdventureLogicUtils.Self.OnOnePointDown += this.hOnePointDown;
	}
	
	public void StopListenPointsChanges()
	{
		// Se tolgo la listen mentre fa il caricamento casca il mondo!
		if (Adventure.current == null)
			return;
		if (Adventure.current.logic == null)
			return;
		AdventureLogicUtils.Self.OnAddPoint -= this.hAddPoint;
		AdventureLogicUtils.Self.OnOnePointUp -= this.hOnePointUp;
		AdventureLogicUtils.Self.OnOnePointDown -= this.hOnePointDown;
	}
	
	public bool MineCheckToShow()
	{
		return EymerichGUIGameBar_Button.CheckToShow();
		
	}
	
	public override void Rollover()
	{
		// Hover effects play only while a gods-help call is allowed.
		if (AdventureMainState_Game.IsGodsHelpCallAllowed())
			base.Rollover();
	}
	
	public override void Rollout()
	{
		if (AdventureMainState_Game.IsGodsHelpCallAllowed())
			base.Rollout();
	}
	
	public void hIconClick()
	{
		hClickUp(Vector3.zero, null);
	}
	
	/// <summary>
	/// Mouse, accessibility OnOk and hIconClick all end up here.
	/// </summary>
	public void hClickUp(Vector3 pos, EvilGuiComponent cmp){
		AdventureMainState_Game.MakeOneStepOfInteractiveNovel ();
	}
	
	public void hAddPoint()
	{
	
	}

	public void hOnePointUp()
	{
		// Point changes are forwarded as leaf effects on the map icon, when one exists.
		if (EymerichGUIGameBar_MapIcon.instance != null)
			EymerichGUIGameBar_MapIcon.instance.PointsLeafUpFx();
	}
	
	public void hOnePointDown()
	{
		if (EymerichGUIGameBar_MapIcon.instance != null)
			EymerichGUIGameBar_MapIcon.instance.PointsLeafDownFx();
	}
	
	public void ShowIcon (bool burn)
	{
		if (icon == null)
			return;

		showed = true;
		
		// The first linear easing has no progress handler and only serves as a 0.5 delay; after
		// it, alpha fades from 0 to 1 over 1 with InCubic.
		Easing.easeFloat(0, 1, 0.5f, EasingType.Linear).setOnEasingComplete(() =>
		{
			Easing.easeFloat(0, 1, 1, EasingType.InCubic).setOnEasingProgressFloat((Easing es, float val) => 
			{
				if(icon!=null)
				{
					if(!icon.imageScript.gameObject.renderer.enabled)
						icon.imageScript.gameObject.renderer.enabled = true;
					icon.imageScript.setColor(new Color(1, 1, 1, val));				
				}
			}).setOnEasingComplete(() => 
			{
				// Burning runs only after the fade-in finishes, so it starts from a fully visible
				// icon.
				if (burn)
					BurnIcon();
			});
			
		});
	}
	
	public void BurnIcon ()
	{
		if (icon == null)
			return;

		// Moves the icon from y 0 to 25 over 0.2, truncating each value to an int. Nothing here
		// moves it back; HideIcon resets y.
		Easing.easeFloat(0, 25, 0.2f, EasingType.InCubic).setOnEasingProgressFloat((Easing es, float val) => 
		{
			if(icon!=null)
			{
				if(!icon.imageScript.gameObject.renderer.enabled)
					icon.imageScript.gameObject.renderer.enabled = true;
				
				icon.y = (int)val;
			}
		});
	}
	
	public void HideIcon ()
	{
		if (icon == null)
			return;
		
		//div ctivazione TC
		if(AdventureMainState_Game.mode==AdventureMainState_Game.MODES.INTERACTIVE_NOVEL)
			return;
		
		showed = false;
		
		// Waits 2, then fades alpha from 1 to 0 over 1, and at the end resets y and disables the
		// renderer; at the same time y eases back from its value at that moment to 0 over 0.2.
		Easing.easeFloat(0, 1, 2, EasingType.Linear).setOnEasingComplete(() =>
		{
			Easing.easeFloat(1, 0, 1, EasingType.InCubic).setOnEasingProgressFloat((Easing es, float val) =>
			{
				if (icon != null)
					icon.imageScript.setColor (new Color (1, 1, 1, val));
			}).setOnEasingComplete(() => 
			{
				if (icon == null)
					return;
				icon.y = 0;
				if (icon.imageScript.gameObject.renderer.enabled)
					icon.imageScript.gameObject.renderer.enabled = false;
			});
			
			Easing.easeFloat(icon.y, 0, 0.2f, EasingType.InCubic).setOnEasingProgressFloat((Easing es, float val) => 
			{
				if(icon!=null)
				{
					icon.y = (int)val;
				}
			});
		});
	}
	
	/// <summary>
	/// Older show path: it puts y back at 0, logs, and clears _hidden when a gods-help call is
	/// allowed.
	/// </summary>
	public void ShowOLD () {
		if (icon.y != 0) {
			icon.y = 0;
		}

		Debug.Log("SHOW");
		if (AdventureMainState_Game.IsGodsHelpCallAllowed() == false)
			return;
		if (icon == null)	
			return;
		if (icon.y != 0) {
			icon.y = 0;
		}
		
		if (_hidden == false)
			return;
		_hidden = false;
	}
	
	/// <summary>
	/// Older hide path: it moves the icon to y -300, logs, and sets _hidden unless in
	/// interactive-novel mode.
	/// </summary>
	public void HideOLD() {
		if (icon.y != -300) {
			icon.y = -300;
		}

		Debug.Log("HIDE");

		//div ctivazione TC
		if(AdventureMainState_Game.mode==AdventureMainState_Game.MODES.INTERACTIVE_NOVEL)
			return;

		if (icon == null)	
			return;
		if (icon.y != -300) {
			icon.y = -300;
		}
		
		if (_hidden == true)
			return;
		
		_hidden = true;
	}

}


/// <summary>
/// Accessibility helper with no visible widget; while AccessibilityToggle is on, it plays audio
/// descriptions in response to a key press or an event.
/// </summary>
public class EymerichGUISceneDescriptor : IGUI
{
    private static string CONTAINER_ELEMENT_ID = "SCENE_DESCRIPTOR";
    private static string GAME_OBJECT_NAME = "SceneDescriptorForAccessibility";

	PelveTec.Events.IEventManager eventManager;


	// ********************************************************************
	// Properties(set/get)
	//	
	protected Vector2 _position;
	public Vector2 position
	{
		get { return _position; }
		set
		{
			_position = value;
		}
	}



	// ********************************************************************
	// Constructor(s)
	public EymerichGUISceneDescriptor()
	{
		// GAME OBJECT (used for performing some checking in the update() method
		go = new GameObject(GAME_OBJECT_NAME);
		go.AddComponent<UpdaterScript>().OnUpdate += this.Update;

		// The event manager is fetched once here and polled in every Accessibility_Update.
		eventManager = ApplicationManager.current.Services.Get<IEventManager>() as IEventManager;
	}
	
	
	// ********************************************************************
	// Methods(work/helper)
	//	
	// ------ GENERAL
	public virtual string GetLabel()
	{
		return "SCENE DESCRIPTOR";
	}
	
	public virtual string GetAudioID()
	{
		return string.Empty;
	}
	
	
	
	// ------ CYCLE 
	protected GameObject go;
	public void Update()
	{
		if(Adventure.current.view == null)
		{
			return;
		}
		
		Accessibility_Update();
		
	}
	public void Destroy()
	{
		if (go!=null)
			go.GetComponent<UpdaterScript>().OnUpdate -= this.Update;
		UnityEngine.Object.Destroy(go);
	}
	
	// ####################### HANDLERS #######################
	private void Accessibility_Update()
	{
		if (!AdventureConfig.AccessibilityToggle)
			return;
		
		// Either Ctrl key plays the current scene element's description, using the "AudioTalk"
		// key.
		if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl))
		{
			AdventureAccessibility.PlayElementDescription(AdventureLogicUtils.Self.currentSceneElement, "AudioTalk");
		}
		
		// When the ACCESSIBILITY/HELP event is read, PC help plays after a 3-long linear easing
		// that serves only as a delay.
		if (eventManager.ReadEvent("ACCESSIBILITY","HELP"))
			Easing.easeFloat(0, 1, 3, EasingType.Linear).setOnEasingComplete(() =>
		{
			AdventureAccessibility.PlayHelp_GamePC();
		});
	    
	}
}
