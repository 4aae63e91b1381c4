/*
 * Spawns a camera-facing sparkle at this object at random intervals. time starts between 0 and
 * freq, and a sparkle appears once time exceeds a threshold re-drawn each frame between freq+20
 * and freq+50, after which time resets.
 */
using UnityEngine;
using System;
using PelveTec.AdventureEngine;

public class GemmaSparkleScript : MonoBehaviour {

	float time;

	public float freq = 4;
	
	// Use this for initialization
	void Start () {
		time = UnityEngine.Random.Range(0,freq);
	}
	
	// Update is called once per frame
	void Update () {
		time+=Time.deltaTime;
		
		if (time>UnityEngine.Random.Range(freq+20,freq+50)){
			
			time = UnityEngine.Random.Range(0,freq);
			
			GameObject newSparkle = ResourcesManager.Self.GetGameObjectFromCustomPrefab("Sparkle");
			newSparkle.transform.position = transform.position;
			newSparkle.transform.LookAt(Camera.main.transform.position);
			newSparkle.AddComponent<AutoDestroyScript>().maxTime = 1.5f;

		}
	}
}
