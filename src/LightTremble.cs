/*
 * Animates the Light on this GameObject through up to four independent tremble channels (colour,
 * range, intensity and world position), each switched on by its use flag. Start seeds every
 * enabled channel through its init method, and Update then advances each one every frame. Each
 * channel has its own timer and a random segment length. When the timer reaches that length, the
 * init method draws a new random target and makes the old target the new start, so values drift
 * continuously instead of jumping.
 */
using UnityEngine;

public class LightTremble : MonoBehaviour {
		
	public bool useColorTremble                     = true;
	public Color startColor                         = Color.white;
	public Color endColor                           = Color.blue;
	public float colorChangeTime                    = 1;
	public float colorChangeTimeRange               = 0.5f;
	
	public bool useRangeTremble                     = true;
	public float startRange                         = 1.5f;
	public float rangeVariation                     = 1;
	public float rangeChangeTime                    = 1;
	public float rangeChangeTimeRange               = 0.5f;
	
	public bool useIntensityTremble                 = true;
	public float startIntensity                     = 1.5f;
	public float intensityVariation                 = 1;
	public float intensityChangeTime                = 1;
	public float intensityChangeTimeRange           = 0.5f;
	
	public bool usePositionTremble                  = true;
	private Vector3 startPosition;
	public Vector3 positionVariation;
	public float positionChangeTime                 = 1;
	public float positionChangeTimeRange            = 0.5f;
	
	private Light luce;
	private float color_time                        = 0;
	private float color_max_time                    = 1;
	private Color sColor;
	private Color eColor;
	private float range_time                        = 0;
	private float range_max_time                    = 1;
	private float sRange;
	private float eRange;
	private float intensity_time                    = 0;
	private float intensity_max_time                = 1;
	private float sIntensity;
	private float eIntensity;
	private float position_time                    	= 0;
	private float position_max_time                	= 1;
	private Vector3 sPosition;
	private Vector3 ePosition;
	// Use this for initialization
	void Start () {
		// Every channel writes through luce, so the GameObject needs a Light component.
		luce = gameObject.GetComponent<Light>();
		
		if(useColorTremble == true)
			initColorTremble(true);
		
		if(useRangeTremble == true)
			initRangeTremble(true);
		
		if(useIntensityTremble == true)
			initIntensityTremble(true);
		
		if(usePositionTremble == true)
			initPositionTremble(true);
	}
	
	// Update is called once per frame
	void Update () {
		if(useColorTremble == true)
			colorTremble();
		
		if(useRangeTremble == true)
			rangeTremble();
		
		if(useIntensityTremble == true)
			intensityTremble();
		
		if(usePositionTremble == true)
			positionTremble();
	}
	
	void colorTremble()
	{
		color_time += Time.deltaTime;
		if (color_time >= color_max_time)
			initColorTremble(false);
		
		// The init call above resets color_time before it is used here, so color_time /
		// color_max_time always runs from 0 to 1 within a segment.
		luce.color = Color.Lerp(sColor, eColor, color_time / color_max_time);
	}
	void initColorTremble(bool first)
	{
		color_time = 0;
		// Segment length is the change time plus a uniform offset in plus or minus the range, so
		// the defaults 1 and 0.5 give 0.5 to 1.5 seconds; it stays positive only while the range
		// is smaller than the change time, because the tremble methods divide by it.
		color_max_time = colorChangeTime + Random.Range(-colorChangeTimeRange, colorChangeTimeRange);
		
		if (first == true)
		{
			sColor = startColor;
			eColor = endColor;
		}
		else
		{
			float lMin = 0.0f;
			float lMax = 1.0f;
			float fraction = Random.Range(lMin, lMax);
			
			sColor = eColor;
			
			float _r;
			float _g;
			float _b;
			
			// Each target channel is startColor plus a random fraction of the signed
			// start-to-end difference, clamped to 0..1; with start r 0.2, end r 0.8 and fraction
			// 0.5, r becomes 0.5. Alpha is left at 1.
			_r = (endColor.r - startColor.r) * fraction;
			_g = (endColor.g - startColor.g) * fraction;
			_b = (endColor.b - startColor.b) * fraction;
			
			_r = Mathf.Clamp(startColor.r + _r, 0, 1);
			_g = Mathf.Clamp(startColor.g + _g, 0, 1);
			_b = Mathf.Clamp(startColor.b + _b, 0, 1);
				
			eColor = new Color(_r, _g, _b);
		}
	}
	
	void rangeTremble()
	{
		range_time += Time.deltaTime;
		if (range_time >= range_max_time)
			initRangeTremble(false);
		
		// Range moves by a per-frame slice of the segment's slope: going from 1.5 to 2.0 over 1
		// second, each 1/60 s frame adds about 0.0083. In the first segment start and end are
		// equal, so nothing moves until the first random target is drawn.
		float _m = (eRange - sRange) / range_max_time * Time.deltaTime;
		
		luce.range += _m;
	}
	void initRangeTremble(bool first)
	{
		range_time = 0;
		range_max_time = rangeChangeTime + Random.Range(-rangeChangeTimeRange, rangeChangeTimeRange);
		
		if (first == true)
		{
			sRange = startRange;
			eRange = startRange;
		}
		else
		{
			float _r = Random.Range(-rangeVariation, rangeVariation);
		
			sRange = eRange;
			// Clamping between 0 and the value itself only lifts a negative result to zero.
			eRange = Mathf.Clamp((float) (startRange + _r), 0, (float) (startRange + _r));
		}	
		// Snapping to sRange at each segment start throws away the leftover error from frame-sized
		// increments.
		luce.range = sRange;
	}
	
	void intensityTremble()
	{
		intensity_time += Time.deltaTime;
		if (intensity_time >= intensity_max_time)
			initIntensityTremble(false);
		
		float _m = (eIntensity - sIntensity) / intensity_max_time * Time.deltaTime;
		
		luce.intensity += _m;
	}
	void initIntensityTremble(bool first)
	{
		intensity_time = 0;
		intensity_max_time = intensityChangeTime + Random.Range(-intensityChangeTimeRange, intensityChangeTimeRange);
		
		if (first == true)
		{
			sIntensity = startIntensity;
			eIntensity = startIntensity;
		}
		else
		{
			float _r = Random.Range(-intensityVariation, intensityVariation);
		
			sIntensity = eIntensity;
			// As with range, a negative draw is lifted to zero intensity.
			eIntensity = Mathf.Clamp((float) (startIntensity + _r), 0, (float) (startIntensity + _r));
		}	
		luce.intensity = sIntensity;
	}
	
	void positionTremble()
	{
		position_time += Time.deltaTime;
		if (position_time >= position_max_time)
			initPositionTremble(false);
		
		float _m_x = (ePosition.x - sPosition.x) / position_max_time * Time.deltaTime;
		float _m_y = (ePosition.y - sPosition.y) / position_max_time * Time.deltaTime;
		float _m_z = (ePosition.z - sPosition.z) / position_max_time * Time.deltaTime;
		
		transform.position = new Vector3((float) (transform.position.x + _m_x),
										 (float) (transform.position.y + _m_y),
										 (float) (transform.position.z + _m_z));
	}
	void initPositionTremble(bool first)
	{
		position_time = 0;
		position_max_time = positionChangeTime + Random.Range(-positionChangeTimeRange, positionChangeTimeRange);
		
		if (first == true)
		{
			// startPosition is captured only once and stays the anchor, so each target lies within
			// positionVariation of where the light started.
			startPosition = transform.position;
			
			sPosition = transform.position;
		}
		else
		{
			sPosition = ePosition;
		}
		
		// Each axis gets an independent offset in plus or minus positionVariation. Unlike range
		// and intensity, the first segment already has a real target, and position is not snapped
		// back at segment starts.
		float _eP_x = startPosition.x + Random.Range(-positionVariation.x, positionVariation.x);
		float _eP_y = startPosition.y + Random.Range(-positionVariation.y, positionVariation.y);
		float _eP_z = startPosition.z + Random.Range(-positionVariation.z, positionVariation.z);
		
		ePosition = new Vector3(_eP_x, _eP_y, _eP_z);
	}
}
