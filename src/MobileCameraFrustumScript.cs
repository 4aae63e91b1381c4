using UnityEngine;

public class MobileCameraFrustumScript : MonoBehaviour
{
	public Vector2 nearFar;
	public bool androidOrIOS = true;
	
	void Awake()
	{
#if UNITY_ANDROID || UNITY_IPHONE
		if (androidOrIOS == true)
			AdjustNearFar();
#endif
	}
	
	public void AdjustNearFar()
	{
		camera.near = nearFar.x;
		camera.far = nearFar.y;
	}
}
