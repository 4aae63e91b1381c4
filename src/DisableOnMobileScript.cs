/*
 * Destroys its game object on Start; the low-resolution check returns early, but both paths end in
 * Destroy.
 */
using UnityEngine;

public class DisableOnMobileScript : MonoBehaviour
{
	public bool alsoInLowResolution = true;
	
	void Start ()
	{
		if (alsoInLowResolution == true)
		{
				if ((GfxModes.current is GfxMode_Hig) == false)
			{
				//User is using a low resolution, so destroy
				Destroy(gameObject);
				return;
			}
		}
		
		Destroy(gameObject);
	}
	
	void Update ()
	{
	}
}
