using UnityEngine;

public class LauncherCoverScript : MonoBehaviour {
	
	public Texture[] textures;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void SwitchTexture(int id)
	{
		renderer.material.mainTexture = textures[id-1];
	}
}
