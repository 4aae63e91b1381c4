/*
 * Forces the scene ambient light to AmbientLight on every frame.
 */
using UnityEngine;

public class ModAmbientLight : MonoBehaviour {

	public Color AmbientLight;

	void Start () {

	}
	
	void Update () {
		RenderSettings.ambientLight = AmbientLight;
	}
}
