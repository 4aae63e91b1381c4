/*
 * Fades the alpha of the object's material colour in or out by a fixed step per frame, then calls
 * a completion callback. FadeIn and FadeOut set the direction, the step and the callback, and
 * Update applies one step per frame until alpha reaches 0 or 1. The overloads that take a delegate
 * chain it after the built-in completion logger.
 */
using UnityEngine;

public class FadeObject : MonoBehaviour 
{
	//*************************************************
	// DELEGATES
	//************************************************* 
	public delegate void onFadeCompletedDelegate();
	
	/// <summary>
	/// Replaced on every FadeIn or FadeOut call, so only the latest caller's delegate runs.
	/// </summary>
	private onFadeCompletedDelegate _fadeCompletedDel;
	//*************************************************
	// PRIVATE FIELDS
	//************************************************* 
	private bool _fadeOut = false;
	private bool _fadeIn = false;
	/// <summary>
	/// Alpha change per frame, not per second: time 2 gives 1/2 × 0.025 = 0.0125, or 80 frames from
	/// 0 to 1; time 0 or less gives 2.5, which finishes in one step.
	/// </summary>
	private float _fadeSpeed;
	
	private Color _tempColor;
	
	private bool callDelegate = false;
	
	//*************************************************
	// PUBLIC METHODS
	//*************************************************
	void Start() 
	{
		 // Overwritten by whichever fade method runs next.
		 _fadeCompletedDel += OnFadeCompleted;
	}
	
	void OnFadeCompleted()
	{
		Debug.Log("FadeCompletato");
	}
 	
	public void FadeOut(float time)
	{
		_fadeIn = false;
		_fadeOut = true;
		_fadeCompletedDel = OnFadeCompleted;
		_tempColor = gameObject.renderer.material.color;
		
		if (time > 0f)
		{
				_fadeSpeed = 1f / time;
		}
			else
		{
				_fadeSpeed = 100f;
		}
		
		_fadeSpeed *= 0.025f;
	}
	
	public void FadeIn(float time)
	{
		_fadeIn = true;
		_fadeOut = false;
		_fadeCompletedDel = OnFadeCompleted;
		
		if (time > 0f)
		{
				_fadeSpeed = 1f / time;
		}
			else
		{
				_fadeSpeed = 100f;
		}
		
		_tempColor = gameObject.renderer.material.color;
		_fadeSpeed *= 0.025f;
	}
	
	public void FadeOut(float time, onFadeCompletedDelegate del)
	{
		_fadeIn = false;
		_fadeOut = true;
		_fadeCompletedDel = new onFadeCompletedDelegate(OnFadeCompleted) + del;
		
		_tempColor = gameObject.renderer.material.color;
		if (time > 0f)
		{
				_fadeSpeed = 1f / time;
		}
			else
		{
				_fadeSpeed = 100f;
		}
		
		_fadeSpeed *= 0.025f;
	}
	
	public void FadeIn(float time, onFadeCompletedDelegate del)
	{
		_fadeIn = true;
		_fadeOut = false;
		_fadeCompletedDel = new onFadeCompletedDelegate(OnFadeCompleted) + del;
		
		if (time > 0f)
		{
			_fadeSpeed = 1f / time;
		}
		else
		{
			_fadeSpeed = 100f;
		}
		
		_tempColor = gameObject.renderer.material.color;
		_fadeSpeed *= 0.025f;
	}
	
	void Update()
	{
		if (_fadeOut)
		{
			// Completion is detected on the frame after alpha crosses the limit, so the callback
			// fires one Update later.
			if(_tempColor.a <= 0)
			{
				_fadeOut = false;
				_fadeCompletedDel();
			}
			else
			{
				// The colour is re-read each frame, so outside changes to the colour are kept and
				// only alpha is stepped.
				_tempColor = gameObject.renderer.material.color;
				_tempColor.a -= _fadeSpeed;
				gameObject.renderer.material.color = _tempColor;
			}	
		}
		else if (_fadeIn)
		{
			if(_tempColor.a >= 1)
			{
				_fadeIn = false;
				_fadeCompletedDel();
			}
			else
			{
				_tempColor = gameObject.renderer.material.color;
				_tempColor.a += _fadeSpeed;
				gameObject.renderer.material.color = _tempColor;
			}
		}
	}
}
