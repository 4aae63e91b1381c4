/*
 * Holds a label and a flag for a placeholder marker and runs in edit mode too, but Start and
 * Update do nothing.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

[ExecuteInEditMode]
public class DebugPlaceHolderScript : MonoBehaviour 
{
	public string label = string.Empty;
	
	public bool isPlaceHolderFrom = false;
	private Transform _mainDestinationPoint;
	
	private Vector3 pos2D;
	
	//*************************************************
	// PUBLIC METHODS
	//*************************************************
	void Start () 
	{
		
	}
	
	void Update()
	{
		
	}
}
