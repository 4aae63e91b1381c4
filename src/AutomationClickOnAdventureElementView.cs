/*
 * Simulates a click on a scene element. Construction registers the command, selects the element's
 * logic with the selection manager and calls Click on its view behaviour. The command then keeps
 * its own timer and stops itself after one second.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

public class AutomationClickOnAdventureElementView : AutomationCommand
{
	protected GameObject _viewElement_gameObject;
	protected float _time = 0;

	protected float _duration = 1f;

	public AutomationClickOnAdventureElementView (AdventureElementView viewElement)
	{
		_viewElement_gameObject = viewElement.gameObject;
		Initialize();
	}

	public AutomationClickOnAdventureElementView (AdventureElementViewBehaviour viewElementBehaviour)
	{
		_viewElement_gameObject = viewElementBehaviour.gameObject;
		Initialize();
	}

	public override void Initialize ()
	{
		base.Initialize ();

		AdventureElementViewBehaviour viewBehaviourItem = _viewElement_gameObject.GetComponent<AdventureElementViewBehaviour>();
		// Without a behaviour or its logic nothing is selected or clicked, but the one-second
		// timer in Update still applies.
		if (viewBehaviourItem == null)
		{
			return;
		}
		if (viewBehaviourItem.logic == null)
		{
			return;
		}

		AdventureViewSelectionManager.Self.Select(viewBehaviourItem.logic);
		viewBehaviourItem.Click();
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
