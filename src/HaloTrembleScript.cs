using UnityEngine;

public class HaloTrembleScript : MonoBehaviour
{
    public Color colorA;
    public Color colorB;

    public float sizeA;
    public float sizeB;


    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}


}
