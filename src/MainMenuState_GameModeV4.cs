/*
 * Shows the game-mode choice between Adventure and Interactive Novel, with Play and Back buttons.
 * Each mode button sets a private flag and the static AdventureMainState_Game.mode, then swaps the
 * description texture shown on DescriptionPanel. Play applies the mode from the flag again, logs a
 * new-game analytics event and starts a fade-out; when the fade ends,
 * MainMenu.instance.DispatchPlay runs. Back, or a large enough swipe, returns to the main-menu
 * state.
 */
using System.Linq;
using UnityEngine;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine;
using PelveTec.States;



//======================================================================================================

public class MainMenuState_GameModeV4:MainMenuState
{
//======================================================================================================
	
    private		GameObject 		descriptionPanel  			;
    
	/// <summary>
	/// It starts empty so that the first ShowModeDescription call always loads a texture.
	/// </summary>
	protected 		string				_lastModeID				= string.Empty;
	private			bool				_adventureOrInteractiveNovel					= true;
	
//======================================================================================================
	
	public			override	void				CreateElements	(							)
	{
			base.CreateElements();
			
		AddButton( MainMenuDefaultButton.Create("Adventure"			, "["+"Adventure"			+"]", "AdventurePlaceHolder"		, 1f, "MainMenuDefaultButton" )		).OnClick += hClickOnAdventure;
		AddButton( MainMenuDefaultButton.Create("InteractiveNovel"	, "["+"InteractiveNovel"	+"]", "InteractiveNovelPlaceHolder"		, 1f, "MainMenuDefaultButton" )		).OnClick += hClickInteractiveNovel;
		AddButton( MainMenuDefaultButton.Create("Play"				, "["+"Play"				+"]", "GameModePlayPlaceHolder"	, 1f, "MainMenuDefaultButton" )		).OnClick += hClickOnPlay;
		AddButton( MainMenuDefaultButton.Create("Back"				, "["+"Back"				+"]", "GameModeBackPlaceHolder"	, 0.75f	, "MainMenuDefaultButton" )		).OnClick += hClickOnBack;

	
		// Adventure is preselected, matching the flag's starting value of true.
		_elementManager.Select( elementMananger.GetElement("Adventure") , false );

		// The panel has to be found before the call below, because ShowModeDescription writes to
		// its material.
		descriptionPanel = GameObject.Find("DescriptionPanel");
		
		ShowModeDescription("Adventure");
	}
	
	public			override	void				Update			(							)
	{
			base.Update();
		
	}
	
	protected					void				ShowModeDescription			(string modeID)
	{
        // If the requested mode is already shown, the texture is not loaded again.
        if (_lastModeID == modeID)
            return;

        // For "Adventure" this builds the path "MainMenuDescriptions/ShotMode_Adventure".
        string texturePath = "MainMenuDescriptions/ShotMode_" + modeID;

        Texture text = ResourcesManager.Self.LoadGUITexture(texturePath);
        descriptionPanel.renderer.material.mainTexture = text;


        _lastModeID = modeID;
    }
		

    //======================================================================================================
    //======================================================================================================
    //======================================================================================================

    public 			void				hClickOnAdventure	(IMainMenuActiveElement sender)
	{
		_adventureOrInteractiveNovel		= true;
	
        AdventureMainState_Game.mode = AdventureMainState_Game.MODES.DEFAULT;

        ShowModeDescription("Adventure");
    }

    public 			void				hClickInteractiveNovel	(IMainMenuActiveElement sender)
	{
		_adventureOrInteractiveNovel		= false;
	
        AdventureMainState_Game.mode = AdventureMainState_Game.MODES.INTERACTIVE_NOVEL;
        

        ShowModeDescription("InteractiveNovel");
	}


	public			void				hClickOnPlay	(IMainMenuActiveElement sender)
	{
	
		// The mode comes from the flag that was last set by a mode button.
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


		// The event is logged as "Adventure" or "InteractiveNovel", depending on the flag.
		AdventureAnalytics.Self.LogNewGame(_adventureOrInteractiveNovel?"Adventure":"InteractiveNovel");
    }
    protected void FadeOut()
    {
        FadeScript fade = FadeScript.Self.FadeOut();
        // Subscribing to OnEnd makes the play dispatch wait until the screen fade has finished.
        fade.OnEnd += hFadeOutComplete_DispatchPlay;
        fade.OnUpdate += hFadeOutUpdate_DispatchPlay;

        // Alongside the screen fade, the description panel's alpha is eased from 0.3 to 0 over
        // 0.1.
        Easing.easeFloat(0.3f, 0f, 0.1f, EasingType.Linear).setOnEasingProgressFloat((Easing es, float val) =>
        {
            if (descriptionPanel != null)
            {
                descriptionPanel.renderer.material.color = new Color(1, 1, 1, val);
            }
        });
    }
    public			void				hFadeOutComplete_DispatchPlay	()
	{
		MainMenu.instance.DispatchPlay();
	}
	public			void				hFadeOutUpdate_DispatchPlay		()
	{
		
	}

	public			void				hClickOnAccessibile	(IMainMenuActiveElement sender)
	{
		Debug.Log("ACCESSIBILE");
	}
	
	public 			override	void				hClickOnBack	(IMainMenuActiveElement sender)
	{
		Debug.Log("BACK");
		_stateManager.Change( new MainMenuState_MainMenuV4() );
	}
	
    protected 		override	void				ManageSwipe(Vector2 delta					)
    {
        base.ManageSwipe(delta);

        // The thresholds scale with the screen; on a screen 1080 units high, the vertical one is
        // 216.
        Vector2 swipe = new Vector2(Screen.width / 3f, Screen.height / 5f);

        // Only a positive vertical delta larger than a fifth of the screen height counts as the
        // back gesture.
        if (delta.y > swipe.y)
        {
            hClickOnBack(null);
        }
    }

    //======================================================================================================
}
