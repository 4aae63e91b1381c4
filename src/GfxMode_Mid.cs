/*
 * Graphics preset that enables only gamma and bloom, leaves shafts, SSAO and AA off, and uses
 * texture detail "Detail1" like the all-on preset.
 */
using UnityEngine;


public class GfxMode_Mid : IGfxMode
{
	// DATA ----------------------------

	public bool shaftEnabled { get { return false; } }
	public bool ssaoEnabled { get { return false; } }
	public bool gammaEnabled { get { return true; } }
	public bool bloomEnabled { get { return true; } }
	public bool aaEnabled { get { return false; } }
	public string textureDetail { get { return "Detail1"; } }

}
