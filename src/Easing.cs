/*
 * One ease of a float from a start to an end value over a duration in seconds, shaped by an
 * EasingType. easeFloat starts it and hands it to EasingManager, which advances it once a frame:
 * each advance reports the eased value to the progress handler; the advance that reaches the
 * duration reports the end value and then calls the complete handler, once, and the ease ends. A
 * zero duration ends on the first advance, so handlers set right after easeFloat still run. The
 * setters return the ease itself, so calls chain. An ease removed through EasingManager (also from
 * inside one of its own handlers) reports nothing more.
 */
using UnityEngine;

public class Easing
{
	public delegate void EasingProgressFloat(Easing easing, float value);
	public delegate void EasingComplete();

	protected const float BACK_OVERSHOOT = 1.70158f;
	protected const float ELASTIC_PERIOD = 0.3f;

	protected float _from;
	protected float _to;
	protected float _duration;
	protected float _time;
	protected EasingType _type;

	protected EasingProgressFloat _onEasingProgressFloat;
	protected EasingComplete _onEasingComplete;

	internal string group;
	internal bool removed;

	public static Easing easeFloat(float from, float to, float duration, EasingType type, string group = null)
	{
		Easing easing = new Easing();
		easing._from = from;
		easing._to = to;
		easing._duration = duration;
		easing._type = type;
		easing.group = group;
		EasingManager.add(easing);
		return easing;
	}

	public Easing setOnEasingProgressFloat(EasingProgressFloat onEasingProgressFloat)
	{
		_onEasingProgressFloat = onEasingProgressFloat;
		return this;
	}

	public Easing setOnEasingComplete(EasingComplete onEasingComplete)
	{
		_onEasingComplete = onEasingComplete;
		return this;
	}

	/// <summary>
	/// Moves the ease on by deltaTime and reports it; at its end it leaves the manager first, so a
	/// handler that throws can't run twice.
	/// </summary>
	internal void advance(float deltaTime)
	{
		_time += deltaTime;
		if (_time < _duration)
		{
			if (_onEasingProgressFloat != null)
				_onEasingProgressFloat(this, _from + (_to - _from) * curve(_type, _time / _duration));
			return;
		}

		EasingManager.finish(this);
		if (_onEasingProgressFloat != null)
			_onEasingProgressFloat(this, _to);
		if (!removed && _onEasingComplete != null)
			_onEasingComplete();
	}

	/// <summary>
	/// The share of the way covered at time share t (0..1): 0 at t = 0, 1 at t = 1.
	/// </summary>
	protected static float curve(EasingType type, float t)
	{
		switch (type)
		{
			case EasingType.InQuadratic:
				return t * t;
			case EasingType.InCubic:
				return t * t * t;
			case EasingType.InQuintic:
				return Mathf.Pow(t, 5);
			case EasingType.OutCubic:
				return 1 - Mathf.Pow(1 - t, 3);
			case EasingType.OutQuartic:
				return 1 - Mathf.Pow(1 - t, 4);
			case EasingType.OutQuintic:
				return 1 - Mathf.Pow(1 - t, 5);
			case EasingType.InOutCubic:
				return t < 0.5f ? 4 * t * t * t : 1 - Mathf.Pow(2 - 2 * t, 3) / 2;
			case EasingType.InOutQuintic:
				return t < 0.5f ? 16 * Mathf.Pow(t, 5) : 1 - Mathf.Pow(2 - 2 * t, 5) / 2;
			case EasingType.OutInCubic:
				return t < 0.5f ? (1 - Mathf.Pow(1 - 2 * t, 3)) / 2 : 0.5f + Mathf.Pow(2 * t - 1, 3) / 2;
			case EasingType.OutBackQuartic:
				// The back curve on a quartic: past the end by about 5 %, then back.
				float u = 1 - t;
				return 1 - ((BACK_OVERSHOOT + 1) * Mathf.Pow(u, 4) - BACK_OVERSHOOT * u * u * u);
			case EasingType.InElasticBig:
				return 1 - outElastic(1 - t, 6);
			case EasingType.OutElasticBig:
				return outElastic(t, 6);
			case EasingType.OutElasticSmall:
				return outElastic(t, 10);
			case EasingType.OutElasticTiny:
				return outElastic(t, 16);
			default:
				return t;
		}
	}

	/// <summary>
	/// Penner's elastic out: a swing around the end that dies away by 2^(-decay t); the smaller the
	/// decay, the bigger the overshoot (decay 6: about 50 %, 10: 35 %, 16: 20 %).
	/// </summary>
	protected static float outElastic(float t, float decay)
	{
		return 1 - Mathf.Pow(2, -decay * t) * Mathf.Cos(2 * Mathf.PI * t / ELASTIC_PERIOD);
	}
}
