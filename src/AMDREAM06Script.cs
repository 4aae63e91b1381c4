/*
 * Start disables two camera effects, zeroes the current character's rotation variables and dims
 * ambient light from 1 to 0.75 over 4 seconds. If ITEM_AMDREAM06_CHAR7 or MINIGAME_AMDREAM06_SFI07
 * is in a checked state, it also runs a flash sequence. Update puts the main camera behind
 * eymerich, at a height and pitch set by eymerich's distance to eymerichClone, and keeps
 * _Particles and archContainer following eymerich.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.States;
using PelveTec.Variables;

public class AMDREAM06Script : MonoBehaviour
{	
	private bool flashed = false;
	
	private GameObject _particles = null;
	private GameObject _eymerich = null;
	private GameObject _archContainer = null;
	private GameObject _eymerichClone = null;

	void Start()
	{
		Camera.main.GetComponent<NoiseAndGrain>().enabled = false;
		Camera.main.GetComponent<BloomAndLensFlares>().enabled = false;

		// Without a running adventure only the camera effects change, because every lookup below
		// needs Adventure.current.
		if (Adventure.current == null) return; //For testing animations

		var var = AdventureLogicUtils.Self.currentCharacterElement.variables;
		var.SetFloat("RotationX", 0.0f);
		var.SetFloat("RotationY", 0.0f);
		var.SetFloat("RotationZ", 0.0f);
		
		Easing.easeFloat(1, 0.75f, 4, EasingType.InOutCubic).setOnEasingProgressFloat(delegate(Easing es, float val) 
        {
			RenderSettings.ambientLight = new Color(val, val, val, 1);
		});
		
		
		AdventureElementLogic demeter = Adventure.current.logic.GetElementByID("ITEM_AMDREAM06_CHAR7");
		// Any one of these three states starts the sequence: fog thickens to 0.75 in 1 second with
		// a matching grey, Fire is shown, colour correction is removed and bell and thunder play
		// together.
		if (demeter.IsState("SECONDSTATE") || demeter.IsState("THIRDSTATE") || Adventure.current.logic.GetElementByID("MINIGAME_AMDREAM06_SFI07").IsState("SUCCESS"))
		{
			if (!flashed)
			{
	        	Easing.easeFloat(RenderSettings.fogDensity, 0.75f, 1, EasingType.InCubic).setOnEasingProgressFloat(delegate(Easing es, float val) 
	            {
					RenderSettings.fogDensity = val;
					RenderSettings.fogColor = new Color(val, val, val, val); 
				});
				
				flashed = true;
			}

			GameObject.Find("Fire").renderer.enabled = true;

			//turn of effects
			var colorCorrectionCurves = Camera.main.GetComponent<ColorCorrectionCurves>();
			if (colorCorrectionCurves != null)

				Destroy(colorCorrectionCurves);

			((AdventureView_Default)Adventure.current.view).ZoomOnGenericTexture("DEMETER", true);
			
			AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx(@"Sfx/singleBell"), Camera.main.transform.position, ResourcesManager.Self.sfxVolume);
			AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx(@"Sfx/thunder"), Camera.main.transform.position, ResourcesManager.Self.sfxVolume);

			// Removes the final nails in the coffin start SFX
			GameObject nails = GameObject.Find("carcasson_loop_02");
			if (nails != null)
				DestroyImmediate(nails);
		}
	}

	void Update()
	{		
		// Each lookup repeats until it finds its object and returns early while the object is
		// missing. The camera therefore waits for both characters, and the later steps wait for
		// _Particles and then archContainer.
		if (_eymerichClone == null)
		{
			_eymerichClone = GameObject.Find("eymerichClone");
		}

		if (_eymerichClone == null)
		{
			return;
		}

		if (_eymerich == null)
		{
			_eymerich = GameObject.Find("eymerich");
		}
		
		if (_eymerich == null)
		{
			return;
		}

		
		Camera.main.transform.position = new Vector3(0, 3.775616f, _eymerich.transform.position.z - 2);
		
		// Example: a distance of 3 gives tempPosition 2, so camera y is 2, z is eymerich.z - 1 and
		// pitch is 40 - 1.775616*3.5 ≈ 33.8°. The [1,4] clamp keeps pitch between about 30.3° and
		// 40.8°.
		float tempPosition = Vector3.Distance(_eymerichClone.transform.position, _eymerich.transform.position) - 1;
		tempPosition = Mathf.Clamp(tempPosition, 1, 4);
		
		Camera.main.transform.position = new Vector3(0, Mathf.Clamp(tempPosition, 1, 10), _eymerich.transform.position.z - (tempPosition + 1) + 2);
		

		Camera.main.transform.rotation = Quaternion.Euler(new Vector3(Mathf.Clamp(40 - (3.775616f - tempPosition) * 3.5f, 20, 50), 0, 0));
		
		if (_particles == null)
		{
			_particles = GameObject.Find("_Particles");
		}
		
		if (_particles == null)
		{
			return;
		}
		
		_particles.transform.position = _eymerich.transform.position;
		
		
		if (_archContainer == null)
		{
			_archContainer = GameObject.Find("archContainer");
		}
		
		if (_archContainer == null)
		{
			return;
		}
		
		// Places the container opposite eymerich at three times its z: eymerich at z 2 puts it at
		// z -6.
		_archContainer.transform.position = new Vector3(0, 0, -_eymerich.transform.position.z * 3);
		
	}
}
