using UnityEngine;
using PelveTec.AdventureEngine;

public class AMDREAM06_SFI0x_Logic : MonoBehaviour {
	
	AMDREAM06_SFI0x interactiveBG;
	
	// Use this for initialization
	void Start () {
		interactiveBG = new AMDREAM06_SFI0x();
        interactiveBG.Initialize();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
