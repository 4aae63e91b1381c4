/*
 * Shows the expansion-file state on Android and loads the next scene once the main OBB file is
 * present. OnGUI checks for the OBB on every frame, sets state, and starts the loadLevel
 * coroutine: at once if the file already exists, or after a click starts a fetch. Update enables
 * only the renderer whose index matches state and stretches the unzip bar by unzipProgress.
 * loadLevel polls every half second until the main OBB path appears, then loads nextScene.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Prime31;
using PelveTec.AdventureEngine;

public class DownloadObbExample : MonoBehaviour
{
    /// <summary>
    /// The enum order matters: Update uses each value's integer as its index into renderStates, so
    /// CONNECTING is element 0 and UNZIP is element 3.
    /// </summary>
    public enum DOBBStates { CONNECTING, DOWNLOAD, ERROR, UNZIP };
    string expPath;
	string logtxt;
	bool alreadyLogged=false;
	bool fetchStarted=false;
    string nextScene ="IntroVideo";
	int version = 1;
	
    public DOBBStates state=DOBBStates.CONNECTING;
    public Renderer[] renderStates;
    public GameObject unzipBar;
    public Renderer unzipBarRenderer;
    public float unzipProgress=0;
    public GUISkin mySkin;
	
	/// <summary>
	/// Starts true, so loadLevel skips the cached WWW load and goes straight to LoadNextScene; only
	/// when this is false is the file loaded through the cache first.
	/// </summary>
	public bool downloadStarted=true;
    
	private void log(string t)
	{
		logtxt+=t+"\n";
		 print("MYLOGV2 "+t);
	}
    public void Update()
    {
        for (int i = 0; i < renderStates.Length; i++)
        {
            Renderer r = renderStates[i];
			
			int currentState=(int)state;
			
            if (i == currentState)
            {
                if (!r.enabled)r.enabled = true;

            }else
            {
                if (r.enabled)r.enabled = false;
            }
        }

        switch (state)
        {
            case DOBBStates.UNZIP:
                {
                    if (!unzipBarRenderer.enabled)unzipBarRenderer.enabled = true;

                    unzipBar.renderer.transform.localScale = new Vector3(unzipProgress, 1,1);
                }
                break;
        }
    }
    public void OnGUI()
    {
		GUI.skin=mySkin;
        if (!GooglePlayDownloader.RunningOnAndroid())
        {
           state=DOBBStates.ERROR;
           return;
        }
        
		expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (expPath == null)
        {
			state=DOBBStates.ERROR;
			return;
        }
        string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
        string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
		
        // Runs once. It logs the paths and, if the main OBB is already present, switches to UNZIP
        // and starts loadLevel without waiting for a click.
        if (!alreadyLogged)
		{
			alreadyLogged=true;
			log("expPath = " + expPath);
			log("Main = " + mainPath);
			if (mainPath != null)
				log("Main = " +mainPath.Substring(expPath.Length));

			if (mainPath != null)
			{
				state=DOBBStates.UNZIP;
				Update();
				StartCoroutine(loadLevel());
			}
		}
        // With no main OBB, each frame resets state to DOWNLOAD until a left-button release starts
        // the fetch; fetchStarted stops later releases from starting a second loadLevel.
        if (mainPath == null)
        {
            //File does not exist
            state = DOBBStates.DOWNLOAD;
            if (Input.GetMouseButtonUp(0))
            {
				Debug.Log("***************************** START DOWNLOAD ***"); 
                GooglePlayDownloader.FetchOBB();
				
                state = DOBBStates.UNZIP;
                Update();
                if (!fetchStarted)
                {
                    fetchStarted=true;
                    StartCoroutine(loadLevel());
                }
            }
		}
    }

	protected IEnumerator loadLevel()
    {
		
		log("LOAD LEVEL:"+nextScene+"  ");
		
		state = DOBBStates.UNZIP;
        Update();
        //WAIT FOR MAIN LOADED
        string mainPath;
			 
        do
        {
            yield return new WaitForSeconds(0.5f);
            mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			log("waiting mainPath "+mainPath);
        } while (mainPath == null);
		
		  if (!downloadStarted)
		  {
	    downloadStarted=true;
		string uri="file://"+mainPath;
		  
		log("downloading "+uri);
		// The version number keys the cache entry, so after the first load the same file at
		// version 1 is served from the cache.
		WWW www = WWW.LoadFromCacheOrDownload(uri, version);
            while (!www.isDone)
            {
				unzipProgress=www.progress;
				
				log(" CACHE PROGRESS "+www.progress);
                yield return null;
            }
			
			yield return www;
			
			if (www.error!=null)
				log("www error "+www.error);
			else
				LoadNextScene() ;
		  } else
		  {
		  	LoadNextScene() ;
		  }
    }

    public void LoadNextScene() {
      
        Debug.Log("DONE: loading scene"+ nextScene);
        Application.LoadLevel(nextScene);
    }
}
