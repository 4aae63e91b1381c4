/*
 * Drives the spider element's view each frame. It compares the transform with last frame's
 * position and rotation to choose between the "idle" and "walk" animations on the "spider" child.
 * It applies the logic variable WalkSpeed to the animations and zeroes their speed while the
 * accessibility toggle is on. It moves the logic between "VIVO" and "VIVO_SU_MURO" by height, and
 * in "SCHIACCIANDO" it spawns an insect-fragment effect once.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
 
public class ITEMAMCARC02ragnoScript : AdventureElementViewBehaviour
{ 
    private Transform _spider;
 
    protected bool _particled;
	
	private Vector3 _oldPos = Vector3.zero;
	private Vector3 _oldRot = Vector3.zero;
	
	private float _speedLogic;
	private bool _ubriaco;


    public override void Start()
    {
        _oldPos = transform.position;
        _oldRot = transform.rotation.eulerAngles;
        _spider = GameObjectUtils.GetChildsByNameRecursive("spider", gameObject.transform);
        base.Start();
        
    }

    public override void Update()
    {
        base.Update();
		
		if(logic == null) return;
		
		
		//UBRIACO!!
		_speedLogic = logic.variables.GetFloat("WalkSpeed", 1.0f);
        // _ubriaco latches after the first WalkSpeed other than 1.0 is applied, so later changes
        // to the variable are not picked up.
        if (_speedLogic != 1.0f && !_ubriaco)
        {
            foreach (AnimationState animationState in animation)
            {
                animationState.speed = _speedLogic;
            }
            _ubriaco = true;
        }
        
        //Accebilità
        if (AdventureConfig.AccessibilityToggle)
        {
            // Runs every frame while the toggle is set, so it overrides the WalkSpeed applied
            // above.
            foreach (AnimationState animationState in animation)
            {
                animationState.speed = 0;
            }
        }


        float moveX = (_oldPos - transform.position).magnitude;
        Vector3 curRot = transform.rotation.eulerAngles;
        // Rotation change in degrees, divided by 2600, is added to the distance moved. Example: no
        // translation and a 26-degree turn on y give 0.01, which is above 0.001, so "walk" plays
        // at 0.01 * 1600 = 16.
        moveX += new Vector3(Mathf.DeltaAngle(_oldRot.x, curRot.x), Mathf.DeltaAngle(_oldRot.y, curRot.y), Mathf.DeltaAngle(_oldRot.z, curRot.z)).magnitude / 2600;
        if (moveX < 0.001f)
        {
            _spider.animation.Play("idle");
        }
        else
        {

            _spider.animation["walk"].speed = moveX * 1600;
            _spider.animation.Play("walk");
        }

        _oldPos = transform.position;
        _oldRot = transform.rotation.eulerAngles;

		
		
		switch(logic.CurrentStateID)
		{
			case "VIVO":
				
				// Above 0.1 in world y the spider counts as on the wall; at or below 0.1 it goes
				// back to "VIVO".
				if(gameObject.transform.position.y > 0.1f)
				{
					logic.ChangeState("VIVO_SU_MURO");
				}
			
			break;
			
			
			
			case "VIVO_SU_MURO":
				
				if(gameObject.transform.position.y <= 0.1f)
				{
					logic.ChangeState("VIVO");
				}
			
			break;
			
			
			
			
			
			case "SCHIACCIANDO":
				
				// _particled is never reset, so each instance spawns the fragment effect only
				// once.
				if(_particled == true) return;
				
				Debug.Log("BLEAHHh");
				
				
				GameObject insectFrag = ResourcesManager.Self.GetGameObjectFromCommonPrefab("Fx/InsectFrag");
				
				insectFrag.transform.position = transform.position;
				
				
				
				_particled = true;
				
				
			break;
			
			
			
		}
    }
}
