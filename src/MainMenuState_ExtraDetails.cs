/*
 * Detail page for the gallery item in the static selectedIndex. It shows that item's cover and its
 * word-wrapped text in the current text language, and asks the server for a link. Only a
 * successful reply adds the website button, which opens the returned URL and logs it to analytics.
 * Back returns to the gallery.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class MainMenuState_ExtraDetails : MainMenuState
{
	protected string url = string.Empty;
	public static int selectedIndex = 0;

	public override void CreateElements()
	{
		base.CreateElements();

		AddButton( MainMenuDefaultButton.Create("Back", "[Back]", "ExtraDetailsBackPlaceHolder", 0.75f) ).OnClick += hClickOnBack;

		GameObject coverG = GameObject.Find("CoverSelectedBook");
		coverG.renderer.material.mainTexture = ResourcesManager.Self.LoadGUICustomTexture("Opere/opera" + selectedIndex);
		
		GameObject textG = GameObject.Find("TextSelectedBook");
		TextMesh text = textG.GetComponent<TextMesh>();
		text.text = CommonUtils.WordWrap (ResourcesManager.Self.GetText(LanguageModes.GetTextLangID(), "operaText" + selectedIndex), 65);
		
		LauncherUtils l = new LauncherUtils();
		l.SetUp (EymerichSystemConstants.EYMERICH_REGISTRY_PATH, EymerichSystemConstants.EYMERICH_WEBSERVER_URL);
		// With index 7 the key is "EymerichBook07", and index 10 gives "EymerichBook010".
		l.GetServerValue("EymerichBook0" + selectedIndex, hURLOfBook);
	}

	public void hClickOnLink(IMainMenuActiveElement sender)
	{
		Debug.Log("Link");
	
		Application.OpenURL (this.url );
		AdventureAnalytics.Self.OpenURL (this.url, "Book", "Books" );
		
	}

	// EVENTS -------------------------------
	
	public override void hClickOnBack(IMainMenuActiveElement sender)
	{
		Debug.Log("Back");
		
		this._stateManager.Change( new MainMenuState_Extra() );
	}
	
	protected override void ManageSwipe(Vector2 delta)
	{
		base.ManageSwipe( delta );
	}

	public void hURLOfBook(WWWResponse response)
	{
		// On error no URL is stored and no link button appears.
		if (response.HasError()) {
			return;			
		}
		
		
		url = response.Value;
		
		AddButton( MainMenuDefaultButton.Create("_WebSite", "[_WebSite]", "ExtraDetailsLinkPlaceHolder", 0.75f) ).OnClick += hClickOnLink;

	}
}
