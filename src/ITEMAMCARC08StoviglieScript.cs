/*
 * Lifts the object slightly while the logic is "SOLLEVATO" and eases it back to its starting
 * position in the ACTIVE states. The lift target is the start position plus Vector3.up / 60, about
 * 0.0167 units higher.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class ITEMAMCARC08StoviglieScript : AdventureElementViewBehaviour
{
	protected Vector3 _originalPosition;
	protected Vector3 _targetPosition;
	
    public override void Start()
    {
		_originalPosition = gameObject.transform.position;
		_targetPosition = _originalPosition + (Vector3.up / 60);
        base.Start();
    }

    public override void Update()
    {
        base.Update();
        

        if (logic == null) return;
		
		switch (logic.CurrentStateID)
        {
            
            case "SOLLEVATO":
                
                // Lerp with t = 10 * deltaTime gives an exponential approach. At 60 fps t is about
                // 0.167, so roughly a sixth of the remaining gap closes each frame.
                gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, _targetPosition, 10 * Time.deltaTime);
                
            break;
			
			
			
			case "ACTIVE":
            case "ACTIVE_SUCCESS":
            case "ACTIVE_STOP":
				
				gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, _originalPosition, 10 * Time.deltaTime);
			
			break;
			
		}
		
	}
}
