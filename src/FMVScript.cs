using UnityEngine;
using PelveTec.AdventureEngine;

public class FMVScript : MonoBehaviour 
{
	public string streamingTextureName = string.Empty;
	public string nextSceneName;
	public string nextSceneNameSteam;
	
	/// <summary>
	/// Set from the screen size when the component is created.
	/// </summary>
	protected Rect _screenRectangle = new Rect(0,0 ,Screen.width, Screen.height);
	
	public string accessibileAudioIDAsVideoReplace = string.Empty;
	public string accessibileMusicReplace = string.Empty;
	
	/// <summary>
	/// Stays 0 if the replacement clip fails to load, so the timed path stops on the first frame.
	/// </summary>
	private float accessibileAudioLen = 0f;
	private float accessibleTime = 0f;
	private bool stopped = false;
		
	//*************************************************
	// EVENT
	//*************************************************
	public event Adventure.GenericDelegateVOID OnEnd;
	
	//*************************************************
	// PUBLIC METHODS
	//*************************************************
	void Start () 
	{
		GameObject o = GameObject.Find ("GuiCamera");
		if (o != null)
		{
			o.camera.enabled = false;
		}
		
		// Turns off vertical sync while the video plays.
		QualitySettings.vSyncCount = 0;
		
		if(AdventureConfig.AccessibilityToggle && accessibileAudioIDAsVideoReplace != string.Empty)
		{
			AudioClip newClip = ResourcesManager.Self.LoadDubbingAudioClip("eymerich",ResourcesManager.Self.GetAudioFromTextID(SentenceReader.Self.GetReaderLangID(),accessibileAudioIDAsVideoReplace));
			if(newClip != null)
			{
				if(accessibileMusicReplace != string.Empty)
				{
					ResourcesManager.Self.PlaySoundTrack(accessibileMusicReplace);
				}
				
				AudioSource.PlayClipAtPoint(newClip, Camera.main.transform.position);
				accessibileAudioLen = newClip.length;
			}	
		}
		else
		{
			ResourcesManager.Self.StopSoundTrack();
			
			// Stop is called right after PlayMovie returns.
			iPhoneUtils.PlayMovie(streamingTextureName, Color.black, iPhoneMovieControlMode.CancelOnInput );
			Stop();
		}
	}
	
	public void OnDisable()
	{
		GameObject o = GameObject.Find ("GuiCamera");
		if (o != null)
		{
			o.camera.enabled = true;
		}
	}
	
	void Update () 
	{
		// The key and mouse check calls Stop regardless of the stopped flag.
		if(Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Space) || Input.GetMouseButtonUp(0)){
			Stop();
			return;
		}
		
		if(AdventureConfig.AccessibilityToggle)
		{
			if(accessibileAudioIDAsVideoReplace != string.Empty)
			{
				accessibleTime += Time.deltaTime;
				// The stopped flag ensures the timed path calls Stop only once.
				if(!stopped && accessibleTime > accessibileAudioLen)
				{
					Stop();
				}
			}
		}
		else
		{
			
		}
	}
	
	private void Stop()
	{
		// Stop re-enables GuiCamera, so OnDisable doing the same later has no further effect.
		stopped = true;
		
		GameObject o = GameObject.Find ("GuiCamera");
		if (o != null)
		{
			o.camera.enabled = true;
		}
		
		if(OnEnd != null){
			OnEnd();
		}
		
		// With no next scene name, no scene is loaded and only OnEnd is raised.
		if (!string.IsNullOrEmpty(nextSceneName))
		{
			// Steam version ? 
			if(SubVersioningDef.CurrentVersion.Steam)
			{
				// On the Steam build, an empty Steam scene name falls back to the normal next
				// scene.
				if(!string.IsNullOrEmpty(nextSceneNameSteam))
				{
					Application.LoadLevel(nextSceneNameSteam);
				}
				else
				{
					Application.LoadLevel(nextSceneName);
				}
			}
			// No, load normal cut scene
			else
			{			
				Application.LoadLevel(nextSceneName);
			}
		}	
	}
	
	void OnGUI()
	{
	}
}
