/*
 * Maps viewport-based meshes in the given objects to this camera as though the screen were 480×320
 * by default. It forces that aspect, lets each CViewportMapping found among the objects' children
 * map its mesh, and then restores the aspect from the screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraUVMapper : MonoBehaviour 
{
	public float _origScreenWidth = 480;
	public float _origScreenHeight = 320;
	
	void Start () {
	
	}
	
	public void computeUVMapping(List<GameObject> gobjsList) {
		// 480 / 320 gives an aspect of 1.5 while the meshes are mapped.
		camera.aspect = _origScreenWidth / _origScreenHeight;
		
		foreach(GameObject go in gobjsList) {
			CViewportMapping[] vpMappings = go.GetComponentsInChildren<CViewportMapping>();
			foreach(CViewportMapping vpm in vpMappings) {
				vpm.mapMesh(camera);
			}
		}		
		
		camera.ResetAspect();
	}
}
