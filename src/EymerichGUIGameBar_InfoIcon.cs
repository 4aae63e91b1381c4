/*
 * Adds a game bar button that opens an info mini-game and carries a red notification dot with a
 * count. The constructor creates an updater GameObject whose UpdaterScript calls Update each
 * frame, then builds and wires the icon. Each Update runs the inherited hide and show logic first,
 * then refreshes the dot from EymerichGUISubGoalNotifier.N_NOTIFY. The dot and its label are
 * children of the icon, so they slide off-screen with it. A click stops the current character's
 * commands and queues the mini-game command.
 */
using UnityEngine;

using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;

public class EymerichGUIGameBar_InfoIcon : EymerichGUIGameBar_Button
{
    protected string GUIID = "InfoIcon";

    // Element that catchs events
    protected AdventureElementLogic itemElement;

    // Notify IR
    private EvilGuiImage notifyIcon;
    // Notify qty
    private EvilGuiLabel notifyQtyLabel;

    // Visibility
    private Color COLOR_HIDE = new Color (1, 1, 1, 0);
    /// <summary>
    /// Opaque white; COLOR_HIDE has zero alpha, so switching between them shows or hides the dot
    /// without destroying it.
    /// </summary>
    private Color COLOR_SHOW = new Color (1, 1, 1, 1);
    private GameObject _updater;

    public EymerichGUIGameBar_InfoIcon ()
    {                
        _updater = new GameObject ("zzINFOICON");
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
        // Localized text entry 840, whose number GetAudioID returns as a string.
        return ResourcesManager.Self.GetText(LanguageModes.GetTextLangID (), 840);
    }
    
    // Get Audio ID
    public override string GetAudioID()
    {
        return "840";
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
        Texture2D image = ResourcesManager.Self.LoadGUICustomTexture("infoIcon") as Texture2D;
        // x = SIZEFIX + 4 - OFFSETX with bottom-right alignment: at 1024 width and zero offset
        // that is 84, one icon width further in than the map icon's 4.
        icon = EvilGuiImageButton.create(GUIID + ".infoIcon", image, SIZEFIX + 4 - OFFSETX, 0, SIZEFIX, SIZEFIX, SIZEFIX, SIZEFIX, null, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Right);
        icon.setSkin("EmptyImageButton");
        // Adds 10 on top of the 1000 that SetIconRenderQueue adds next.
        icon.zorder += 10;

        SetIconRenderQueue();



        // A 32x32 dot parented to the icon at 0,0, so it follows the icon's slide.
        notifyIcon = EvilGuiImage.create (GUIID + ".infoIconNotify", ResourcesManager.Self.LoadGUICommonTexture ("notifyRedDot"), 0, 0, 32, 32, icon);
        // Zorder for the notify icon
        notifyIcon.zorder += 4;

        // Empty until UpdateNotifyIcon writes the count; centred on the dot and offset by -1, -2.
        notifyQtyLabel = EvilGuiLabel.create (GUIID + ".infoIconNotifyLabel", string.Empty, -1, -2, notifyIcon, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
        notifyQtyLabel.setSkin ("SplashText01");
        // Zorder for the notify label icon
        notifyQtyLabel.zorder ++; 

        // Adjustments for sizes
        if (GUIGadget.IsSmall ())
        {
            // Small layouts shrink the dot to 1/1.75 of its size, then shift the dot right by 9
            // and the label by 4.
            notifyIcon.transform.localScale /= 1.75f;
            notifyIcon.x += 9;

            notifyQtyLabel.x += 4;
        }

        // This check is independent of the small one, so both adjustments apply if both checks
        // report true.
        if (GUIGadget.IsBig ())
        {
            // Big layouts enlarge the dot by 1.75 and the label by 1.25, and move the label by -6
            // on x and +6 on y.
            notifyIcon.transform.localScale *= 1.75f; 
            notifyQtyLabel.transform.localScale *= 1.25f; 

            notifyQtyLabel.x -= 6;
            notifyQtyLabel.y += 6;
        }

    }

    public override void FlashFx (float val)
    {
        // The base sets _FlashI on the icon and all its children, dot included; the refresh then
        // puts the dot back to 1 while there are notifications.
        base.FlashFx (val);

        UpdateNotifyIcon ();
    }


    public void DisableIcon()
    {
        // Removes every delegate and the first accessibility component, then dims the icon to half
        // white; EnableIcon reverses this.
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
        // Recreates the icon if it has been cleared.
        if (icon == null)
        {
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

    public override void Update ()
    {
        // Hide and show first, then the dot, every frame.
        base.Update ();

        UpdateNotifyIcon ();
    }

    private void UpdateNotifyIcon ()
    {
        if (notifyIcon != null)
        {
            // With N_NOTIFY = 3 the label reads 3, and the dot and label turn opaque with _FlashI
            // at 1. At 0 or below, both turn transparent and the dot's flash is switched off.
            if (EymerichGUISubGoalNotifier.N_NOTIFY > 0)
            {
                notifyQtyLabel.setText (string.Empty+EymerichGUISubGoalNotifier.N_NOTIFY);

                notifyIcon.setColor (COLOR_SHOW);
                notifyQtyLabel.setColor (COLOR_SHOW);
                GameObjectUtils.SetFloatMaterialPropertyOfGameObjectRecursive ("_FlashI", 1.0f, notifyIcon.gameObject.transform);          

            }
            else
            {
                notifyIcon.setColor (COLOR_HIDE);
                notifyQtyLabel.setColor (COLOR_HIDE);   

                // Disable flashfx
                GameObjectUtils.FlashFxOff (notifyIcon.gameObject);
            }
        }
    }

    public void hClickUp(Vector3 coords, EvilGuiComponent cmp)
    {
        hIconClick ();
    }

    public void hIconClick()
    {

        // Stopping first drops whatever the character was doing before the mini-game command is
        // queued.
        AdventureLogicUtils.Self.currentCharacterElement.commandManager.StopAllCommands ();
        AdventureLogicUtils.Self.currentCharacterElement.commandManager.AddCommandFromScript ("AdventureCommand_RunMiniGameLogic", "AMCARC_INFO");



    }
}
