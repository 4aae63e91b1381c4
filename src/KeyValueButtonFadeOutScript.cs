/*
 * Fades out an option button of the sub-list that the options menu is replacing, then destroys it.
 * The button leaves the menu's element manager at once (its element scripts are disabled when this
 * script is added), before the new sub-list adds buttons with the same IDs; then the colour alpha
 * of each of its renderers goes down to zero in fadeTime seconds.
 */
using UnityEngine;

public class KeyValueButtonFadeOutScript : MonoBehaviour
{
	public float fadeTime = 0.5f;

	protected float _alpha = 1;
	protected Renderer[] _renderers;

	void Awake()
	{
		foreach (MonoBehaviour script in gameObject.GetComponents<MonoBehaviour>())
		{
			if (script is IMainMenuActiveElement)
				script.enabled = false;
		}
		_renderers = gameObject.GetComponentsInChildren<Renderer>();
	}

	void Update()
	{
		_alpha = Mathf.Max(_alpha - Time.deltaTime / fadeTime, 0);
		foreach (Renderer r in _renderers)
		{
			if (r == null)
				continue;
			Color color = r.material.color;
			color.a = Mathf.Min(color.a, _alpha);
			r.material.color = color;
		}
		if (_alpha <= 0)
			Destroy(gameObject);
	}
}
