/*
 * Drives this object's light intensity every frame from a cosine of time.
 */
using System;
using UnityEngine;

public class SpotTremble : MonoBehaviour {
	// Update is called once per frame
	void Update () 
	{
		light.intensity = Mathf.Cos(Time.time/15 + Mathf.Tan(Time.time/20) - UnityEngine.Random.Range(2f,3f));
	}
}
