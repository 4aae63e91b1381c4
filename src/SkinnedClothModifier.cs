/*
 * Pushes a SkinnedCloth on this object or a child sideways with an oscillating external
 * acceleration along X. The component removes itself in Start when it finds no cloth.
 */
using UnityEngine;

public class SkinnedClothModifier : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		cloth = this.GetComponentInChildren<SkinnedCloth>();
		if (cloth == null)
		{
			Destroy(this);	
		}
	}
	

	private SkinnedCloth cloth;
	public  float        minX;
	public  float        maxX;
	public  float        speed;
	
	// Update is called once per frame
	void Update()
	{
		if (cloth == null)
		{
			// no cloth.  no work to do!
			return;	
		}
		
		float range = (maxX - minX)/2;
		// The acceleration centres midway between minX and maxX and swings by up to half their difference, with the swing
		// further scaled by cos(time).
		cloth.externalAcceleration = new Vector3( minX + range + (Mathf.Sin(Time.time * speed) * range) * Mathf.Cos(Time.time),0,0);
	}
}
