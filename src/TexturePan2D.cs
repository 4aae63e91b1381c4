/*
 * Scrolls one texture of the renderer's material from startOffset along the direction mulFactor,
 * at velocity per second.
 */
using UnityEngine;

public class TexturePan2D : MonoBehaviour {
	private float offset;  //used to keep track of multiple materials
	public float velocity = 1.0f;  //the texture offset will be increased by this value in every seconds
	public Vector2 mulFactor = Vector2.one;
	public Vector2 startOffset = Vector2.zero;
	
	
	
	private void Start()
	{
		//when it is just one texture, the Repeat mode of texture wrap setting does not works, so need to set it this way
		renderer.material.mainTexture.wrapMode = TextureWrapMode.Repeat;
	}
	
	private void Update()
	{
		// Unlike TexturePan, the offset keeps growing here and is never wrapped.
		offset += velocity * Time.deltaTime;  //calculate the offset change per frame
		
		// Only the first property found, checked in the order _AlphaTex, _NoiseTex, _BumpMap, is
		// scrolled, and the main texture is the fallback. For example, offset 2 with mulFactor (1,
		// 0.5) and a zero startOffset gives (2, 1).
		if (renderer.material.HasProperty("_AlphaTex"))
			renderer.material.SetTextureOffset("_AlphaTex", startOffset + new Vector2(offset*mulFactor.x, offset*mulFactor.y));
		else if (renderer.material.HasProperty("_NoiseTex"))
			renderer.material.SetTextureOffset("_NoiseTex", startOffset + new Vector2(offset*mulFactor.x, offset*mulFactor.y));
		else if (renderer.material.HasProperty("_BumpMap"))
			renderer.material.SetTextureOffset("_BumpMap", startOffset + new Vector2(offset*mulFactor.x, offset*mulFactor.y));
		else
			renderer.material.mainTextureOffset = startOffset + new Vector2(offset*mulFactor.x, offset*mulFactor.y);
	}
}
