/*
 * Launcher start-up: Start asks the server, through LauncherUtils, for the current chapter's
 * latest version and for the web page addresses of chapters 2 to 4, and shows the local version in
 * the "TextVersion" text. Each response handler ignores errors. hCompareVersion sets the static
 * ToUpdate flag, and the page handlers overwrite the default web page entries that ButtonScript
 * opens. Update sends typed characters to the accessibility audio, updates the accessible menu,
 * and eases the camera between two positions depending on the accessibility toggle.
 */
using UnityEngine;


using PelveTec.AdventureEngine;

public class LauncherEntryPoint : MonoBehaviour {

	public static bool ServerVersionKnown=false;
	
	LauncherUtils launcherUtils;
	
	int accessibilityState=0;
	
	
	int eymerichChapter=1;
	
	// Use this for initialization
	void Start ()
	{
		launcherUtils=new LauncherUtils();
		launcherUtils.SetUp(EymerichSystemConstants.EYMERICH_REGISTRY_PATH, EymerichSystemConstants.EYMERICH_WEBSERVER_URL);
		
		launcherUtils.GetServerValue(	EymerichSystemConstants.KEY_EYMERICH_SERVER_VERSION[eymerichChapter], 	new WWWUtils.WWWResponseCallback(hCompareVersion));
		
		launcherUtils.GetServerValue(	EymerichSystemConstants.KEY_EYMERICH_WEB_PAGE[2], 	new WWWUtils.WWWResponseCallback(hWebpageChapter2));
		launcherUtils.GetServerValue(	EymerichSystemConstants.KEY_EYMERICH_WEB_PAGE[3], 	new WWWUtils.WWWResponseCallback(hWebpageChapter3));
		launcherUtils.GetServerValue(	EymerichSystemConstants.KEY_EYMERICH_WEB_PAGE[4], 	new WWWUtils.WWWResponseCallback(hWebpageChapter4));
		
		
		
		
		GameObject.Find("TextVersion").guiText.text = "v. "+EymerichSystemConstants.EYMERICH_CURRENT_VERSION[eymerichChapter];
		
	}
	
	public void OnDestroy(){
	PelveTec.AdventureEngine.AdventureAccessibility.DestroyAccessibilityAudioMenu();
		
	}
	
	public static bool ToUpdate=false;
	
	public void hCompareVersion(WWWResponse response)
	{		
		// This is set before the error check, so ServerVersionKnown means only that a reply came
		// back, even a failed one; on error ToUpdate keeps its previous value.
		ServerVersionKnown=true;
		
		if( response.HasError() )
			return;
		
		// The local version is turned into a string by prefixing string.Empty before it is
		// compared with the server value.
		bool toUpdate = launcherUtils.VersionsCompareGreater(string.Empty+EymerichSystemConstants.EYMERICH_CURRENT_VERSION[eymerichChapter], response.Value);
	ToUpdate = toUpdate;
	}
	
	public void hWebpageChapter2(WWWResponse response)
	{
		if( response.HasError() )
			return;
		
		EymerichSystemConstants.EYMERICH_DEFAULT_WEB_PAGES[2]=response.Value;
	
	}
	public void hWebpageChapter3(WWWResponse response)
	{
		if( response.HasError() )
			return;
		
		EymerichSystemConstants.EYMERICH_DEFAULT_WEB_PAGES[3]=response.Value;
	
	}
	
	public void hWebpageChapter4(WWWResponse response)
	{
		if( response.HasError() )
			return;
		
		EymerichSystemConstants.EYMERICH_DEFAULT_WEB_PAGES[4]=response.Value;
	
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.inputString.Length > 0 ) {
				AdventureAccessibility.PlayCharFromLauncher(Input.inputString);
			
		}
	
		
		MainMenuAccessible.Self.Update();
		
		if (AdventureConfig.AccessibilityToggle == true){
			Camera.main.transform.position=Vector3.Lerp(Camera.main.transform.position,new Vector3(-3.31218f, -5.549064f, -10.41214f),10*Time.deltaTime);
		}
		else {
			Camera.main.transform.position=Vector3.Lerp(Camera.main.transform.position,new Vector3(0.7107048f, 1.0f, -10.41214f),10*Time.deltaTime);
		}
	
	}
}
