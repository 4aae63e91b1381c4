using UnityEngine;

public class MainMenuEymerichTrembleScript : MonoBehaviour {

	float time;
	float red = 0.03f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		time+= Time.deltaTime+Random.Range(1f,20f)/60f;
		
		red = 0.025f+Mathf.Abs(Mathf.Cos(time)*0.05f*Mathf.Sin(time*20));
		
		Color c = new Color(red,red*1.12f,red*1.2f,1);
		
		renderer.materials[2].SetColor("_RimColor",c);
	}
}
