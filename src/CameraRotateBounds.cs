/*
 * Holds a min and max for rotation; when zoomFx is on, it also slides this object between two
 * points according to its own pitch.
 */
using UnityEngine;

public class CameraRotateBounds : MonoBehaviour 
{
	public float min;
	public float max;
	
	public bool zoomFx;
	public Vector3 zoomFxVa;
	public Vector3 zoomFxVb;
	public Vector2 zoomRotXEdges;
	
	public void Update () 
	{
		if(! zoomFx) return;
		
		// Make zoom transform
		float rot = transform.rotation.eulerAngles.x;
		
		// Example: with edges (10, 40), a pitch of 25 gives 0.5, so the object sits midway;
		// Vector3.Lerp clamps values outside 0 to 1.
		float lerp = (rot - zoomRotXEdges.x)/(zoomRotXEdges.y-zoomRotXEdges.x);
		
		transform.position = Vector3.Lerp(zoomFxVa, zoomFxVb, lerp);
		
	}

}
