using UnityEngine;

public class CoverScript : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	
	}
	
	private float time = 0;
	
	// Update is called once per frame
	void Update () 
	{
		if(!string.IsNullOrEmpty(Input.inputString) || Input.GetMouseButtonDown(0) || time>3)
		{
			JumpToNextScene();
		}
		
		time += Time.deltaTime;
	}
	
	public void JumpToNextScene()
	{
		Application.LoadLevel("BetaLauncher");
	}
	
}
