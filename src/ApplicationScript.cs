/*
 * Persistent component that drives ApplicationManager's per-frame Update from Unity.
 */
using UnityEngine;

public class ApplicationScript : MonoBehaviour
{
	public void Start()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	public void Update()
	{
		ApplicationManager.current.Update();
	}
	
}
