/*
 * Drives a non-player character around a graph of AIWalkNode points. Once the character's logic
 * element has been resolved, each idle frame picks the node nearest to it, waits that node's
 * waitTime, then sends it toward a random linked node. When the player comes within _maxDistance,
 * or has a command aimed at this character, its commands are stopped and it pauses briefly, and
 * _maxDistance halves. It then grows back slowly while the character walks on. A node can also
 * move the character into the scene named by changeSceneID when a walk ends.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.AdventureEngine.ViewModes.Default.View;
using System;

public class AIWalkRandomNodeScript : MonoBehaviour {


	public string characterElementID;
	public AIWalkNode[] nodes;

	protected AdventureCharacterLogic _logic;

	protected AIWalkNode _currentNode;


	protected AdventureCommand_MoveToLogic _currentMoveTo;

	public float _waitTime;
	/// <summary>
	/// Starts negative so the first frame is not skipped; a value of 0.01 skips roughly the next
	/// frame.
	/// </summary>
	public float _pauseTime = -1f;

	/// <summary>
	/// Halves on every trigger: 0.5, 0.25, … 0.00195 after eight halvings. Below 0.002 the distance
	/// test is off, so only a player command can stop the character. It regains 0.0001 per idle
	/// frame while under 0.5.
	/// </summary>
	private float _maxDistance = 0.5f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//avoiding busy logic:
		if (_pauseTime > 0f) {
			_pauseTime-=Time.deltaTime;
			return;
		}

		// Resolves _logic only once; if the lookup fails, _logic stays null and the frame ends
		// below.
		SyncLogic ();

		if (_logic == null) {
			return;
		}

		AdventureCharacterLogic player = AdventureLogicUtils.Self.currentCharacterElement;

		float playerDistance = AdventureViewUtils.Self.
			GetDistanceBetweenTheViewsOfTwoLogicElementByID (characterElementID, player.Def.ID);

		bool playerHasCommandOnEnemy = player.commandManager.HasCommandWithTarget (_logic.Def.ID);

		if ((_maxDistance>0.002f && playerDistance < _maxDistance) || playerHasCommandOnEnemy) {
			
			if (playerHasCommandOnEnemy) {
				AdventureViewUtils.Self.LookAt (AdventureViewUtils.Self.GetGameObjectOfLogicElementByID (_logic.Def.ID),
				                               AdventureViewUtils.Self.GetGameObjectOfLogicElementByID (player.Def.ID), 2f);

			}
			_logic.commandManager.StopAllCommands ();
			_currentMoveTo = null;
			_pauseTime = 0.01f;

			if (_maxDistance > 0.001f) {
				_maxDistance /= 2f;
			}
			
		} else {
			if (_logic.commandManager.childs.Count > 0) {
				// While the character is already walking, it sidesteps only if the player is
				// within 0.3 and the first command's "Time" variable exceeds 1.
				if(playerDistance < 0.3f && _logic.commandManager.childs[0].variables.GetFloat("Time", 0f)>1f){
					_currentNode.WalkToAvoid(_logic);
				}
				return;

			}

			// Re-picked every idle frame, so the current node follows wherever the last walk
			// ended.
			SetUpNearestNode ();

			if (_currentNode == null) {
				return;
			}

			if (_currentNode.links == null) {
				return;
			}
			// A node with no links only re-walks to its own point, and only while the character
			// sits in the current scene.
			if (_currentNode.links.Length == 0) {
				
				// let's stay on the spot
				if (_logic.parent == AdventureLogicUtils.Self.currentSceneElement) {
					_currentNode.WalkTo (_logic);
				}
				return;
			}
						
			_waitTime += Time.deltaTime;
			
			if (_waitTime >= _currentNode.waitTime) {
				// The upper bound is exclusive, so this yields an index from 0 to links.Length -
				// 1.
				int randomLink = UnityEngine.Random.Range (0, _currentNode.links.Length);
				AIWalkNode nextNode = GetNodeByID (_currentNode.links [randomLink]);
				_currentMoveTo = nextNode.WalkTo (_logic);
				_waitTime = 0f;			
			}
			if (_maxDistance < 0.5f) {
				_maxDistance += 0.0001f;
			}
		}
	}
	
	public void OnGUI ()
	{
	}

	private void SyncLogic ()
	{
		if (Adventure.current == null) {
			return;
		}

		if (Adventure.current.logic == null) {
			return;
		}
		if (_logic != null) {
			return;
		}

		_logic = Adventure.current.logic.GetElementByID (characterElementID) as AdventureCharacterLogic;
		SetUpNearestNode ();

		// Exceptions are swallowed, which includes the case where the element is missing or not a
		// character and _logic is null.
		try{
			_logic.commandManager.StopAllCommands ();
		}catch(Exception){
		}
	}

	private void SetUpNearestNode ()
	{
		if (_logic == null) {
			return;
		}

		float distance = float.MaxValue;
		AIWalkNode nearestNode = null;

		foreach (AIWalkNode node in nodes) {
			float d = AdventureViewUtils.Self.
										GetDistanceBetweenTheViewsOfLogicElementAndAPoint (_logic, node.transform.position);
			// A strict comparison keeps the earlier node on ties; an empty nodes array leaves
			// _currentNode unchanged.
			if (d < distance) {
				nearestNode = node;
				distance = d;
			}
		}

		if (nearestNode != null) {
			_currentNode = nearestNode;
		}
	}

	private AIWalkNode GetNodeByID (string ID)
	{
		foreach (AIWalkNode node in nodes) {
			if (node.ID == ID) {
				return node;
			}
		}
		return null;
	}


}

[Serializable]
public class AIWalkNode
{
	public string ID;
	public Transform transform;
	public string[] links;
	public string changeSceneID;
	/// <summary>
	/// Remembered so hWalkToEnd knows which character to move between scenes.
	/// </summary>
	private AdventureCharacterLogic _characterLogic;
	public float waitTime;
	private bool avoidDirection;
	public AdventureCommand_MoveToLogic WalkTo (AdventureCharacterLogic _logic)
	{
		_characterLogic = _logic;
		var result = AdventureCommandManagerView.AddMoveToPoint (_logic, transform.position);
		result.OnEnd += hWalkToEnd;
		return result;
	}

	public AdventureCommand_MoveToLogic WalkToAvoid (AdventureCharacterLogic _logic)
	{
		_characterLogic = _logic;
		_logic.commandManager.StopAllCommands ();
		var _logicGO = AdventureViewUtils.Self.GetGameObjectOfLogicElementByID(_logic.Def.ID);

		if (_logicGO == null) {
			return null;
		}

		// Alternates left and right on each call, with half a unit forward. For example, right
		// gives (1,0,0.5), scaled to (0.5,0,0.25) in the character's local space.
		Vector3 direction = avoidDirection? Vector3.left + Vector3.forward/2 : Vector3.right + Vector3.forward / 2;
		Vector3 _avoidTargetPosition = _logicGO.transform.TransformPoint(direction * .5f);
		NavMeshHit hit;
		// Snaps the offset point onto the navmesh within 5 units, using the character's navmesh
		// layer.
		NavMesh.SamplePosition (_avoidTargetPosition, out hit, 5f, AdventureCommand_MoveToView.GetNavMeshLayer (_logic));
		_avoidTargetPosition = hit.position;


		Debug.Log(_avoidTargetPosition + "<-- avoid Target");

		avoidDirection = !avoidDirection;
		
		var result = AdventureCommandManagerView.AddMoveToPoint (_logic, _avoidTargetPosition);
		result.OnEnd += hWalkToEnd;
		return result;
	}

	public void hWalkToEnd (AdventureCommandLogic commandLogic)
	{
		// Moves the character only when a scene ID is set and resolves to a scene element.
		if (string.IsNullOrEmpty (changeSceneID)) {
			return;
		}
		if (Adventure.current == null) {
			return;
		}
		if (Adventure.current.logic == null) {
			return;
		}
		AdventureSceneLogic nextScene = Adventure.current.logic.GetElementByID (changeSceneID) as AdventureSceneLogic;
		if (nextScene != null) {
			nextScene.AddChild (_characterLogic);
		}

	}

}
