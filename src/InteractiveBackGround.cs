using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.AdventureEngine;


/// <summary>
/// Interactive background. Provides with a simple basic structure for creating an adventure minigame
/// </summary>
public class InteractiveBackGround : MiniGame
{
    /// <summary>
    /// The element that will be destroyed on mini game ends
    /// </summary>
	public IAdventureElementView miniGameExit;


    /// <summary>
    /// Initialize this instance.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        IGUIInventory gUIInventory = Adventure.current.ui.CreateGUIInventory();
		gUIInventory.SetInventoryLogic(AdventureLogicUtils.Self.currentCharacterElement.inventory);

		
		PlatformManager.Self.SetUpPostProcessOfCamera(CameraManager.Self.currentCamera);

       
        SetupStandardExit();

		AdventureViewUtils.Self.Create4_3Bars("MINIGAMEBORDER");

    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (AdventureConfig.AccessibilityToggle)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Exit();
            }

            InteractiveNovel.Begin();
        }
    }


	public override void Destroy()
	{
		EvilGui.instance().destroyGui("MINIGAMEBORDER");
		base.Destroy();
	}
	

    /// <summary>
    /// This method called on initialization contains the basic actions.
    /// Override it for specific content mini game actions
    /// </summary>
    public virtual void SetupStandardExit()
    {
        
    }

	/// <summary>
	/// Play a specific sound from the current minigame Assetbundle
	/// </summary>
	/// <param name="fileName">Audio file name.</param>
	/// <param name="volume">Volume.</param>
    public void PlaySound(string fileName, float volume = 1)
    {
        AudioClip audioClip = ResourcesManager.Self.LoadMiniGameAudioClip(GetType().Name, fileName);

        if (audioClip == null)
        {
            Debug.Log("ERROR:" + fileName + " NOT FOUND");
            return;
        }

        volume *= ResourcesManager.Self.sfxVolume;

        AudioSource.PlayClipAtPoint(audioClip, Camera.main.transform.position, volume);

    }

	/// <summary>
	/// Play a specific sound from a Minigame Assetbundle
	/// </summary>
	/// <param name="fileName">Audio file name.</param>
	/// <param name="minigameName">Minigame name.</param>
	/// <param name="volume">Volume.</param>
	public void PlaySound(string fileName, string minigameName, float volume = 1)
	{
		AudioClip audioClip = ResourcesManager.Self.LoadMiniGameAudioClip(minigameName, fileName);
		
		if (audioClip == null)
		{
			Debug.Log("ERROR:" + fileName + " NOT FOUND");
			return;
		}
		
		volume *= ResourcesManager.Self.sfxVolume;
		
		AudioSource.PlayClipAtPoint(audioClip, Camera.main.transform.position, volume);
		
	}

	/// <summary>
	/// Play a specific sound from the common 'Sfx' asset bundle
	/// </summary>
	/// <param name="fileName">Audio file name.</param>
	/// <param name="volume">Volume.</param>
	public void PlaySoundFromSfx(string fileName, float volume = 1)
	{
		AudioClip audioClip = ResourcesManager.Self.LoadSfx("Sfx/" + fileName);
		
		if (audioClip == null)
		{
			Debug.Log("ERROR:" + fileName + " NOT FOUND");
			return;
		}
		
		volume *= ResourcesManager.Self.sfxVolume;
		
		AudioSource.PlayClipAtPoint(audioClip, Camera.main.transform.position, volume);
		
	}

    /// <summary>
    /// The current minigame talks (if used with a InteractiveBackGround script)
    /// </summary>
    /// <param name="textID">The id of the text to be displayed</param>
    /// <param name="audioFile">Audio key in the minigame asset bundle</param>
    /// <param name="endCallback">callback to send when done</param>
	public void Talk(string textID, string audioFile, Adventure.GenericDelegateVOID endCallback = null)
	{
		(Adventure.current.view as AdventureView_Default).ChangeState<AdventureView_Default_State_MiniGame>();
		
		//Don't forget to inform the arguments for the state
		Easing.easeFloat(0, 1, 0.5f, EasingType.Linear).setOnEasingComplete(
			() =>
			{
				AdventureView_Default_State_Talk.textID = textID;
				AdventureView_Default_State_Talk.audioFile = audioFile;
				AdventureView_Default_State_Talk.sourceGameObject = null;
				
				AdventureView_Default_State_Talk talkState = (Adventure.current.view as AdventureView_Default).ChangeState<AdventureView_Default_State_Talk>();
				talkState.OnEnd += endCallback;
				
			});
		
	}

    /// <summary>
    /// The current mini games talks if the accesibility is True
    /// </summary>
    /// <param name="textID">The id of the text to be displayed</param>
    /// <param name="audioFile">Audio key in the minigame asset bundle</param>
	public void AccessibleTalk(string textID, string audioFile)
	{
		if (AdventureConfig.AccessibilityToggle)
		{
			Talk(textID, audioFile);
		}
	}

    /// <summary>
    /// Called when the talk ends can be overriden for specific purposes
    /// </summary>
	public virtual void hStopTalk()
	{
        
	}

    /// <summary>
    /// Brings back the player after a minigame success. 
    /// </summary>
	public override void Success()
	{
		base.Success();
		
		Exit();
	}


	/// <summary>
	/// This calls the base sucess method but does not continue the game flow.
	/// </summary>
	public void SuccessWithoutExit()
	{
		base.Success();
	}

    /// <summary>
    /// ExitsThe Minigame and restores the game
    /// </summary>
	public virtual void Exit()
	{
		if (this.miniGameExit != null)
		{
			MiniGamesUtils.DestroyActiveViewElementOnGameObject(miniGameExit, true);
		}
		(Adventure.current.view as AdventureView_Default).ChangeState<AdventureView_Default_State_FadeOut>();
		
		AdventureCharacterLogic characterLogic = AdventureLogicUtils.Self.currentCharacterElement;
		characterLogic.commandManager.StopAllCommands();
		
		string sceneName = characterLogic.variables.GetString("LastSceneName", string.Empty);
		
		if (sceneName == AdventureLogicUtils.Self.currentSceneElement.Def.ID)
		{
			sceneName = AdventureLogicUtils.Self.currentSceneElement.variables.GetString("LastSceneName", string.Empty);
		}
		
		characterLogic.commandManager.AddCommandFromScript("AdventureCommand_ChangeSceneLogic", sceneName);
		InteractiveNovel.SubOneLeaf ();
	}
}
