/*
 * Destroys its object on screens wider than 3:2; for example, 1920x1080 gives a ratio of 1.78.
 */
using UnityEngine;

public class DisableOn16_9Script : MonoBehaviour
{
	void Start ()
	{
		float ratio = (float)Screen.width/(float)Screen.height;
		if (ratio > 1.5f)
		{
			Destroy(gameObject);
		}
	}
	
	void Update ()
	{
	}
}
