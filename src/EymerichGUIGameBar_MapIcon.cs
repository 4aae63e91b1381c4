/*
 * Adds a game bar button for the map that works only while the ITEM_AMCARC_MAP element is in its
 * ENABLED state. The constructor subscribes to that element's state changes, builds the icon and
 * calls the handler once, so the icon is wired or dimmed from the start; it then publishes itself
 * in the static instance. Clicks, accessibility OK and F4 all toggle between navigation and the
 * map view. Leaf effects requested through the Points methods set flags, and Update carries them
 * out on a later frame while the icon is not hidden.
 */
using UnityEngine;

using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

public class EymerichGUIGameBar_MapIcon : EymerichGUIGameBar_Button {

    /// <summary>
    /// Set at the end of the constructor and cleared in Destroy, giving other code access to the
    /// live map icon.
    /// </summary>
    public static EymerichGUIGameBar_MapIcon instance = null;

    
    // GUI ID
    protected string GUIID = "MapIcon";
    
    // Element that catchs events
    protected AdventureElementLogic itemElement;

    protected bool _todoFx = false;
    /// <summary>
    /// Request flags read by Update; each one spawns one effect and then clears itself.
    /// </summary>
    protected bool _todoLeaf = false;
    protected bool _todoLeafOff = false;



    /// <summary>
    /// Only the latest waiting effect is kept; PointsLeafDownWaitFx destroys the previous one
    /// first.
    /// </summary>
    private GameObject _pointsLeafDownWaitFxGO;
    private GameObject _updater;
    
    
    public EymerichGUIGameBar_MapIcon ()
    {
        _updater = new GameObject ("zzMAPICON");
        // The helper that drives Update; Destroy removes it.
        _updater.AddComponent<UpdaterScript> ().OnUpdate += Update;

        // Listen map and fx states
        itemElement = Adventure.current.logic.GetElementByID ("ITEM_AMCARC_MAP");
        // Unsubscribed in Destroy.
        itemElement.OnStateChange += hMapElementChangedState;

        // The icon must exist before the sync call below, because the handler returns early while
        // icon is null.
        CreateMapIcon ();
        
        // Detect the initial state of characte element
        hMapElementChangedState (null, null);

        instance = this;
    }
    
    // ======================================
    // InitiateGUI this instance.
    // ======================================
    
    public override string GetLabel()
    {
        // Localized text entry 839, whose number GetAudioID returns as a string.
        return ResourcesManager.Self.GetText(LanguageModes.GetTextLangID (), 839);
    }
    
    // Get Audio ID
    public override string GetAudioID()
    {
        return "839";
    }
    
    public override void Destroy()
    {
        if (icon != null)
        {
            // The icon and the updater are removed only while an icon exists.
            EvilGui.instance().destroyGuiComponent(GUIID, icon.name);
            GameObject.Destroy (_updater);
            icon = null;
        }

        // Runs even when the icon is already gone, so the state subscription is removed on every
        // call.
        itemElement.OnStateChange -= hMapElementChangedState;

        instance = null;
    }
    
    public void CreateMapIcon()
    {
        Texture2D image = ResourcesManager.Self.LoadGUICustomTexture("mapIcon") as Texture2D;
        // x = 4 - OFFSETX with bottom-right alignment, nearer the corner than the info icon
        // (SIZEFIX + 4 - OFFSETX) and the character changer (SIZEFIX * 2).
        icon = EvilGuiImageButton.create(GUIID + ".mapIcon", image, 4 - OFFSETX, 0, SIZEFIX, SIZEFIX, SIZEFIX, SIZEFIX, null, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Right);
        icon.setSkin("EmptyImageButton");
        
        SetIconRenderQueue();
    }
    
    public void DisableMapIcon()
    {
        // Removes every delegate and the first accessibility component, then dims the icon to half
        // white.
        icon.deregisterAllDelegates();
        
        AccessibleSelectableGUIComponent acc = icon.gameObject.GetComponent<AccessibleSelectableGUIComponent>();
        
        if (acc != null)
        {
            GameObject.Destroy (acc);              
        }
        
        GameObjectUtils.SetColorOfGameObjectRecursive( Color.white / 2, icon.gameObject.transform); 
    }
    
    public void EnableMapIcon()
    {
        // Recreates the icon if it has been cleared.
        if (icon == null)
        {
            CreateMapIcon ();
        }

        // Registered component handlers
        icon.registerDelegate("onMouseEnter", this.hIconOver);
        icon.registerDelegate("onMouseExit", this.hIconOut);
        icon.registerDelegate("onMouseUp", this.hClickUp);


        // Runs on every change to ENABLED, and each run registers the mouse handlers again and
        // adds another accessibility component.
        AccessibleSelectableGUIComponent acc = icon.gameObject.AddComponent<AccessibleSelectableGUIComponent>();
        acc.layer = AdventureViewNames.ACCESSIBILITYLAYER_SCENE;
        acc.OnOk += this.hMapIconClick;
        acc.OnSelect += () => { 
            this.hIconOver(Vector3.zero, null);
        };


        GameObjectUtils.SetColorOfGameObjectRecursive( Color.white, icon.gameObject.transform);  
    }
    
    public void hClickUp(Vector3 coords, EvilGuiComponent cmp)
    {
        hMapIconClick ();
    }   
    
    public void hMapIconClick()
    {
        // Does nothing without an adventure or when the view is not the default view.
        if (Adventure.current == null)
        {
            return;
        }

        AdventureView_Default view = Adventure.current.view as AdventureView_Default;

        if (view == null)
        {
            return;
        }

        // In the map state it goes back to the previous state, in navigation it opens the AMCARC
        // map state, and in any other state it does nothing.
        if (view.StateManager.Current is AdventureView_Default_State_Map)
        {
            (view.StateManager.Current as AdventureView_Default_State_Map).CommonBackToPrevious ();
        }
        else if (view.StateManager.Current is AdventureView_Default_State_Navigation)
        {
            view.ChangeState<AdventureView_Default_State_MapAMCARC> ();
        }  
    }

    // ======================================
    // Data changes
    // ======================================


    public void hMapElementChangedState (AdventureElementLogic element, object args)
    {
        // The arguments are ignored and itemElement is read directly, which is why the constructor
        // can pass nulls.
        if (icon == null)
            return;
        
        // Any state other than ENABLED dims and unwires the icon.
        if (itemElement.CurrentStateID == "ENABLED")
        {
            EnableMapIcon ();
        }
        else
        {
            DisableMapIcon ();
        }
    }
    
    // ======================================
    // Pseudo fx
    // ======================================
    
    public void PointsFx ()
    {
        _todoFx = true;
    }
    
    public void PointsLeafUpFx ()
    {
        // Only sets a flag; the effect appears on the first Update in which the icon is not
        // hidden.
        _todoLeaf = true;
    }

    public void PointsLeafDownFx ()
    {
        _todoLeafOff = true;
    }

    public override void Update()
    {
        // Base hide and show run first, so a Hide started this frame already blocks the effects
        // below.
        base.Update ();
        
        if (_hidden == false)
        {
            if (icon == null)
            {
                return;
            }

            // Exec point leaf
            if (_todoLeaf == true)
            {
                // Effect
                GameObject GO = ResourcesManager.Self.GetGameObjectFromCustomPrefab ("MapLeafOn");
                // Raises the effect's render queue by 1000000 over the prefab's value.
                GO.renderer.material.renderQueue += 1000000;

                // Parented to the icon so the effect moves with it.
                GO.transform.parent = icon.gameObject.transform;
                GO.transform.localPosition = new Vector3 (13.00781f, 0.3008073f, 69.13089f);
                GO.transform.localScale = new Vector3 (5.0f, 5.0f, -5.0f);      

                _todoLeaf = false;
            }
            // Exec point leaf
            if (_todoLeafOff == true)
            {
                // Effect
                GameObject GO = ResourcesManager.Self.GetGameObjectFromCustomPrefab ("MapLeafOff");
                // Same spot as the leaf-on effect, at scale 6 instead of 5.
                GO.transform.parent = icon.gameObject.transform;
                GO.transform.localPosition = new Vector3 (13.00781f, 0.3008073f, 69.13089f);
                GO.transform.localScale = new Vector3 (6.0f, 6.0f, -6.0f);          

                _todoLeafOff = false;
            }

        }

        // Open map
        if (itemElement != null && itemElement.CurrentStateID == "ENABLED" && Input.GetKeyDown (KeyCode.F4))
        {
            // F4 works whenever the map element is ENABLED, even while the icon is hidden, because
            // this check sits outside the _hidden block.
            hMapIconClick ();
        }

    }

    public void PointsLeafDownWaitFx ()
    {
        // Esperando . . .
        if (_pointsLeafDownWaitFxGO != null)
        {
            // Destroyed before the icon check, so with no icon the old effect is removed and
            // nothing replaces it.
            GameObject.Destroy (_pointsLeafDownWaitFxGO);
        }
        
        if (icon == null)
        {
            return;
        }

        // Spawned at once, unlike the flag-driven leaf effects, and kept so the next call can
        // replace it.
        _pointsLeafDownWaitFxGO = ResourcesManager.Self.GetGameObjectFromCustomPrefab ("MapLeafOffWait");
        _pointsLeafDownWaitFxGO.transform.parent = icon.gameObject.transform;
        _pointsLeafDownWaitFxGO.transform.localPosition = new Vector3 (7.417969f, 6.240242f, 121.9707f);
        _pointsLeafDownWaitFxGO.transform.localScale = new Vector3 (6.0f, 6.0f, -6.0f);


    }
}
