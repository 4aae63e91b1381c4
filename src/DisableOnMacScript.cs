/*
 * Start and Update are empty, so the component has no effect.
 */
using UnityEngine;

public class DisableOnMacScript : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
	}
}
