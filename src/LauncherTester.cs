/*
 * Test harness that writes the current chapter's install path and version into the registry
 * through LauncherUtils and logs both back. It then fetches the server version and logs whether an
 * update is needed.
 */
using UnityEngine;

public class LauncherTester : MonoBehaviour {
	LauncherUtils launcherUtils;
	int eymerichChapter=1;
	
	// Use this for initialization
	void Start ()
	{
		launcherUtils=new LauncherUtils();
		launcherUtils.SetUp(EymerichSystemConstants.EYMERICH_REGISTRY_PATH,EymerichSystemConstants.EYMERICH_WEBSERVER_URL);
		launcherUtils.registry.Write(	EymerichSystemConstants.KEY_EYMERICH_LOCAL_PATH[eymerichChapter], 		Application.dataPath+"/../");
		launcherUtils.registry.Write(	EymerichSystemConstants.KEY_EYMERICH_LOCAL_VERSION[eymerichChapter], 		string.Empty+EymerichSystemConstants.EYMERICH_CURRENT_VERSION[eymerichChapter]);
		
		Debug.Log(launcherUtils.registry.Read(EymerichSystemConstants.KEY_EYMERICH_LOCAL_PATH[eymerichChapter]));
		Debug.Log(launcherUtils.registry.Read(EymerichSystemConstants.KEY_EYMERICH_LOCAL_VERSION[eymerichChapter]));
		
		launcherUtils.GetServerValue(EymerichSystemConstants.KEY_EYMERICH_SERVER_VERSION[eymerichChapter],new WWWUtils.WWWResponseCallback(hCompareVersion));
	}
	
	
	public void hCompareVersion(WWWResponse response)
	{		
		// This handler checks response.error and compares against the version read back from the
		// registry, taking the server value from the response's "value" key.
		if( !string.IsNullOrEmpty(response.error) )
			return;
		
		bool toUpdate = launcherUtils.VersionsCompareGreater(launcherUtils.registry.Read(EymerichSystemConstants.KEY_EYMERICH_LOCAL_VERSION[eymerichChapter]), response.dataDictionary["value"]);
		
		Debug.Log("toUpdate="+toUpdate);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
