/*
 * Runs the root main menu. It adds Play, Continue, Load, Options, Docs and Credits buttons.
 * Continue fades the screen and calls MainMenu.instance.DispatchContinue when the fade ends; each
 * of the other buttons switches the state manager to another menu state. Update jumps to the
 * in-app purchase state when the static LANDING_STATE_INAPPPURCHASE flag is set, or when the I, A
 * and P keys are held together. Back quits the application, and swipes map to the same actions on
 * a two-row, three-column grid.
 */
using UnityEngine;
using PelveTec;
using PelveTec.AdventureEngine;
using PelveTec.States;

public class MainMenuState_MainMenu : MainMenuState
{
    public MainMenuState_MainMenu() : base() { }

    public override void CreateElements()
    {
        base.CreateElements();

        this.AddButton(MainMenuDefaultButton.Create("Play", "[Play]", "PlayPlaceHolder", 1f, "MainMenuDefaultButton")).OnClick += hClickOnPlay;
        this.AddButton(MainMenuDefaultButton.Create("Continue", "[Continue]", "ContinuePlaceHolder", 1f, "MainMenuDefaultButton")).OnClick += hClickOnContinue;
        this.AddButton(MainMenuDefaultButton.Create("Load", "[Load]", "LoadPlaceHolder", 1f, "MainMenuDefaultButton")).OnClick += hClickOnLoad;
        this.AddButton(MainMenuDefaultButton.Create("Options", "[Options]", "OptionsPlaceHolder", 1f, "MainMenuDefaultButton")).OnClick += hClickOnOptions;
        this.AddButton(MainMenuDefaultButton.Create("Docs", "[Docs]", "DocsPlaceHolder", 1f, "MainMenuDefaultButton")).OnClick += hClickOnDocs;
        this.AddButton(MainMenuDefaultButton.Create("Credits", "[Credits]", "MCreditslaceHolder", 1f, "MainMenuDefaultButton")).OnClick += hClickOnCredits;

        this._elementManager.Select(_elementManager.GetElement("Play"), false);
    }

    public override void Update()
    {
        base.Update();

        // Checked every frame. The flag is cleared right after the change, so a later main menu
        // state does not redirect again at once.
        if (LANDING_STATE_INAPPPURCHASE || (Input.GetKey(KeyCode.I) && Input.GetKey(KeyCode.A) && Input.GetKey(KeyCode.P)))
        {
            this._stateManager.Change(new MainMenuState_InAppPurchase());
            LANDING_STATE_INAPPPURCHASE = false;
        }
    }

    public void hClickOnPlay(IMainMenuActiveElement sender)
    {
        Debug.Log("PLAY");
        this._stateManager.Change(new MainMenuState_GameMode());
    }


    public void hClickOnLoad(IMainMenuActiveElement sender)
    {
        Debug.Log("LOAD");
        this._stateManager.Change(new MainMenuState_Load());
    }


    public void hClickOnContinue(IMainMenuActiveElement sender)
    {
        Debug.Log("CONTINUE");
        
        // No state change happens here. The hand-off waits for the fade's OnEnd, which calls
        // hFadeOutComplete_DispatchContinue.
        FadeScript fade = FadeScript.Self.FadeOut();
        fade.OnEnd += hFadeOutComplete_DispatchContinue;
        fade.OnUpdate += hFadeOutUpdate_DispatchPlay;
    }

    public void hFadeOutComplete_DispatchContinue()
    {
        MainMenu.instance.DispatchContinue();
    }

    public void hFadeOutUpdate_DispatchPlay()
    {
    }

    public void hClickOnOptions(IMainMenuActiveElement sender)
    {
        Debug.Log("OPTIONS");
        this._stateManager.Change(new MainMenuState_Options());
    }


    public void hClickOnDocs(IMainMenuActiveElement sender)
    {
            Debug.Log("DOCS");
            this._stateManager.Change(new MainMenuState_Extra());
    }


    public void hClickOnCredits(IMainMenuActiveElement sender)
    {
        Debug.Log("CREDITS");
        this._stateManager.Change(new MainMenuState_Credits());
    }


    public void hClickOnIAP(IMainMenuActiveElement sender)
    {
        Debug.Log("IAP");
        this._stateManager.Change(new MainMenuState_InAppPurchase());
    }


    public void hClickOnExit(IMainMenuActiveElement sender)
    {
        Debug.Log("EXIT");
        Application.Quit();
    }


    /// <summary>
    /// Back on this screen quits the application through hClickOnExit.
    /// </summary>
    public override void hClickOnBack(IMainMenuActiveElement sender)
    {
        hClickOnExit(sender);
    }

    protected override void ManageSwipe(Vector2 delta)
    {
        base.ManageSwipe(delta);
        

        
        // On a 1920x1080 screen the unit is 640 by 216 pixels.
        Vector2 swipeUnit = new Vector2(Screen.width / 3f, Screen.height / 5f);

        Debug.Log("Delta Swipe=" + delta);
        // A vertical move beyond the unit picks a row, then delta.x picks a column. Right of +640
        // gives Play, between -640 and +640 gives Continue, and left of -640 gives Load. A delta.x
        // exactly at plus or minus the unit matches no column, so nothing fires.
        if (delta.y < -swipeUnit.y)
        {
            if (delta.x > swipeUnit.x)
                hClickOnPlay(null);
            
            if ( delta.x < swipeUnit.x && delta.x > -swipeUnit.x )
                hClickOnContinue(null);
            
            if (delta.x < -swipeUnit.x)
                hClickOnLoad(null);

            return;
        }


            
        // The opposite vertical direction maps the same three columns to Options, Docs and Exit.
        if (delta.y > swipeUnit.y)
        {
            if (delta.x > swipeUnit.x)
                hClickOnOptions(null);

            if (delta.x < swipeUnit.x && delta.x > -swipeUnit.x)
                hClickOnDocs(null);
            
            if (delta.x < -swipeUnit.x)
                hClickOnExit(null);

            return;
        }
    }
}
