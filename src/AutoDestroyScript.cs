/*
 * Destroys its GameObject once the accumulated frame time exceeds maxTime.
 */
using UnityEngine;

public class AutoDestroyScript : MonoBehaviour 
{
	public float maxTime = 0;
	public float time = 0;
	
	//*************************************************
	// PUBLIC METHODS
	//*************************************************
	void Start()
	{
		
	}
	
	void Update ()
	{
		time+=Time.deltaTime;
		
		// A strict comparison, so with maxTime 0 the object goes on the first frame that has a
		// positive delta time.
		if(time > maxTime)
		{
			Destroy(this.gameObject);
		}
	}
}
