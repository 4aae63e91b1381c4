/*
 * Plays thunder on spawn, then for 1.5 seconds faces and moves toward the main camera at 20 units
 * per second while brightening the background from black, then destroys itself.
 */
using UnityEngine;
using PelveTec.AdventureEngine;


public class AMDREAM01EyePrefabScript : MonoBehaviour 
{
	private float _time;

	void Start () 
	{	
		AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx("Sfx/thunder"), Camera.main.transform.position, ResourcesManager.Self.sfxVolume);
	}

	void Update () 
	{
		Camera.main.backgroundColor = new Color(Mathf.Sin(_time), Mathf.Sin(_time), Mathf.Sin(_time), 1.0f);
		transform.LookAt(Camera.main.transform.position);
		transform.Translate(0.0f, 0.0f, 20.0f * Time.deltaTime);
		 
		_time += Time.deltaTime;

		if (_time > 1.5f)
		{
			Destroy(gameObject);
		}
	}
}
