/*
 * Makes the rim light flicker on every material of this renderer that uses the "Rim Light" shader,
 * writing the rim colour, size and X offset each frame.
 */
using UnityEngine;

public class RimTremble : MonoBehaviour {

	
	Shader rimShader = Shader.Find("Rim Light");
	
	public Color colorBase = Color.white;
		
	
	// Update is called once per frame
	void Update () {
		// The noise term lies in 0.01..0.1 and the wave term is clamped to 0..0.2, so intensity
		// stays within 0.01..0.3; the rim size, 0.2 plus intensity, therefore never reaches the
		// clamp.
		float intensity = Random.Range(0.01f, 0.1f) + Mathf.Clamp(Mathf.Abs(Mathf.Cos(Time.time * 15 + Mathf.Sin(Time.time * 5)) * Mathf.Sin(Time.time * 0.1f)), 0, 0.2f);
		float k        = Mathf.Tan(Time.time) * Mathf.Sin(Time.time * 10);
		
		Color newColorBase = colorBase + new Color(intensity, intensity, intensity) / 3;
		
		foreach(Material m in gameObject.renderer.materials)
		{
			if(m.shader == rimShader)
			{
			   m.SetColor("_RimColor", newColorBase);
			   m.SetFloat("_RimSize", Mathf.Clamp(Mathf.Abs(0.2f + (intensity * 1f)), 0, 1));
 			   m.SetFloat("_RimOffsetX", k * 5);
			}
		}
	}
}
