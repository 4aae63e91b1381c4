/*
 * Fades the whole screen to black (FadeOut) or back from it (FadeIn) over speedTime seconds, as
 * speedTime was when the fade began. It lives on one object kept across scene loads, reached
 * through Self. During a fade OnUpdate is raised every frame and OnEnd once at its end; the events
 * are emptied when a fade begins, so listeners are added to the fade just asked for. A fade asked
 * for while another runs ends that one where it is (its OnEnd is raised) and goes on from there.
 * The hourglass is the loading icon shown while a slow load runs.
 */
using UnityEngine;

public class FadeScript : MonoBehaviour
{
	public delegate void FadeScriptEvent();
	public event FadeScriptEvent OnEnd;
	public event FadeScriptEvent OnUpdate;

	/// <summary>
	/// Length in seconds of the fades begun from now on.
	/// </summary>
	public static float speedTime = 1f;

	protected static FadeScript _instance;
	protected static GameObject _hourGlass;

	protected float _alpha = 0f;
	protected float _targetAlpha = 0f;
	protected float _duration = 1f;
	protected bool _fading = false;
	protected Texture2D _texture;

	public static FadeScript Self
	{
		get
		{
			if (_instance == null)
			{
				GameObject gameObject = new GameObject("_FADE");
				DontDestroyOnLoad(gameObject);
				_instance = gameObject.AddComponent<FadeScript>();
			}
			return _instance;
		}
	}

	public FadeScript FadeOut()
	{
		return StartFade(1f);
	}

	public FadeScript FadeIn()
	{
		return StartFade(0f);
	}

	public static void CreateHourGlass()
	{
		if (_hourGlass != null)
		{
			return;
		}
		_hourGlass = new GameObject("_HOURGLASS");
		_hourGlass.AddComponent<MeshRenderer>();
		_hourGlass.AddComponent<HourglassLoadingScript>();
		DontDestroyOnLoad(_hourGlass);
	}

	public static void DestroyHourGlass()
	{
		if (_hourGlass != null)
		{
			Destroy(_hourGlass);
		}
		_hourGlass = null;
	}

	protected FadeScript StartFade(float targetAlpha)
	{
		FadeScriptEvent interruptedEnd = _fading ? OnEnd : null;
		OnEnd = null;
		OnUpdate = null;
		_fading = false;
		if (interruptedEnd != null)
		{
			interruptedEnd();
		}

		_targetAlpha = targetAlpha;
		_duration = speedTime;
		_fading = true;
		return this;
	}

	void Update()
	{
		if (!_fading)
		{
			return;
		}

		float step = (_duration > 0f) ? Time.deltaTime / _duration : 1f;
		if (_alpha < _targetAlpha)
		{
			_alpha = Mathf.Min(_alpha + step, _targetAlpha);
		}
		else
		{
			_alpha = Mathf.Max(_alpha - step, _targetAlpha);
		}

		if (OnUpdate != null)
		{
			OnUpdate();
		}

		if (_alpha == _targetAlpha)
		{
			FadeScriptEvent end = OnEnd;
			OnEnd = null;
			OnUpdate = null;
			_fading = false;
			if (end != null)
			{
				end();
			}
		}
	}

	void OnGUI()
	{
		if (_alpha <= 0f)
		{
			return;
		}

		if (_texture == null)
		{
			_texture = new Texture2D(1, 1);
			_texture.SetPixels(new Color[] { Color.black });
			_texture.Apply();
		}

		Color color = GUI.color;
		GUI.color = new Color(1f, 1f, 1f, _alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _texture);
		GUI.color = color;
	}
}
