/*
 * Persistent component that raises OnUpdate, OnLateUpdate and OnFixedUpdate from Unity's matching
 * callbacks; each event fires only when it has subscribers.
 */
using UnityEngine;

public class UpdaterScript : MonoBehaviour
{
	public delegate void UpdaterScriptEvent();
	public event UpdaterScriptEvent OnUpdate;
	public event UpdaterScriptEvent OnLateUpdate;
	public event UpdaterScriptEvent OnFixedUpdate;
	
	void Start ()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	void Update ()
	{
		if (OnUpdate != null)
		{
			OnUpdate();
		}
	}
	
	void LateUpdate ()
	{
		if (OnLateUpdate != null)
		{
			OnLateUpdate();
		}	
	}
	
	void FixedUpdate ()
	{
		if (OnFixedUpdate != null)
		{
			OnFixedUpdate();
		}
	}
}
