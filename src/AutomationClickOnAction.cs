/*
 * Constructing one presses the action button named "ActionButton_" plus the ID through its
 * accessibility OK handler, then stops after one second; with no matching button it stops at once.
 */
using UnityEngine;

public class AutomationClickOnAction : AutomationCommand
{
	protected string _actionID;
	protected float _time = 0;

	protected float _duration = 1f;

	public AutomationClickOnAction(string actionID)
	{
		// Set before Initialize, which builds the button name from it.
		_actionID = actionID;
		Initialize();
	}

	public override void Initialize ()
	{
		base.Initialize ();

		GameObject btnAction = GameObject.Find("ActionButton_" + _actionID);
		if (btnAction != null)
		{
			btnAction.GetComponent<AccessibileSelectableAction>().OnAccessibilityKeyOk();
		}
		else
		{
			Stop();
		}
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
