/*
 * Graphics preset that turns off every effect flag and uses "Detail0", the only one of the three
 * presets with that texture detail.
 */
using UnityEngine;


public class GfxMode_Low : IGfxMode
{
	// DATA ----------------------------
	
	public bool shaftEnabled { get { return false; } }
	public bool ssaoEnabled { get { return false; } }
	public bool gammaEnabled { get { return false; } }
	public bool bloomEnabled { get { return false; } }
	public bool aaEnabled { get { return false; } }
	public string textureDetail { get { return "Detail0"; } }
	
}
