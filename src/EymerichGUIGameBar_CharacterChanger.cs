/*
 * Lets the player switch the controlled character from the game bar. The icon shows the character
 * currently in control. A click or accessibility OK fades the screen out and, at the fade's
 * midpoint, moves the current user element under the other character's element before returning to
 * navigation. The constructor builds and wires the icon, then creates a helper GameObject whose
 * UpdaterScript calls the inherited Update every frame, so the icon hides and shows with the view
 * state. Destroy removes the icon component and that helper.
 */
using UnityEngine;

using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

public class EymerichGUIGameBar_CharacterChanger : EymerichGUIGameBar_Button
{
    /// <summary>
    /// Group id passed to EvilGui; the icon's component name is prefixed with it.
    /// </summary>
    protected string GUIID = "CharacterChanger";

    // Position
    protected Vector2 _position;

    // Element that catchs events
    protected AdventureElementLogic itemElement;

    // Helper object that drives Update
    private GameObject updater;

    /// <summary>
    /// Reads and writes its own _position field rather than the base nc field.
    /// </summary>
    public Vector2 position {
        get {
            return _position;
        }
        set {
            _position = value;
        }
    }

    public EymerichGUIGameBar_CharacterChanger ()
    {
        CreateIcon ();

        // Apareix activat per defecte (no esta ocult al principi)
        EnableIcon ();

        GameObject upd = new GameObject ("zzTEMPCHARACTERCHANGER");
        // Without this helper nothing calls Update, and the icon would not react to view states;
        // Destroy removes it.
        upd.AddComponent<UpdaterScript> ().OnUpdate += Update;
        updater = upd;
    }

    public override string GetLabel()
    {
        // Localized text entry 841, whose number GetAudioID returns as a string.
        return ResourcesManager.Self.GetText(LanguageModes.GetTextLangID (), 841);
    }

    // Get Audio ID
    public override string GetAudioID()
    {
        return "841";
    }

    public override void Destroy()
    {
        if (icon != null)
        {
            EvilGui.instance().destroyGuiComponent(GUIID, "characterChangerIcon"); 
        }
        // Both fields are cleared, so a second call does nothing; the updater is destroyed even
        // when the icon is already gone.
        icon = null;
        if (updater != null)
        {
            GameObject.Destroy(updater);
            updater = null;
        }
    }

    public void CreateIcon()
    {
        Texture2D image = ResourcesManager.Self.LoadGUICustomTexture("characterChanger_EYMERICH") as Texture2D;
        // Placed at x = SIZEFIX * 2 with bottom-right alignment (160 at 1024 width), SIZEFIX
        // square; the image loaded above only serves for creation.
        icon = EvilGuiImageButton.create(GUIID + ".characterChangerIcon", image, SIZEFIX * 2, 0, SIZEFIX, SIZEFIX, SIZEFIX, SIZEFIX, null, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Right);
        icon.setSkin("EmptyImageButton");

        // The texture is picked once here from the character in control: EYMERICH's image for
        // EYMERICH, the CORONA image for anyone else. hIconClick does not change it.
        if (AdventureLogicUtils.Self.currentCharacterElement.Def.ID == "EYMERICH")
        {
            SetTexture("characterChanger_EYMERICH");
        }   
        else
        {
            SetTexture("characterChanger_CORONA");
        }

        // Must follow icon creation; it adds 1000 to the z-order.
        SetIconRenderQueue();
    }

    public void EnableIcon()
    {
        // Registered component handlers
        icon.registerDelegate("onMouseEnter", this.hIconOver);
        icon.registerDelegate("onMouseExit", this.hIconOut);
        icon.registerDelegate("onMouseUp", this.hClickUp);


        // Each call registers the mouse handlers again and adds another accessibility component.
        AccessibleSelectableGUIComponent acc = icon.gameObject.AddComponent<AccessibleSelectableGUIComponent>();
        acc.layer = AdventureViewNames.ACCESSIBILITYLAYER_SCENE;
        acc.OnOk += this.hIconClick;
        // Selection through the accessibility layer reuses the hover path, so it brightens,
        // flashes and selects like a mouse hover.
        acc.OnSelect += () => { 
            this.hIconOver(Vector3.zero, null);
        };


        GameObjectUtils.SetColorOfGameObjectRecursive( Color.white, icon.gameObject.transform);  
    }

    public void hClickUp(Vector3 coords, EvilGuiComponent cmp)
    {
        // A mouse release and an accessibility OK both end here.
        hIconClick ();
    }

    public void hIconClick()
    {
        // The target depends on the character in control: from EYMERICH the user element moves
        // under CHARACTER_Guardia, and from anyone else it moves under EYMERICH.
        if (AdventureLogicUtils.Self.currentCharacterElement.Def.ID == "EYMERICH")
        {
            // The fade speed is 0.5 only around the ChangeState call and goes back to 1 right
            // after the call returns.
            FadeScript.speedTime = 0.5f;

            AdventureView_Default_State_FadeOut state = (Adventure.current.view as AdventureView_Default).ChangeState<AdventureView_Default_State_FadeOut>();
            // Runs at the fade's midpoint: it starts the fade-in, reparents the user element, then
            // returns the view to navigation.
            state.OnHalf += () => {

                FadeScript.Self.FadeIn();

                Adventure.current.logic.GetElementByID("CHARACTER_Guardia").AddChild (AdventureLogicUtils.Self.currentUserElement);

                (Adventure.current.view as AdventureView_Default).ChangeState<AdventureView_Default_State_Navigation>();
            };

            FadeScript.speedTime = 1f;
        }
        else
        {
            FadeScript.speedTime = 0.5f;

            AdventureView_Default_State_FadeOut state = (Adventure.current.view as AdventureView_Default).ChangeState<AdventureView_Default_State_FadeOut>();
            state.OnHalf += () => {

                FadeScript.Self.FadeIn();

                Adventure.current.logic.GetElementByID("EYMERICH").AddChild (AdventureLogicUtils.Self.currentUserElement);

                (Adventure.current.view as AdventureView_Default).ChangeState<AdventureView_Default_State_Navigation>();
            };

            FadeScript.speedTime = 1f;
        }
    }   

    // ========================================
    // Methods
    // ========================================

    protected void SetTexture(string textureName)
    {
        Texture2D image = ResourcesManager.Self.LoadGUICustomTexture(textureName) as Texture2D;

        // The same image becomes both the hover texture and the material's main texture.
        icon.setTextureOver (image);
        icon.imageScript.gameObject.renderer.material.mainTexture = image;
    }
}
