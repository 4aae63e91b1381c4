/*
 * Raises this object toward a point above it when the current player character comes near, playing
 * a sword sound and, the first time only, a talk line. It stays down while the character walks on
 * a navmesh layer whose name contains navMeshLayerDisable.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;

public class LameScript : MonoBehaviour {

	protected Vector3 _originalPosition;
	protected Vector3 _targetPosition;
	protected Vector3 _upPosition;
	public float distance;
	public string navMeshLayerDisable;
	public float speed = 10;
	protected bool _talkFlag;
	
	protected float _playSounds = -1;

	void Start () {
		_originalPosition = transform.position;
		_upPosition = _originalPosition+Vector3.up/3-Vector3.forward/10;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Adventure.current == null){return;}
		if (Adventure.current.view == null){return;}
		
		Vector3 pos = AdventureViewUtils.Self.GetPositionOfLogicElementByID(AdventureLogicUtils.Self.currentCharacterElement.Def.ID);
		string layerName = AdventureLogicUtils.Self.currentCharacterElement.variables.GetString("WalkNavmeshLayer","Default");
		
		if (layerName.Contains(navMeshLayerDisable)){
			_targetPosition = _originalPosition;
		} else {
			// This is the squared distance, so the threshold of 3 means about 1.73 units.
			float distance = (pos-transform.position).sqrMagnitude;
			_targetPosition = (distance<3)?_upPosition:_originalPosition;
			if (distance<3){
				// _playSounds starts at -1 and counts down only while the character is away, so
				// the sound can replay only after 0.75 seconds spent away.
				if (_playSounds<0){
					AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx("Sfx/sword"),gameObject.transform.position,ResourcesManager.Self.sfxVolume);
					_playSounds = 0.75f;
				}
					
			} else {
				_playSounds -= Time.deltaTime;
			}
		}

		if (_targetPosition == _upPosition){
			if (!_talkFlag){AdventureLogicUtils.Self.currentCharacterElement.Talk("1600","1600");}
			_talkFlag = true;
		}
		
		
		transform.position = Vector3.Lerp(transform.position,_targetPosition,speed*Time.deltaTime);
	}
}
