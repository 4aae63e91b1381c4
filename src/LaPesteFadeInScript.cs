using UnityEngine;

public class LaPesteFadeInScript : MonoBehaviour {
	
	private float time;
	private float alpha;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		time += Time.deltaTime;
		if (time > 5.0f && alpha <= 1.0f)
		{
			alpha += Time.deltaTime;
			SetColor(transform);
		}
	}
	
	//funzione che "scala l'alpha del  logo della casa"
     public void SetColor(Transform root)
     {
         Color c=new Color(1.0f, 1.0f, 1.0f, alpha);
         
         foreach (Transform child in root)
         {
             if (child.renderer!=null)
             {
                if (child.renderer.material.HasProperty("_Color"))
                 {
                    Color _actual=child.renderer.material.color;
                    _actual.a=alpha/1.1f;
                    child.renderer.material.color = _actual;
                }else
                 child.renderer.material.SetColor("_TintColor",c);
            }
            SetColor(child);//applica la stessa funzione sui figli
         }
    }
}
