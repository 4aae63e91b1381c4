/*
 * Spins this object each frame by rotationDelta times speed, in local space, so the turn rate
 * follows the frame rate.
 */
using UnityEngine;

public class LocalRotateScript : MonoBehaviour 
{
    public Vector3 rotationDelta;
	public float speed = 1;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update ()
    {
        transform.gameObject.transform.Rotate(rotationDelta * speed);
    }
}
