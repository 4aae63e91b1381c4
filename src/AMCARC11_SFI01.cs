/*
 * Plays one dialogue on start and exits the scene when it ends; the solution step adds nothing to
 * the base behaviour.
 */
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.Events;
using PelveTec.States;
using UnityEngine;

public class AMCARC11_SFI01 : InteractiveBackGround
{
	public AMCARC11_SFI01 ()
	{
	}

	public override void Initialize()
	{
		base.Initialize();

        Talk("1309", "1309", delegate { Exit(); });
	}

	public override void OnNextSolutionStep()
	{
		base.OnNextSolutionStep();
	}
}
