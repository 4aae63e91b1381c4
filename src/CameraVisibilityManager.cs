/*
 * Only logs its GameObject's name when it wakes; it has no other behaviour.
 */
using UnityEngine;

public class CameraVisibilityManager : MonoBehaviour {
		
	void Start () {
	
	}
	
	// Use this for initialization
	void Awake () {
		Debug.Log("Awake!!!!! " + gameObject.name);
	}
	
	
	// Update is called once per frame
	void Update () {
		
	}
}
