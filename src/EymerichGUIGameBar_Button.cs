/*
 * Gives the bottom game bar's icon buttons their shared behaviour: the icon slides out of view
 * while the adventure view is in a blocking state and back in otherwise, with common hover, flash
 * and sizing support. Subclasses create `icon`, hook their own helper object so Update runs every
 * frame, and add click handling. Each Update asks CheckToShow and calls Hide or Show, which start
 * 0.5-second InOutCubic easings of icon.y toward -300 or 0. Both take a new value of the shared
 * `_easeId` counter, so only the most recently started easing may move the icon or finish a show.
 */
using UnityEngine;

using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

public class EymerichGUIGameBar_Button : IGUI {
    
    /// <summary>
    /// Base icon size in pixels for a 1024-pixel-wide screen; SIZEFIX scales it to the real width.
    /// </summary>
    protected const int SIZE = 80;
    
    /// <summary>
    /// Backing field for position.
    /// </summary>
    protected Vector2 nc;

    // Custom icon
    protected EvilGuiImageButton icon;

    // Hidden stuff
    protected bool _hidden = false;
    // Showed stust
    protected bool _showed = false;
    // Latest started show/hide easing
    private int _easeId = 0;
    
    protected int SIZEFIX {
        get {
            // Integer math multiplies before dividing and truncates the result: a 1366-pixel
            // screen gives 80 * 1366 / 1024 = 106, and a 2048-pixel screen gives 160.
            return SIZE * EvilGuiComponent.ScreenWidth / 1024;
        }
    }

    protected int OFFSETX {
        get {
            // Horizontal offset that subclasses fold into their icon x positions.
            return AspectRatioScript.offsetX;
        }
    }

    public Vector2 position {
        get {
            return nc;
        }
        set {
            nc = value;
        }
    }

    public virtual string GetLabel()
    {
        // Fallback text; subclasses return a localized label.
        return "Custom GUI";
    }

    // Get Audio ID
    public virtual string GetAudioID()
    {
        // Empty by default; subclasses return their text entry number as a string.
        return string.Empty;
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    public virtual void Update()
    {
        // Nothing happens until a view exists; after that the decision is made every frame, and
        // the _hidden checks in Show and Hide turn repeated calls into no-ops.
        if (Adventure.current.view != null)
        {   
            // interruptions take the priority at first
            if (CheckToShow())
            {
                // Blocking states such as pause, dialogue, map and fade-out push the icon
                // off-screen.
                Hide();
            }
            else
            {
                Show();
            }
        }
    }

    /// <summary>
    /// Empty here; subclasses override it to remove their GUI components and helper objects.
    /// </summary>
    public virtual void Destroy()
    {

    }

    /*
     * *****************************************************************
     * Methods
     * *****************************************************************
     */

    protected virtual void SetIconRenderQueue()
    {
        if (icon != null)
        {       
            // Each call adds 1000 to the z-order, so calling it twice on one icon adds 2000;
            // subclasses call it once after creating the icon.
            icon.zorder += 1000;
        }
    }

    /// <summary>
    /// Returns true when the current state is one of seven blocking states, and Update treats true
    /// as the signal to hide. A state that is not an AdventureView_Default_State becomes null after
    /// the cast and yields false.
    /// </summary>
    public static bool CheckToShow ()
    {
        AdventureView_Default_State gameState = (Adventure.current.view as AdventureView).StateManager.Current as AdventureView_Default_State; 

        return gameState is AdventureView_Default_State_Pause ||
               gameState is AdventureView_Default_State_Dialogue ||
               gameState is AdventureView_Default_State_InputText ||
               gameState is AdventureView_Default_State_Talk ||
               gameState is AdventureView_Default_State_FadeOut ||
               gameState is AdventureView_Default_State_Map ||
               gameState is AdventureView_Default_State_Disable; 
    }

    /*
     * *****************************************************************
     * EVENT HANDLERS
     * *****************************************************************
     */

    public virtual void hIconOver(Vector3 coords, EvilGuiComponent cmp)
    {

        // The coordinates and component are ignored, so accessibility code can call this with
        // Vector3.zero and null.
        Rollover();

    }

    public virtual void FlashFx (float val)
    {
        // Sets _FlashI on the icon and every child transform; it is skipped while there is no
        // icon.
        if (icon && icon.gameObject != null)
        {
            GameObjectUtils.SetFloatMaterialPropertyOfGameObjectRecursive("_FlashI", val, icon.gameObject.transform);  
        }
    }

    public virtual void hIconOut(Vector3 coords, EvilGuiComponent cmp)
    {

        Rollout();

    }


    public virtual void Rollover()
    {
        // Brightens the tint to 1.2 times white, turns on the flash and makes this button the
        // view's current selection.
        GameObjectUtils.SetColorOfGameObjectRecursive(Color.white * 1.2f, icon.gameObject.transform);  
        GameObjectUtils.FlashFxOn (icon.gameObject);
        Adventure.current.view.selectionManager.Select (this);
    }

    public virtual void Rollout()
    {
        // Only the tint is restored; the flash started by Rollover is left as it is.
        GameObjectUtils.SetColorOfGameObjectRecursive(Color.white, icon.gameObject.transform);  
    }

    public virtual void Show()
    {
        // Returns unless a Hide ran before it; because _hidden starts false, a freshly built
        // button already counts as shown.
        if (_hidden == false)
        {
            return;
        }

        if (icon == null)
        {
            return;
        }
            
        // Taking a new id stops any running easing from moving the icon, for example a Hide
        // interrupted by this Show.
        int easeId = ++_easeId;
        Easing.easeFloat(icon.y, 0, .50f, EasingType.InOutCubic).setOnEasingProgressFloat((Easing es, float val) => {
            
            if (icon != null && easeId == _easeId)
            {
                icon.y = (int)val;
            }
            
            }).setOnEasingComplete(()=>{
            
                // A show overtaken by a later Show or Hide neither calls Showed nor sets _showed.
                if (easeId != _easeId)
                {
                    return;
                }

                Showed();

                _showed = true;
            });    

        // Set before the easing finishes, so a Hide during the slide-in is accepted at once.
        _hidden = false;
    }

    /// <summary>
    /// Hook that runs only when a show easing finishes without being overtaken; empty here.
    /// </summary>
    public virtual void Showed()
    {
    }

    public void Hide()
    {
        if (_hidden == true)
        {
            return;
        }

        if (icon == null)
        {
            return;
        }

        int easeId = ++_easeId;
        // Slides to y = -300 over 0.5 seconds; unlike Show, it has no completion callback.
        Easing.easeFloat(icon.y, -300, .50f, EasingType.InOutCubic).setOnEasingProgressFloat((Easing es, float val) => {
            
            if (icon != null && easeId == _easeId)
            {
                icon.y = (int)val;
            }
        });     
            
        // _showed drops as soon as hiding starts, but it rises only when showing ends.
        _hidden = true;
        _showed = false;
    }
}
