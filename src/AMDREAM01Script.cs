/*
 * Opens the scene by disabling three camera effects and tweening in the lighting. Ambient light
 * rises to 0.75, and LIGHT01 and LIGHT02 rise to 0.5 and 1.0, all over 5 seconds. Sun shafts rise
 * to 2.32 once a 3-second easing ends. Each frame tints the background between black and red by
 * camera x.
 */
using UnityEngine;
using PelveTec.AdventureEngine;


public class AMDREAM01Script : MonoBehaviour
{
	private Color COLOR_RED = new Color(0.1f, 0.0f, 0f, 1.0f);
	private Color COLOR_BLACK = new Color(0.0f, 0.0f, 0.0f, 1.0f);
	private SunShafts sunShaft;

	void Start()
	{	
		Camera.main.GetComponent<BloomAndLensFlares>().enabled = false;
		Camera.main.GetComponent<DepthOfFieldScatter>().enabled = false;
		Camera.main.GetComponent<Tonemapping>().enabled = false;
		
		sunShaft = Camera.main.GetComponent<SunShafts>();
		
		Easing.easeFloat(0, 1, 3, EasingType.Linear).setOnEasingComplete(delegate()
        {
			Easing.easeFloat(0, 2.32f, 5, EasingType.InOutCubic).setOnEasingProgressFloat(delegate(Easing es, float val) 
			{
				if (sunShaft != null)
					sunShaft.sunShaftIntensity = val;
			});
		});
		
		Easing.easeFloat(0, 0.75f, 5, EasingType.InCubic).setOnEasingProgressFloat(delegate(Easing es, float val) 
        {
			RenderSettings.ambientLight = new Color(val, val, val, 1);
		});
		
		GameObject light01 = GameObject.Find("LIGHT01");
		GameObject light02 = GameObject.Find("LIGHT02");
		Easing.easeFloat(0, 0.5f, 5, EasingType.InCubic).setOnEasingProgressFloat(delegate(Easing es, float val) 
        {
			if (light01 != null)
				light01.light.intensity = val;
			if (light02 != null)
				light02.light.intensity = val * 2.0f;
			});
	}

	void Update()
	{	
		// Color.Lerp clamps its factor to 0..1. At x=0 the factor is -1, which gives black. At x=8
		// it is |cos(t/10)|, so the tint cycles to red about every 31 seconds.
		Camera.main.backgroundColor = Color.Lerp(COLOR_BLACK, COLOR_RED, Mathf.Abs(Mathf.Cos(Time.time / 10.0f)) * (Mathf.Abs(Camera.main.transform.position.x / 4.0f) - 1));
	}
}
