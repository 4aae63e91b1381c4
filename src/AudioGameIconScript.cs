using UnityEngine;

public class AudioGameIconScript : MonoBehaviour {
	
	Texture texture;
	
	
	//Position and Size of the Texture
	Rect rect;
	// Use this for initialization
	void Start ()
	{
		texture = renderer.material.mainTexture;
		rect = new Rect(Screen.width/2-texture.width/2, Screen.height/2-texture.height/2, texture.width, texture.height);
		
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnGUI()
	{
		GUI.DrawTexture(rect, texture);
	}
}
