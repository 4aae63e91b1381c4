/*
 * Adds the game bar button at the bottom-left that pauses the game. The constructor creates an
 * updater GameObject whose UpdaterScript calls the inherited Update each frame, then builds the
 * icon and wires the mouse and accessibility handlers. The icon then slides away and back with the
 * view state like the other bar buttons. A mouse release and an accessibility OK both end in
 * AdventureMainState_Game.Pause.
 */
using UnityEngine;

using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

public class EymerichGUIGameBar_MenuIcon : EymerichGUIGameBar_Button
{
    protected string GUIID = "MenuIcon";
    
    // Element that catchs events
    protected AdventureElementLogic itemElement;
    private GameObject _updater;

    public EymerichGUIGameBar_MenuIcon ()
    {
        _updater = new GameObject ("zzTEMPMENU");
        // The helper that drives Update; Destroy removes it.
        _updater.AddComponent<UpdaterScript> ().OnUpdate += Update;

        CreateIcon ();
        

        // Apareix activat per defecte (no esta ocult al principi)
        EnableIcon ();
    }

    // ======================================
    // InitiateGUI this instance.
    // ======================================
    
    public override string GetLabel()
    {
        // Localized text entry 842, whose number GetAudioID returns as a string.
        return ResourcesManager.Self.GetText(LanguageModes.GetTextLangID (), 842);
    }
    
    // Get Audio ID
    public override string GetAudioID()
    {
        return "842";
    }
    
    public override void Destroy()
    {
        if (icon != null)
        {
            // The icon and the updater are removed only while an icon exists, so a repeated call
            // does nothing.
            EvilGui.instance().destroyGuiComponent(GUIID, icon.name);
            GameObject.Destroy (_updater);
            icon = null;
        }
    }
    
    public void CreateIcon()
    {
        Texture2D image = ResourcesManager.Self.LoadGUICustomTexture("menuIcon") as Texture2D;
        // Aligned bottom-left, while the map, info and character icons are aligned bottom-right; x
        // = OFFSETX + 4.
        icon = EvilGuiImageButton.create(GUIID + ".menuIcon", image, OFFSETX + 4, 0, SIZEFIX, SIZEFIX, SIZEFIX, SIZEFIX, null, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Left);
        icon.setSkin("EmptyImageButton");

        SetIconRenderQueue();
    }

    public void DisableIcon()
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

    public void EnableIcon()
    {
        if (icon == null)
        {
            // Recreates the icon if it has been cleared.
            CreateIcon ();
        }

        // Registered component handlers
        icon.registerDelegate("onMouseEnter", this.hIconOver);
        icon.registerDelegate("onMouseExit", this.hIconOut);
        icon.registerDelegate("onMouseUp", this.hClickUp);

        // Each call registers the handlers again and adds another accessibility component.
        AccessibleSelectableGUIComponent acc = icon.gameObject.AddComponent<AccessibleSelectableGUIComponent>();
        acc.layer = AdventureViewNames.ACCESSIBILITYLAYER_SCENE;
        acc.OnOk += this.hIconClick;
        acc.OnSelect += () => { 
            this.hIconOver(Vector3.zero, null);
        };


        GameObjectUtils.SetColorOfGameObjectRecursive( Color.white, icon.gameObject.transform);  
    }

    public void hClickUp(Vector3 coords, EvilGuiComponent cmp)
    {
        hIconClick ();
    }

    public void hIconClick()
    {
        // Pausing is the whole action; the game state code decides what follows.
        AdventureMainState_Game.Pause ();
    }
}
