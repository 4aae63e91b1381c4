/*
 * Each frame, orbits this object around the target's position on the axis given by normalized
 * rotationDelta, turning speed degrees per second.
 */
using UnityEngine;

public class LocalRotateAroundScript : MonoBehaviour 
{
	public enum RotateMode
	{
		LOOP, 
		PINGPONG
	}
	
	
	public Transform target;
	public RotateMode mode;
	public Vector3 rotationDelta;
	public float speed = 1;
    // Use this for initialization
    void Start(){
        
    }

    void Update ()
    {
		switch(mode)
		{
			case RotateMode.LOOP:
				// Scaling by Time.deltaTime keeps the orbit rate the same at any frame rate.
				transform.gameObject.transform.RotateAround(target.transform.position, rotationDelta.normalized, speed*Time.deltaTime);
			break;
			case RotateMode.PINGPONG:
			break;
		}
    }
}
