/*
 * Per-scene scroll limits, with separate 16:9 limits that fall back to the standard ones when left
 * at zero. Each physics step, outside the map and dialogue states, it eases the main camera's
 * field of view toward zoom16_9. With zoomFx on, it also moves this object along its backward
 * direction from the controlled character, stopping short of CameraClamp colliders.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

public class CameraScrollBounds : MonoBehaviour 
{
	public Vector2 min;
	public Vector2 max;
	
	public Vector2 min16_9;
	public Vector2 max16_9;
	public float zoom16_9;
	
	public bool zoomFx;
	public Vector3 zoomFxVa;
	public Vector3 zoomFxVb;
	public Vector2 zoomRotXEdges;
	
	public AnimationCurve topViewSpline;
	
	protected float distanceVelocity = 1f;
	protected float closerSnapLag = 0.3f;
	
	protected float distance = 10;
	protected float closerRadius = 0.3f;
	protected float currentDistance;
	
	public void Start()
	{
		// A zero vector counts as unset, so the standard bounds are copied in.
		if(min16_9 == Vector2.zero) min16_9 = min;
		if(max16_9 == Vector2.zero) max16_9 = max;
	}
	
	public void FixedUpdate () 
	{
		if(Adventure.current == null) { return; }
		if(Adventure.current.view == null) { return; }
		
		AdventureView_Default view = Adventure.current.view as AdventureView_Default;
		if( !(view.StateManager.Current is AdventureView_Default_State_Map) &&
			!(view.StateManager.Current is AdventureView_Default_State_Dialogue) )
		{
			// Each step closes a tenth of the gap: a field of view of 60 with zoom16_9 at 50
			// becomes 59, then 58.1, and so on.
			if(zoom16_9!=0) Camera.main.fov += (zoom16_9-Camera.main.fov)/10;
		}
		
		if(! zoomFx) return;
		
		IAdventureElementView elementView	  = Adventure.current.view.GetElementByID(AdventureLogicUtils.Self.currentCharacterElement.elementDef.ID);
		if(elementView!=null)
		{
			Vector3 target = ((AdventureElementView)elementView).gameObject.transform.position;
			
			// The camera sits behind the character, along the direction opposite to the one it
			// faces.
			Vector3 direction = -transform.forward; // camera direction
			
			float cDistance = AdjustLineOfSight(target, direction);
	    	currentDistance = cDistance;

			Vector3 position = target + direction * currentDistance ;
			// Only the horizontal position follows the character; the camera keeps its own height.
			position.y = transform.position.y;
			
			// Inside FixedUpdate, deltaTime returns the fixed step (0.02 by default), so each step
			// moves 0.8% of the way.
			transform.position =  Vector3.Lerp(transform.position, position, 0.4f * Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Casts back from the character for up to 10 units against CameraClamp. A hit at 6 gives 5.7,
	/// keeping a 0.3 margin; with no hit the full 10 is used.
	/// </summary>
	protected float AdjustLineOfSight(Vector3 target, Vector3 direction)
	{ 
		RaycastHit hit; 
		if (Physics.Raycast(target, direction, out hit, distance, 1 << LayerMask.NameToLayer("CameraClamp")))
		{
			return hit.distance - closerRadius;
		}else{
			return distance;
		}
	}
}
