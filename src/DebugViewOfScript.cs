/*
 * Holds a label and a colour for a debug marker and runs in edit mode too, but Start and Update do
 * nothing.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

[ExecuteInEditMode]
public class DebugViewOfScript : MonoBehaviour 
{
	public string label = string.Empty;
	public Color color = Color.green;
	private Transform _mainInteractionPoint;
	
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
