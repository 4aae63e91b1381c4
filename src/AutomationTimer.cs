/*
 * Adds frame time each Update and stops itself once the total exceeds the duration given to the
 * constructor, which also starts it.
 */
using UnityEngine;

public class AutomationTimer : AutomationCommand
{
	protected float _time;
	protected float _duration;

	public AutomationTimer(float duration)
	{
		_duration = duration;
		Initialize();
	}

	public override void Update ()
	{
		base.Update ();

		_time += Time.deltaTime;
		if (_time > _duration)
		{
			Stop();
		}
	}

	public override void Destroy ()
	{
		base.Destroy ();
	}
}
