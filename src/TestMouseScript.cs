/*
 * Persists across scenes and draws a button at the mouse, flipping y from screen to GUI
 * coordinates.
 */
using UnityEngine;

public class TestMouseScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        GUI.Button(new Rect(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 64, 64), "°");
    }
}
