/*
 * Plays the ball's kick while the logic is in "KICKED". On the first frame of that state it turns
 * the ball by the rotation between its view and the current character's view. It waits 0.55 s,
 * then pushes the rigidbody with a relative force. Once the body sleeps, it returns the logic to
 * "DEFAULT". flag marks that the kick has started, and "DEFAULT" clears it for the next kick.
 */
using UnityEngine;

using PelveTec.AdventureEngine;

public class ITEMAMCARC05BallScript : AdventureElementViewBehaviour
{	
    bool flag = false;
    bool waitSleep = false;

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
		if(logic == null) return;
		
		
		switch(logic.CurrentStateID)
		{
			case "KICKED":
				
				if(flag == false)
				{
                    Quaternion q = AdventureViewUtils.Self.GetQuaternionBetweenTheViewsOfTwoLogicElementByID(logicElementID, AdventureLogicUtils.Self.currentCharacterElement.Def.ID);
                    transform.rotation = q;
                    waitSleep = false;
                    // The 0-to-1 ease serves only as a 0.55 s timer; its completion callback
                    // applies the push.
                    Easing.easeFloat(0.0f, 1.0f, 0.55f, EasingType.Linear).setOnEasingComplete(delegate ()
                    {
                        rigidbody.AddRelativeForce(0, 15, -15);
                        waitSleep = true;
                    });
				}


                // waitSleep turns true only after the force is applied, so a body that is asleep
                // before the push does not end the state.
                if(waitSleep == true && rigidbody.IsSleeping() == true)
                {
                    logic.ChangeState("DEFAULT");
                    waitSleep = false;
                }
				
				flag = true;
			break;
			
			
			
			case "DEFAULT":
				flag = false;
                
			break;
		}
    }
}
