/*
 * Roll-over effect of a main menu button (added by MainMenuDefaultButton): PlayTurnOn sets the
 * button's shadow text glowing, its colour easing to the fire colour; PlayTurnOff eases it back to
 * the colour it had. A button without a ShadowText child glows on its own renderer.
 */
using UnityEngine;

public class ButtonOnFireScript : MonoBehaviour
{
	public Color fireColor = new Color(1, 0.75f, 0);
	public float fadeTime = 0.25f;

	protected Renderer _glowRenderer;
	protected Color _offColor;
	protected float _fire;
	protected Easing _easing;

	void Awake()
	{
		Transform shadow = transform.FindChild("ShadowText");
		_glowRenderer = (shadow != null) ? shadow.renderer : renderer;
		if (_glowRenderer != null)
			_offColor = _glowRenderer.material.color;
	}

	/// <summary>
	/// Button glow up.
	/// </summary>
	public void PlayTurnOn()
	{
		Play(1);
	}

	/// <summary>
	/// Button turn off.
	/// </summary>
	public void PlayTurnOff()
	{
		Play(0);
	}

	protected void Play(float to)
	{
		if (_glowRenderer == null)
			return;
		if (_easing != null)
			EasingManager.removeEasing(_easing);
		_easing = Easing.easeFloat(_fire, to, fadeTime, EasingType.InOutCubic).setOnEasingProgressFloat(delegate(Easing es, float val)
		{
			_fire = val;
			if (_glowRenderer != null)
				_glowRenderer.material.color = Color.Lerp(_offColor, fireColor, val);
		});
	}
}
