/*
 * Base for scripted automation steps. Initialize hands the command to the shared manager, Update
 * fires the OnUpdate listeners, and Stop asks the manager to stop it. Destroy fires OnEnd and then
 * clears both event lists, so listeners don't fire again. SetOnEnd and SetOnUpdate return the
 * command so calls can be chained.
 */
using UnityEngine;
using PelveTec.Processes;

public class AutomationCommand : Process
{
	public delegate void AutomationCommandEvent();
	public event AutomationCommandEvent OnEnd;
	public event AutomationCommandEvent OnUpdate;

	public AutomationCommand SetOnEnd(AutomationCommandEvent callback)
	{
		OnEnd += callback;
		return this;
	}

	public AutomationCommand SetOnUpdate(AutomationCommandEvent callback)
	{
		OnUpdate += callback;
		return this;
	}

	public override void Initialize ()
	{
		AutomationCommandsManager.instance.Run(this);
	}

	public override void Update ()
	{
		if (OnUpdate != null)
		{
			OnUpdate();
		}
	}

	public virtual void Draw()
	{
	}

	public virtual void Stop()
	{
		AutomationCommandsManager.instance.Stop(this);
	}

	public override void Destroy ()
	{
		if (OnEnd != null)
		{
			OnEnd();
		}

		ClearObservers ();
	}

	public virtual void ClearObservers()
	{
		OnEnd = null;
		OnUpdate = null;
	}
}
