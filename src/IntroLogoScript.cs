/*
 * Shows a series of logos on black, fading each in with its sound, then loads the _Main scene.
 * Update advances the sequence, and OnGUI draws it and does the load once ended.
 */
using UnityEngine;

public class IntroLogoScript : MonoBehaviour
{
	public Texture2D blackTexture;
	public Texture2D[] logos;
	public float[] timePoints;
	public AudioClip[] audios;
	
	protected float _time;
	
	public Texture2D currentTexture;
	public int currentIndex;
	
	public float alpha;
	
	protected bool ended;
	protected bool endedStepHack;
	
	// Update is called once per frame
	public void Update ()
	{
		_time += Time.deltaTime;
		
		// timePoints are absolute times since start and need one entry per logo: with {3, 6} the
		// first logo shows until 3 s, the second until 6 s, then End runs. Alpha rises 2 per
		// second, so a fade-in takes half a second.
		if ( currentIndex < this.logos .Length ) {
			if ( this.currentTexture != this.logos[ currentIndex ] ) {
				this.alpha 							= 0;
				currentTexture 						= this.logos[ currentIndex ];
				if ( currentIndex < audios .Length )
					AudioSource .PlayClipAtPoint( audios[ currentIndex ], Camera.main .transform.position );
			}
			this.alpha 					+= Time.deltaTime * 2;
			this.alpha 					= Mathf .Clamp ( this.alpha, 0.0f, 1.0f );
			if ( _time > timePoints[ currentIndex ] )
				currentIndex++;
		} else
			this.End ();
		
		if ( Input .GetMouseButtonUp ( 0 ) || Input.GetKeyUp ( KeyCode.Return ) || Input.GetKeyUp ( KeyCode.Space ) || Input.GetKeyUp ( KeyCode.Escape ) )
			this.End ();
	}
	
	public void OnGUI () {
		if ( ! this.ended ) {
			// Screens under 576 pixels tall shrink the 720 by 576 logo, e.g. 480 gives 0.83;
			// taller ones never enlarge it.
			float zoomScreen 	= Mathf .Clamp ( Screen.height / 576f, 0f, 1f );
			Vector3 zoom		= new Vector2 ( zoomScreen, zoomScreen );
			
			if ( currentTexture == null )
				return;
			GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), blackTexture ); 
			GUI.color 			= new Color ( 1.0f, 1.0f, 1.0f, this.alpha );
			GUIUtility.ScaleAroundPivot( zoom, new Vector3( Screen.width / 2, Screen.height / 2 ) );
			GUI .DrawTexture ( new Rect( Screen .width / 2 - 360, Screen.height / 2 - 288, 720, 576 ), currentTexture );
			GUI .color 			= Color.white;
			GUIUtility.ScaleAroundPivot( Vector3.one, new Vector3( Screen.width / 2, Screen.height / 2 ) );
		}else if ( ! this.endedStepHack ) {
			Application .LoadLevel ( "_Main" );
			// The flag limits LoadLevel to one OnGUI call.
			this.endedStepHack = true;
		}
	}
	
	public void End () 
	{
		if ( ended )
			return;
		ended 						= true;
	}
}
