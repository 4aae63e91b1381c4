/*
 * On Start, gives this renderer and its child renderers the set material and a render queue of 100
 * times local z; for example, z 25.5 gives 2550. Objects named with _Fader or SkyPlane are skipped
 * along with their children.
 */
using UnityEngine;

public class MobileSortScript : MonoBehaviour
{
	public Material material;
	
	void Start ()
	{
		SetQueue (renderer);
	}
	
	void Update ()
	{
	}
	
	void SetQueue (Renderer render) 
	{
		if (render == null || render.gameObject.name.Contains("_Fader") || render.gameObject.name.Contains("SkyPlane"))
			return;
		
		if (render != null) 
		{
			render.material = material;
			float newQueue = render.gameObject.transform.localPosition.z*100;
			render.material.renderQueue = (int)newQueue;
		}
		
		foreach(Transform child in render.gameObject.transform) {
			if (child.gameObject.renderer != null) 
			{
				SetQueue (child.gameObject.renderer);
			}
		}
	}
}
