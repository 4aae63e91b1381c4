/*
 * On Start, sets the font and material of this object's TextMesh and tints it with color, or only
 * hides the renderer when disableRenderer is set. Set needs both a TextMesh and a renderer, and
 * overrideScale applies only when nonzero.
 */
using UnityEngine;

public class ChangeTextFontByResolution : MonoBehaviour
{
	public Material material;
	public Font font;
	public Color color = Color.white;
	public bool disableRenderer;
	public Vector3 overrideScale = Vector3.zero;
	
	void Start ()
	{
		Set();	
	}
	
	public void Set()
	{
		TextMesh textMesh = GetComponent<TextMesh>();
		if (textMesh == null)
			return;
		
		if (renderer == null)
			return;
		
		if (disableRenderer == true)
		{
			renderer.enabled = false;
			return;
		}
		
		textMesh.font = font;
		renderer.material = material;
		renderer.material.color = color;
		renderer.material.SetColor("_TextColor", color);
		
		if (overrideScale != Vector3.zero)
		{
			transform.localScale = overrideScale;
		}
	}
}
