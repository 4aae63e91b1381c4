/*
 * Eases a virtual pointer position from wherever the last such command left it toward a screen
 * target. On construction it selects the target element and moves accessibility focus to it. Each
 * frame the position moves toward the target and is written back as the shared start. The command
 * stops once it is close enough or after about two seconds.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine.ViewModes.Default;

public class AutomationMoveMouseTo : AutomationCommand
{
	/// <summary>
	/// Shared by all instances: Update writes the current position here, so the next command starts
	/// where the last one ended.
	/// </summary>
	protected static Vector2 _start = new Vector2();

	protected Vector2 _target;
	protected Vector2 _current;
	protected Texture _stdPointerTexture;
	
	protected float _time;

	public AutomationMoveMouseTo(AdventureElementLogic element, string actionID)
	{
		GameObject btnAction = GameObject.Find("ActionButton_" + actionID);
		if (btnAction != null)
		{
			ActionLogic actionLogic = element.actions.GetActionByID(actionID);
			AdventureViewSelectionManager.Self.Select(actionLogic);

			((InputManagerPC)Adventure.current.ui.inputManager).hAccessibilityFocusChanged(btnAction.GetComponent<AccessibileSelectableAction>());
			(_target) = btnAction.GetComponent<AccessibileSelectableAction>().ScreenCoordinates;
		}
		else
		{
			// With no button the target equals the start, so the distance stays zero and the first
			// frame with elapsed time stops the command.
			_target = _start;
		}

		Initialize();
	}

	public AutomationMoveMouseTo(AdventureElementView actor)
	{
		int size = GUIMousePointer.Self.size;
		if (actor == null)
		{
			// Returning before Initialize means this command is never handed to the manager's Run.
			Stop();
			return;
		}
        if (actor.gameObject == null)
        {
			Stop();
			return; 
        }
		Vector3 screenPosition = CameraManager.Self.currentCamera.WorldToScreenPoint(actor.gameObject.transform.position);
		
		// Converts to GUI coordinates with y measured from the top, offset by the pointer size;
		// e.g. size 32 at screen (400, 300) with height 600 gives (384, 268).
		_target = new Vector2 (screenPosition.x - size*0.5f, Screen.height - screenPosition.y - size);

		AdventureViewSelectionManager.Self.Select(actor.logic);
		((InputManagerPC)Adventure.current.ui.inputManager).hAccessibilityFocusChanged(actor.gameObject.GetComponent<AccessibileSelectableElement>());
		
		Initialize();
	}

	public AutomationMoveMouseTo(Vector2 target)
	{
		_target = target;
		
		Initialize();
	}

	public AutomationMoveMouseTo(AdventureElementViewBehaviour elementViewBehaviour)
	{
		int size = GUIMousePointer.Self.size;
		
		Vector3 screenPosition = elementViewBehaviour.selectableScript.ScreenCoordinates;
		
		_target = new Vector2 (screenPosition.x - size*0.5f, Screen.height - screenPosition.y - size);

		AdventureViewSelectionManager.Self.Select(elementViewBehaviour.logic);
		((InputManagerPC)Adventure.current.ui.inputManager).hAccessibilityFocusChanged(elementViewBehaviour.selectableScript);

		Initialize();
	}

	public static void SetStartPosition(Vector2 start)
	{
		_start = start;
	}

	public static AutomationMoveMouseTo Create (IAdventureElementView elementView)
	{
		if (elementView is AdventureElementView)
		{
			return new AutomationMoveMouseTo (elementView as AdventureElementView);
		}
		
		if (elementView is AdventureElementViewBehaviour)
		{
			return new AutomationMoveMouseTo (elementView as AdventureElementViewBehaviour);
		}
		
		// Any other view implementation gets no command.
		return null;
	}

	public override void Initialize ()
	{
		_current = _start;

		base.Initialize ();
	}

	public override void Update ()
	{
		base.Update ();

		// Grows by 10 per second and acts as both arrival tolerance and timeout: after 0.5 s the
		// command stops within 5 units of the target, and at 20 (2 s) it stops regardless.
		_time += Time.deltaTime * 10;

		// Covers a fraction 5·deltaTime of the remaining distance each frame, about 8% at 60 fps,
		// so the motion slows near the target.
		_current = Vector3.Lerp (_current, _target, 5f * Time.deltaTime);
		_start = _current;

		((InputManagerPC)Adventure.current.ui.inputManager).keyModeOn = true;

		if ((_current - _target).magnitude < _time)
		{
			Stop();
		}
		else
		if (_time > 20f)
		{
			Stop();
		}
	}

	public override void Draw ()
	{
	}

	public override void Destroy ()
	{
		base.Destroy ();
	}
}
