/*
 * Oscillates the object around its starting local position on each axis with a separate sine wave.
 * Each axis offset is base * sin(time * frequency) * magnitude. For example, base 1, magnitude 0.5
 * and frequency 2 give a swing of ±0.5 with a period of π seconds when timeMul is 1.
 */
using UnityEngine;

public class ArmonicMoverScript : MonoBehaviour 
{
	public Vector3 baseVector = Vector3.one;
	public Vector3 frequencyVector = Vector3.one;
	public Vector3 magnitudeVector = Vector3.one;
	public float timeOffset = 0f;
	public float timeMul = 1f;
	
	protected Vector3 _originalPosition = Vector3.zero;
	protected float _time = 0f;
	
	//*************************************************
	// PUBLIC METHODS
	//*************************************************
	void Start () 
	{
		// timeOffset sets the starting phase, so copies of the object can be put out of step.
		_time = timeOffset;
		
		_originalPosition = transform.localPosition;
	}
	
	void Update ()
	{
		// timeMul scales elapsed time, speeding up or slowing down every axis together.
		_time += Time.deltaTime * timeMul;
		
		float newX = baseVector.x * Mathf.Sin( _time * frequencyVector.x) * magnitudeVector.x;
		float newY = baseVector.y * Mathf.Sin( _time * frequencyVector.y) * magnitudeVector.y;
		float newZ = baseVector.z * Mathf.Sin( _time * frequencyVector.z) * magnitudeVector.z;
	
		
		transform.localPosition = _originalPosition + new Vector3(newX, newY, newZ);
	}
}
