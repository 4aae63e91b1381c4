/*
 * Runs the game-mode screen of the main menu. It adds Adventure, Interactive Novel, Play and Back
 * buttons and keeps the chosen mode both in a local flag and in the static
 * AdventureMainState_Game.mode. As the choice changes, it swaps the description texture on a scene
 * object named DescriptionPanel. Play fades the screen and the panel, logs a new game to
 * analytics, and calls MainMenu.instance.DispatchPlay once the fade ends. Back, or a vertical
 * swipe taller than a fifth of the screen, returns to the main menu state. CreateElements must run
 * before any handler, because it finds the panel that ShowModeDescription writes to.
 */
using UnityEngine;
using PelveTec;
using PelveTec.States;
using PelveTec.AdventureEngine;

public class MainMenuState_GameMode : MainMenuState
{
    private GameObject descriptionPanel;
    public MainMenuState_GameMode() : base() { }
    
    public override void CreateElements()
    {
        base.CreateElements();

        this.AddButton(MainMenuDefaultButton.Create("Adventure", "[Adventure]", "AdventurePlaceHolder", 1f, "MainMenuDefaultButton")).OnClick += hClickOnAdventure;
        this.AddButton(MainMenuDefaultButton.Create("InteractiveNovel", "[InteractiveNovel]", "InteractiveNovelPlaceHolder", 1f, "MainMenuDefaultButton")).OnClick += hClickInteractiveNovel;
        this.AddButton(MainMenuDefaultButton.Create("Play", "[Play]", "GameModePlayPlaceHolder", 1f, "MainMenuDefaultButton")).OnClick += hClickOnPlay;
        this.AddButton(MainMenuDefaultButton.Create("Back", "[Back]", "GameModeBackPlaceHolder", 0.75f, "MainMenuDefaultButton")).OnClick += hClickOnBack;

        // Adventure is selected first, which matches the default of _adventureOrInteractiveNovel,
        // so pressing Play with no other click starts an Adventure.
        this._elementManager.Select(elementMananger.GetElement("Adventure"), false);
        descriptionPanel = GameObject.Find("DescriptionPanel");
        // _lastModeID is still empty at this point, so this first call always loads a texture.
        ShowModeDescription("Adventure");

    }
    /// <summary>
    /// Remembers the mode whose texture is on the panel, so a repeat click on the same mode returns
    /// early and skips reloading the texture.
    /// </summary>
    protected string _lastModeID = string.Empty;
    public override void Update()
    {
        base.Update();
    }
    protected void ShowModeDescription(string modeID)
    {
        if (_lastModeID == modeID)
            return;

        // For example, modeID "Adventure" loads the GUI texture
        // "MainMenuDescriptions/ShotMode_Adventure".
        string finalTextureName = "MainMenuDescriptions/ShotMode_" + modeID;
        Texture text = ResourcesManager.Self.LoadGUITexture(finalTextureName);
        descriptionPanel.renderer.material.mainTexture = text;

        _lastModeID = modeID;
    }

    protected void ShowModeDescriptionOLD(string modeID)
    {
        if (_lastModeID == modeID)
            return;

        // The name is built from the mode and the text language ID. For "Accessibile" it also gets
        // a suffix: "_1" on Android or iPhone and "_0" on every other platform.
        string finalTextureName = "MainMenuDescriptions/" + modeID + "Description_" + LanguageModes.GetTextLangID();

        if(modeID == "Accessibile")
        {
           int osMode = 0;
           if (Application.platform == RuntimePlatform.Android ||
               Application.platform == RuntimePlatform.IPhonePlayer)
               osMode = 1;

            finalTextureName += "_" + osMode;
        }

        Texture text = ResourcesManager.Self.LoadGUITexture(finalTextureName);
        descriptionPanel.renderer.material.mainTexture = text;

        _lastModeID = modeID;
    }

    
    /// <summary>
    /// hClickOnPlay reads this flag to pick the mode it sets and the label it sends to analytics.
    /// </summary>
    private bool _adventureOrInteractiveNovel = true; //true = adventure / false = interactive
    public void hClickOnAdventure(IMainMenuActiveElement sender)
    {
        _adventureOrInteractiveNovel = true;
        AdventureMainState_Game.mode = AdventureMainState_Game.MODES.DEFAULT;
        ShowModeDescription("Adventure");
    }

    public void hClickInteractiveNovel(IMainMenuActiveElement sender)
    {
        _adventureOrInteractiveNovel = false;
        AdventureMainState_Game.mode = AdventureMainState_Game.MODES.INTERACTIVE_NOVEL;
        ShowModeDescription("InteractiveNovel");
    }

    /// <summary>
    /// The mode is set again from the flag rather than relying on the static set by the mode
    /// buttons. Analytics is logged right after the fade starts, before the state hand-off that
    /// waits for the fade to end.
    /// </summary>
    public void hClickOnPlay(IMainMenuActiveElement sender)
    {
        if(_adventureOrInteractiveNovel)
        {
            Debug.Log("ADVENTURE");
            AdventureMainState_Game.mode = AdventureMainState_Game.MODES.DEFAULT;
            FadeOut();
        }
        else
        {
             Debug.Log("INTERACTIVE NOVEL");
             AdventureMainState_Game.mode = AdventureMainState_Game.MODES.INTERACTIVE_NOVEL;
             FadeOut();
        }

        AdventureAnalytics.Self.LogNewGame( _adventureOrInteractiveNovel ? "Adventure" : "InteractiveNovel");
    }

    protected void FadeOut()
    {
        FadeScript fade = FadeScript.Self.FadeOut();
        fade.OnEnd += hFadeOutComplete_DispatchPlay;
        fade.OnUpdate += hFadeOutUpdate_DispatchPlay;

        // Runs a linear ease with arguments 0.3, 0 and 0.1 and writes each value as the panel's
        // alpha. The null check keeps the callback from touching a panel that has been destroyed
        // while the ease is still running.
        Easing.easeFloat(0.3f, 0f, 0.1f, EasingType.Linear).setOnEasingProgressFloat((Easing es, float val) => 
        {
            if(descriptionPanel != null)
                descriptionPanel.renderer.material.color = new Color(1, 1, 1, val);
        }); 
    }

    /// <summary>
    /// Fade end callback. Dispatching play only here means the scene hand-off waits until the fade
    /// has finished.
    /// </summary>
    public void hFadeOutComplete_DispatchPlay()
    {
        MainMenu.instance.DispatchPlay();
    }

    /// <summary>
    /// Attached as the fade's per-frame update handler; it does nothing.
    /// </summary>
    public void hFadeOutUpdate_DispatchPlay()
    {
    }

    public void hClickOnAccessibile(IMainMenuActiveElement sender)
    {
        Debug.Log("ACCESSIBILE");
    }


    public override void hClickOnBack(IMainMenuActiveElement sender)
    {
        Debug.Log("BACK");
        this._stateManager.Change(new MainMenuState_MainMenu());
    }


    protected override void ManageSwipe(Vector2 delta)
    {
        base.ManageSwipe(delta);

        // The swipe unit is a third of the screen width by a fifth of its height. On a 1920x1080
        // screen, delta.y must exceed 216 pixels to go back.
        Vector2 swipeUnit = new Vector2(Screen.width / 3f, Screen.height / 5f);
        if (delta.y > swipeUnit.y)
        {
            hClickOnBack(null);
        }
    }
}
