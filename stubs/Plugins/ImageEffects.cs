/*
 * Stand-ins for Unity's Standard Assets image effects that the game puts on its cameras. Nothing
 * is rendered here, so each is a plain camera Behaviour holding the settings the game gives it and
 * switched on and off through enabled.
 */
using UnityEngine;

public class BlurEffect : MonoBehaviour
{
	public int iterations = 3;
	public float blurSpread = 0.6f;
	public Shader blurShader;
}

public class Vignetting : MonoBehaviour
{
	public float intensity;
	public float blur;
	public float blurSpread;
}

public class MotionBlur : MonoBehaviour
{
	public float blurAmount = 0.8f;
	public bool extraBlur = false;
}

/// <summary>
/// Sun shafts from a target transform; PlatformManager sends it TurnOn and SetTarget.
/// </summary>
public class SunShafts : MonoBehaviour
{
	public Transform sunTransform;
	public float sunShaftIntensity = 1.15f;

	public void TurnOn()
	{
		enabled = true;
	}

	public void SetTarget(Transform target)
	{
		sunTransform = target;
	}
}

public class GlobalFog : MonoBehaviour
{
	public float globalDensity = 1.0f;
}

/// <summary>
/// Colour correction by curves. The effect bakes its curves into ramp textures for its shaders;
/// with nothing rendered here, UpdateParameters has nothing to bake and the curves are the state.
/// </summary>
public class ColorCorrectionCurves : MonoBehaviour
{
	public AnimationCurve redChannel;
	public AnimationCurve greenChannel;
	public AnimationCurve blueChannel;
	public AnimationCurve zCurve;
	public AnimationCurve depthRedChannel;
	public AnimationCurve depthGreenChannel;
	public AnimationCurve depthBlueChannel;
	public Shader colorCorrectionCurvesShader;
	public Shader simpleColorCorrectionCurvesShader;
	public Shader colorCorrectionSelectiveShader;

	public void UpdateParameters()
	{
	}
}

public class SSAOEffect : MonoBehaviour
{
}

public class BloomAndLensFlares : MonoBehaviour
{
}

public class Tonemapping : MonoBehaviour
{
}

public class NoiseAndGrain : MonoBehaviour
{
}

public class GrayscaleEffect : MonoBehaviour
{
}

public class DepthOfFieldScatter : MonoBehaviour
{
}

public class AntialiasingAsPostEffect : MonoBehaviour
{
}

public class ContrastStretchEffect : MonoBehaviour
{
}

public class GlowEffect : MonoBehaviour
{
}
