/*
 * Scrolls the main texture horizontally on all of the renderer's materials at velocity units per
 * second, keeping the offset below 1.
 */
using UnityEngine;

public class TexturePan : MonoBehaviour
{
	private float offset;  //used to keep track of multiple materials
	public float velocity = 1.0f;  //the texture offset will be increased by this value in every seconds
	
	
	private void Start()
	{
		//when it is just one texture, the Repeat mode of texture wrap setting does not works, so need to set it this way
		renderer.material.mainTexture.wrapMode = TextureWrapMode.Repeat;
	}
	
	private void Update()
	{
		// The offset is read back from the first material each frame, so every material follows
		// that value.
		offset = renderer.material.mainTextureOffset.x;  //the texture offset gets updated only when is needed
		offset += velocity * Time.deltaTime;  //calculate the offset change per frame
		
		// Only the integer part is removed, so 1.3 wraps to 0.3; only offsets at or above 1 are
		// wrapped.
		if(offset >= 1) offset -= Mathf.Floor(offset);  //decrease the offset ( reset it ) when it come to 1
		
		foreach(Material material in renderer.materials)
		{	
			material.mainTextureOffset = new Vector2(offset, 0);  //change the texture offset
		}
	}
}
