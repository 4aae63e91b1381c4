/*
 * The tutorial state shows a centred 4:3 tutorial image for the current text language. A mouse
 * click or an upward swipe dismisses it. Dismissing either returns to Options or marks the
 * tutorial seen and starts the game.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class MainMenuState_TutorialV4 : MainMenuState {
	
	public override void CreateElements() {
		base.CreateElements ();

		int desiredTutWidth = Screen.width;
		int desiredTutHeigth = Screen.height;
		float ratio = (float)Screen.width / (float)Screen.height;


		// On 1920×1080 the ratio is above 1, so the width becomes 1440 and the height stays 1080.
		if (ratio > 1.0f) {
			desiredTutWidth = (int)(4.0f/3.0f * desiredTutHeigth);
		} else {
			desiredTutHeigth = (int)(3.0f/ 4.0f * desiredTutWidth);
		}

		// Offsets centre the image: (1920-1440)/2 = 240 for startTutY and (1080-1080)/2 = 0 for
		// startTutX.
		int startTutY = (int)(Screen.width/2.0f - desiredTutWidth/2.0f);
		int startTutX= (int)(Screen.height/2.0f - desiredTutHeigth/2.0f);


		string platformPostFix = "_pc";

		EvilGuiImage.create ( "TUTORIAL.tutorial" , ResourcesManager.Self.LoadTutorialTexture ( LanguageModes.GetTextLangID() + platformPostFix) , startTutY , startTutX , desiredTutWidth , desiredTutHeigth  );
	}
	
	public override void Update() {
		base.Update();
		
		if (Input.GetMouseButtonDown (0)) {
			hClickOnBack (null);
		}

	}
	
	public override void Destroy() {
		
		EvilGui.instance().destroyGui("TUTORIAL");
				
		base.Destroy();
		
	}

	/// <summary>
	/// Static, so the value a caller sets before creating this state carries into it.
	/// </summary>
	public static bool launchGameOnBack = false;
	public override void hClickOnBack (IMainMenuActiveElement sender) {
		Debug.Log( "BACK" );

		// The game starts only on a first viewing with launchGameOnBack set; in every other case
		// the screen returns to Options.
		if ( PlayerPrefs.GetString ("TUTORIAL_VIEWED", "false") == "true" || !launchGameOnBack ) {

			_stateManager.Change( new MainMenuState_OptionsV4() );
		} else {
			
			PlayerPrefs.SetString ("TUTORIAL_VIEWED" , "true");
			AdventureMainState_Game.mode = AdventureMainState_Game.MODES.DEFAULT;
			FadeScript fd = FadeScript.Self.FadeOut();
			fd.OnEnd += delegate {
				MainMenu.instance.DispatchPlay();
			};
		}
		
	}
	
	
	protected override void ManageSwipe(Vector2 delta){
		
		base.ManageSwipe(delta);
		
		Vector2 desiredDeltaSwipe = new Vector2( Screen.width / 3f , Screen.height / 5f );
		
		if ( delta.y > desiredDeltaSwipe.y ) {
			hClickOnBack(null);
		}
	}
}
