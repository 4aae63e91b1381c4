/*
 * Each frame resolves this character's adventure element by logicID. While that element has a
 * child CHARACTER_Guardia, the character switches to a crouch idle and gets a guardianuda prefab
 * attached at its origin. When the child goes away the prefab is destroyed, so the setup runs
 * again the next time the child appears.
 */
using UnityEngine;

using PelveTec.AdventureEngine;
using PelveTec.Variables;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.States;


public class CHARACTERAMCARCEymerichScript : MonoBehaviour
{	
	public string logicID;
	protected AdventureElementLogic _logicElement = null;
	public bool ready = false;
	protected bool _trascinaGuardiaAnimScriptInitialized = false;
	protected GameObject _trascinaGuardiaGameObject = null;

	void Update()
	{
		SyncToLogic();

		if (!ready)
		{
			return;
		}

		if (_logicElement.HasChild("CHARACTER_Guardia"))
		{
			if (!_trascinaGuardiaAnimScriptInitialized)
			{
				_logicElement.variables.SetString("IdleAnimation", "crouch");
				
				GetComponent<SkeletalAnimationManager>().SetIdleAnimation("crouch");
				GetComponent<SkeletalAnimationManager>().PlayIdleAnimation();
				
				_trascinaGuardiaGameObject = ResourcesManager.Self.GetCharacterGameObjectFromPrefab("guardianuda", string.Empty);
				_trascinaGuardiaGameObject.transform.parent = gameObject.transform;
				_trascinaGuardiaGameObject.transform.localPosition = Vector3.zero;

				_trascinaGuardiaAnimScriptInitialized = true;
			}			
		}
		else
		{
			if (_trascinaGuardiaGameObject != null)
			{
				GameObject.Destroy(_trascinaGuardiaGameObject);
				_trascinaGuardiaGameObject = null;
			}
			_trascinaGuardiaAnimScriptInitialized = false;
		}
	}

	protected void SyncToLogic()
	{
		// With no adventure or view, these returns leave ready as it was on the previous frame.
		if (Adventure.current == null) return;
		if (Adventure.current.view == null) return;
		
		_logicElement = Adventure.current.logic.GetElementByID(logicID);
		
		if (_logicElement == null) { ready = false; return; }
		
		ready = true;
	}
}
