/*
 * Stuck-page ghost that ignores the mouse: its angle drops toward zero, faster on every input
 * step.
 */
using UnityEngine;
public class PageFlipGhostScript : PageFlipDynamicScript
{

	protected float poseCount = -0.01f;

	public override void Start()
	{
		base.Start();
	}

	protected override void UpdateInput()
	{
		pageAngle += poseCount * Time.deltaTime;
		poseCount -= 0.04f;
		pageH += (0f - pageH) / 40f;
	}

	public override void MouseDown()
	{
		
	}

}
