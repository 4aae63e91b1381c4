/*
 * Game state that, on initialization, keeps the screen from sleeping and hides the GUI mouse
 * pointer. On each update it adds the frame's elapsed seconds to time before running the base
 * update.
 */
using UnityEngine;
using PelveTec.AdventureEngine.UIs;
using PelveTec.AdventureEngine.UIs.PC;

namespace PelveTec.AdventureEngine
{
	public class AdventureMainState : PelveTec.States.State
	{
		protected float time;
		
		public override void Initialize()
		{
			base.Initialize();

			Screen.sleepTimeout=SleepTimeout.NeverSleep;
            GUIMousePointer.Self.Hide();

        }
		
		public override void Update()
		{		
			time+=Time.deltaTime;
			base.Update();
		}
    }
}
