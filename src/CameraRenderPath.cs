/*
 * Hands the rendering path chosen in the Inspector (Forward by default) to the platform manager
 * once, at start.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class CameraRenderPath : MonoBehaviour
{
    public RenderingPath renderPath = RenderingPath.Forward;
	
	void Start()
	{
		PlatformManager.Self.SetUpRenderPathCamera(renderPath);
	}
	
	void Update()
	{
	}


}
