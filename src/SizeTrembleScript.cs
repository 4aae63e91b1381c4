using UnityEngine;

public class SizeTrembleScript : MonoBehaviour
{
    Vector3 baseScale;
    public Vector2 mulValue;
    public Vector2 speedValue;

    
    float time = 0;

    // Use this for initialization
    void Start ()
    {
        baseScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update ()
    {
        time += Time.deltaTime * Random.Range(speedValue.x, speedValue.y);
        transform.localScale = baseScale + Vector3.one * Mathf.Abs(Mathf.Cos(time) * Random.Range(mulValue.x, mulValue.y));
	}
}
