/*
 * Makes the scene object named Light follow the mouse, 2 units from the main camera, and leaves
 * the scene on a solution step, ignoring steps in the first 4 seconds when the accessibility
 * toggle is on.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class AMCARC04_SFI05 : InteractiveBackGround
{
	private GameObject light;
	private bool _alreadyExit = false;
	private float _time = 0;
	override public void Initialize()
    {
        base.Initialize();
        Talk("1336", "1336");
		light = GameObject.Find("Light");
    }
	
	override public void Update()
    {
        base.Update();
		_time += Time.deltaTime;
		light.transform.position=(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,2)));
    }
	
	override public void OnNextSolutionStep()
    {
        base.OnNextSolutionStep();
		if(AdventureConfig.AccessibilityToggle && _time < 4.0f)
				return;
		// The flag stops later steps from calling Exit again.
		if(!_alreadyExit)
			Exit();
		_alreadyExit = true;
	}
	
}
