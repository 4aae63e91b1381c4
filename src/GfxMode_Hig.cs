/*
 * Graphics preset that turns on every effect flag (shafts, SSAO, gamma, bloom, AA) and sets
 * texture detail to "Detail1".
 */
using UnityEngine;


public class GfxMode_Hig : IGfxMode
{
	// DATA ----------------------------
	
	public bool shaftEnabled { get { return true; } }
	public bool ssaoEnabled { get { return true; } }
	public bool gammaEnabled { get { return true; } }
	public bool bloomEnabled { get { return true; } }
	public bool aaEnabled { get { return true; } }
	public string textureDetail { get { return "Detail1"; } }
	
}
