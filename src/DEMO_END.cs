/*
 * Shows the demo end screen. If the full version is owned and the demo is not locked, the screen
 * exits at once. Otherwise it shows the end-of-demo text, and each frame it strips game UI and
 * holds the view in its mini-game state. A click or Escape dismisses the text, and SyncState
 * switches the camera culling mask from hiding everything to showing layer 0.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine.ViewModes.Default;



public class DEMO_END : InteractiveBackGround {
	float _time;
	bool _backToMenu;
	
	int state;
    
	
	public override void Initialize()
	{
		base.Initialize();

        // The same full-version test appears in Update, where it skips the per-frame UI teardown.
        if (AdventureInAppPurchase.FullVersionPuchased && !SubVersioningDef.CurrentVersion.LockedDemoVersion)
        {
            GUISelectedElement.Self.SetText(string.Empty);
            Exit();
        }
        else
        {
            AdventureUIUtils.StandardFullWidthLabelMultilineDislessia(
              "DEMO_END",
              new Vector3(0, 200, 0),
              ResourcesManager.Self.GetText(LanguageModes.GetTextLangID(), "end_demo"),
              100,
              24);

            if (GUIInventory.current != null)
                GUIInventory.current.HideHandler();
        }

        SyncState();
		
	}

	public override void Destroy()
	{
		EvilGui.instance().destroyGui("DEMO_END");
		base.Destroy();
	}
	
	public override void Update()
	{
		_time += Time.deltaTime;
		// state moves only from 0 to 1, so the text and its easing group are removed once.
		if (_time > 0f && state == 0)
		{
			if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
			{
				state = 1;
				EasingManager.removeEasingGroup("DEMO_END");
				EvilGui.instance().destroyGui("DEMO_END");
			}
		}

		SyncState();
		// Owners of the full version keep their UI. From here on the teardown repeats every frame,
		// with each step guarded by a Find or a null check.
		if (AdventureInAppPurchase.FullVersionPuchased && !SubVersioningDef.CurrentVersion.LockedDemoVersion) return;
		
		if (GameObject.Find ("LeftBar"))
			GameObject.Destroy (GameObject.Find ("LeftBar"));
		if (GameObject.Find ("RightBar"))
			GameObject.Destroy (GameObject.Find ("RightBar"));
		
		if (GameObject.Find ("backIcon"))
			((AdventureUI_PC)Adventure.current.ui).DestroyCustomComponentOfType<EymerichGUIMiniGameBar_BackIcon>("AdventureMiniGameView");

		if (GameObject.Find ("croceDivina"))
			((AdventureUI_PC)Adventure.current.ui).DestroyCustomComponentOfType<EymerichGUIPointsNotifier>("AdventureMiniGameView");

		if (GameObject.Find ("menuIcon"))
			((AdventureUI_PC)Adventure.current.ui).DestroyCustomComponentOfType<EymerichGUIGameBar_MenuIcon>("AdventureMiniGameView");
			
		if (GameObject.Find ("keybHandler")) UnityEngine.GameObject.Destroy (GameObject.Find ("keybHandler") );

		GUISelectedElement.DestroyCurrent();
		GUIInventory.DestroyCurrent();
		
		if (Adventure.current == null) return;
		if (Adventure.current.view == null) return;
		if (!(Adventure.current.view is AdventureView_Default)) return;
		// The view is sent to MiniGame only when it is not already in that state.
		if ((Adventure.current.view as AdventureView_Default).StateManager.Current is AdventureView_Default_State_MiniGame) return;
		(Adventure.current.view as AdventureView_Default).StateManager.Change<AdventureView_Default_State_MiniGame>();
		
	}
	
	/// <summary>
	/// Culling mask 0 renders no layers while the text is shown; 1 renders only layer 0 after it is
	/// dismissed.
	/// </summary>
	public void SyncState()
	{
        if (state == 0)
        {
            Camera.main.camera.cullingMask = 0;
        }
        else
        {
            Camera.main.camera.cullingMask = 1;
        }
	}

}
