/*
 * Moves an object away when a target comes close, and at random intervals, by playing an animation
 * clip. At start and after each move, the object takes the link whose start point is nearest to
 * it. A move plays a random end-point clip of that link, and the script stays in MOVING until the
 * animation stops.
 */
using UnityEngine;

public class AvoidScript : MonoBehaviour
{
	public enum AvoidScriptStates
	{
		STOP,
		MOVING
	}
	
	public AvoidLink[] links;
	public float distance = 1.0f;
	public Transform targetToAvoid;
	public string gameObjectNameToAvoid;
    public bool nodeAutoSwitchEnable = true;
    public Vector2 nodeAutoSwitchFrequencyBounds = new Vector2(2, 3);
	public bool enabledAnim = true;
	
	private AvoidScriptStates state = AvoidScriptStates.STOP;
	
	private AvoidLink currentNode;

    private float _nodeAutoSwitchCounter = 0f;
	
	protected float lastSpeed = 1;
	
	void Start ()
	{
		SetUpCurrentNode();
	}
	
	/// <summary>
	/// Also sets parentScript on every link, which MoveToRandomEndPoint needs. With an empty links
	/// array, currentNode keeps its old value, which is null on the first call.
	/// </summary>
	private void SetUpCurrentNode()
	{
		float nearestLinkMagnintude = float.MaxValue;
		AvoidLink nearestLink = null;
		
		foreach(AvoidLink link in links)
		{
			link.parentScript = this;
			
			float linkStarPointSqrMagnitude = (link.starPoint.position - transform.position).sqrMagnitude;
			if(linkStarPointSqrMagnitude < nearestLinkMagnintude)
			{
				nearestLink = link;
				nearestLinkMagnintude = linkStarPointSqrMagnitude;
			}
		}
		
		if(nearestLink != null) currentNode = nearestLink;
	}
	
	void Update ()
	{
		if(!enabledAnim) return;
		
		if(targetToAvoid == null)
		{
			if(!string.IsNullOrEmpty(gameObjectNameToAvoid))
			{
				GameObject obj = GameObject.Find(gameObjectNameToAvoid);
				if(obj != null)
				{
					targetToAvoid = obj.transform;
				}
			}
			// While the target is still missing, the name lookup runs again each frame and no
			// movement happens.
			return;
		}
		
		switch(state)
		{
			case AvoidScriptStates.STOP:
			Vector3 directionToTarget = targetToAvoid.transform.position - transform.position;
			if(directionToTarget.magnitude < distance)
			{
				Move();
			}
			if(nodeAutoSwitchEnable)
			{
				_nodeAutoSwitchCounter += Time.deltaTime;
				// A new threshold is drawn every frame. With bounds (2,3), the counter is compared
				// against a fresh value between 2 and 3, so a move fires some time after 2 s.
				if(_nodeAutoSwitchCounter > Random.Range(nodeAutoSwitchFrequencyBounds.x,
                                                            nodeAutoSwitchFrequencyBounds.y))
                {
                    Move();
                    _nodeAutoSwitchCounter = 0;
                }
			}
			break;
			
			case AvoidScriptStates.MOVING:
			// Once the clip ends, the nearest link is picked again from the new position.
			if(!animation.isPlaying)
			{
				SetUpCurrentNode();
				state = AvoidScriptStates.STOP;
			}
			break;
		}
	}
	
	private void Move()
	{
		if(currentNode!= null) currentNode.MoveToRandomEndPoint();
		state = AvoidScriptStates.MOVING;
	}
	
	public void Disable()
	{
		enabledAnim = false;
		foreach(AnimationState state in animation)
		{
			// Only a positive speed is stored, so calling Disable twice keeps the speed from
			// before the first call; Enable applies that one speed to every state.
			if(state.speed>0)lastSpeed = state.speed;
			state.speed = 0;
		} 
	}
	
	public void Enable()
	{
		enabledAnim = true;
		foreach(AnimationState state in animation)
		{
			state.speed = lastSpeed;
		}
	}
}

[System.Serializable]
public class AvoidLink
{
	public string ID;
	public Transform starPoint;
	public AvoidEndPoint[] endPoints;
	
	public AvoidScript parentScript;
	
	public void MoveToRandomEndPoint()
	{
		// The integer Random.Range excludes its upper bound, so the index is valid; an empty
		// endPoints array throws.
		int randomIndex = Random.Range(0,endPoints.Length);
		AvoidEndPoint endPoint = endPoints[randomIndex];
		
		parentScript.animation.Play(endPoint.animation.name);
		
	}
}

[System.Serializable]
public class AvoidEndPoint
{
	public string ID;
	public Transform point;
	public AnimationClip animation;
}
