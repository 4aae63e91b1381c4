using System.Collections.Generic;
using UnityEngine;

public class Skins : MonoBehaviour {
	public List<EvilGuiSkin> skins;
	
	// Use this for initialization
	void Start () {
		
	}
}
