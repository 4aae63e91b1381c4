/*
 * Spawns rain splashes at random points in a box whose min/max per axis come from rangeX, rangeY
 * and rangeZ. The wait threshold is redrawn from rangeFreq every frame.
 */
using UnityEngine;

public class RainSplashAreaScript : MonoBehaviour {
	public Vector2 	rangeX,			rangeZ, 					rangeY;
	public Vector2  rangeFreq;
	protected float _time;
	public float	splashYaw = 60.6524f;	
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		float _freq = Random.Range(rangeFreq.x, rangeFreq.y);
		
		if(_time > _freq)
		{
			Vector3 pos = new Vector3(Random.Range(rangeX.x, rangeX.y),
					 				  Random.Range(rangeY.x, rangeY.y),
									  Random.Range(rangeZ.x, rangeZ.y));
			
			GameObject go = (GameObject)PelveTec.AdventureEngine.ResourcesManager.Self.GetGameObjectFromCommonPrefab("Fx/RainSplash");
			
			go.transform.position = pos;
			// Rotating 90 degrees on X lays the splash flat, and splashYaw turns it.
			go.transform.rotation = Quaternion.Euler(90, splashYaw, 0);
			_time = 0;
		}
		
		_time += Time.deltaTime;
	}
}
