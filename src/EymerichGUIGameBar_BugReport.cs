/*
 * Adds a bug-report button to the game bar. The constructor creates a helper GameObject whose
 * UpdaterScript OnUpdate event calls this button's Update, then builds the icon and enables it. A
 * click, either a mouse release or the accessibility OK action, pauses the game and spawns a
 * "BugReporterGameObject" carrying a BugReporterScript. EnableIcon and DisableIcon switch input
 * handling and tint, and Destroy removes the GUI component and the helper object.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class EymerichGUIGameBar_BugReport : EymerichGUIGameBar_Button
{
    protected AdventureElementLogic itemElement;

    protected string GUIID = "InfoIcon";

    private GameObject updGo;

    public EymerichGUIGameBar_BugReport()
    {
        // Update runs through this helper's OnUpdate event, so Destroy must destroy updGo to stop
        // those calls.
        updGo = new GameObject("zzBUGICON");
        UpdaterScript upd = updGo.AddComponent<UpdaterScript>();
        upd.OnUpdate += Update;
        
        CreateIcon();
        EnableIcon();
    }
    
    public override string GetLabel()
    {
        return ResourcesManager.Self.GetText(LanguageModes.GetTextLangID(),840);
    }

    public override void Destroy()
    {
        if (icon != null)
        {
            EvilGui.instance().destroyGuiComponent(GUIID, icon.name);
        }
        icon = null;
        if (updGo != null)
        {
            Object.Destroy(updGo);
            updGo = null;
        }
    }

    public void CreateIcon()
    {
        Texture2D t = ResourcesManager.Self.LoadGUICustomTexture("infoIcon") as Texture2D;
        // The component is named GUIID + ".bugIcon"; Destroy passes GUIID and icon.name to remove
        // it again. It sits three SIZEFIX units in from the bottom-right anchor.
        icon = EvilGuiImageButton.create(GUIID + ".bugIcon", t, SIZEFIX * 3, 0, SIZEFIX, SIZEFIX, 
                                         SIZEFIX, SIZEFIX, null, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Right);

        icon.setSkin("EmptyImageButton");

        SetIconRenderQueue();
    }

    public void DisableIcon()
    {
        // Dims the icon to Color.white / 2, which is (0.5, 0.5, 0.5, 0.5) including alpha. It also
        // removes the handlers and the accessibility component that EnableIcon adds.
        icon.deregisterAllDelegates();

        AccessibleSelectableGUIComponent asgc = icon.gameObject.GetComponent<AccessibleSelectableGUIComponent>();

        if (asgc != null)
        {
            Object.Destroy(asgc);
        }

        GameObjectUtils.SetColorOfGameObjectRecursive(Color.white / 2.0f, icon.gameObject.transform);

    }

    public void EnableIcon()
    {
        // Rebuilds the icon if Destroy has cleared it.
        if (icon == null)
        {
            CreateIcon();
        }

        icon.registerDelegate("onMouseEnter", hIconOver);
        icon.registerDelegate("onMouseExit", hIconOut);
        icon.registerDelegate("onMouseUp", hClickUp);


        // A new component is added on each call; DisableIcon destroys it again.
        AccessibleSelectableGUIComponent asgc = icon.gameObject.AddComponent<AccessibleSelectableGUIComponent>();
        asgc.layer = AdventureViewNames.ACCESSIBILITYLAYER_SCENE;
        asgc.OnOk += hIconClick;

        GameObjectUtils.SetColorOfGameObjectRecursive(Color.white, icon.gameObject.transform);

        // Enabling also closes any reporter object that hIconClick opened earlier.
        GameObject go = GameObject.Find("BugReporterGameObject");

        if (go != null)
        {
            Object.Destroy(go);
        }
    }

    public override void Update()
    {
        base.Update();
        
    }

    public void hClickUp(Vector3 coords, EvilGuiComponent cmp)
    {
        hIconClick();
    }


    public void hIconClick()
    {
        // The game is paused before the reporter object and its script are created.
        AdventureMainState_Game.Pause();
        GameObject go = new GameObject("BugReporterGameObject");
        go.AddComponent<BugReporterScript>();
    }

}
