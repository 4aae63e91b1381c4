/*
 * Marks its GameObject in Start so it survives scene loads.
 */
using UnityEngine;

public class DontDestroyScript : MonoBehaviour 
{
	//*************************************************
	// PUBLIC METHODS
	//*************************************************
	void Start () 
	{
		DontDestroyOnLoad(this.gameObject);		
	}
	
	void Update ()
	{
		
	}
}
