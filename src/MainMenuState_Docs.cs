/*
 * Documents submenu with six buttons. Credits opens the credits screen and Back returns to the
 * main menu, while Extra, Deleghe and NextChapter all open the Extra gallery and Manual only logs.
 * A downward swipe longer than a fifth of the screen height also acts as Back.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class MainMenuState_Docs : MainMenuState
{
	// SCREEN ELEMENTS ----------------------------
	
	public override void CreateElements()
	{
		base.CreateElements();

		AddButton( MainMenuDefaultButton.Create("Manual","[Book]", "ManualPlaceHolder", 1) ).OnClick += hClickOnManual;
		AddButton( MainMenuDefaultButton.Create("Credits","[Credits]", "CreditsPlaceHolder", 1) ).OnClick += hClickOnCredits;		
		AddButton( MainMenuDefaultButton.Create("Extra","[Extra]", "ExtraPlaceHolder", 1) ).OnClick += hClickOnExtra;
		AddButton( MainMenuDefaultButton.Create("Deleghe","[Deleghe]", "DeleghePlaceHolder", 1) ).OnClick += hClickOnExtra;
		AddButton( MainMenuDefaultButton.Create("NextChapter","[NextChapter]", "NextChapterPlaceHolder", 1) ).OnClick += hClickOnExtra;

		AddButton( MainMenuDefaultButton.Create("Back","[Back]", "DocsBackPlaceHolder", 1) ).OnClick += hClickOnBack;
	}
	
	// EVENTS -------------------------------

	public void hClickOnManual(IMainMenuActiveElement sender)
	{
		Debug.Log("Manual");
	}
	
	public void hClickOnCredits(IMainMenuActiveElement sender)
	{
		Debug.Log("Credits");
		
		this._stateManager.Change( new MainMenuState_Credits() );
	}

	public void hClickOnExtra(IMainMenuActiveElement sender)
	{
		Debug.Log("Extra");
		
		this._stateManager.Change( new MainMenuState_Extra() );
	}

	public override void hClickOnBack(IMainMenuActiveElement sender)
	{
		Debug.Log("Back");
		
		this._stateManager.Change( new MainMenuState_MainMenu() );
	}
	
	protected override void ManageSwipe(Vector2 delta)
	{
		base.ManageSwipe( delta );
		
		// Only sd.y is used, so on a 1080-pixel-high screen a swipe with delta.y below -216 goes
		// back.
		Vector2 sd = new Vector2( Screen.width / 3f, Screen.height / 5f );
		
		if ( delta.y < -sd.y ) {
			this.hClickOnBack(null);
		}
	}
}
