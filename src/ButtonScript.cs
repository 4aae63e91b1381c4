/*
 * Eases a launcher button's scale toward a hover size while the pointer is over it and back to a
 * rest size otherwise, and passes the hovered id to the "Cover" object's texture switch. Ids 0 and
 * 1 use one pair of scales; higher ids use a smaller pair and also open a web page on click.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour {
	
	public int id;
	bool _over=false;


	
		private Vector3 scaleO, scaleT, scaleO1, scaleT1;
	
	// Use this for initialization
	void Start ()
	{
		
		scaleO=new Vector3(0.3771648f, 0.3771648f, 0.0819023f);
		scaleT=new Vector3(0.4066909f, 0.3316568f,0.08831397f);
		scaleO1=new Vector3(0.3077129f, 0.2509401f, 0.06682063f);
		scaleT1=new Vector3(0.3138672f, 0.2559589f,	 0.06815705f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!_over)
		{
			if (id <=1){
				transform.localScale=Vector3.Lerp(transform.localScale,scaleO,10*Time.deltaTime);
			} else {
				transform.localScale=Vector3.Lerp(transform.localScale,scaleO1,10*Time.deltaTime);
			}
		}
	}
	
	public void OnMouseOver()
	{
		if (id <=1){
			transform.localScale=Vector3.Lerp(transform.localScale,scaleT,10*Time.deltaTime);
		} else {
			transform.localScale=Vector3.Lerp(transform.localScale,scaleT1,10*Time.deltaTime);
		}
		_over=true;
		GameObject.Find("Cover").GetComponent<LauncherCoverScript>().SwitchTexture(id);
	}
	
	public void OnMouseExit()
	{
		_over=false;
	}
	
	public void OnMouseUp()
	{
		// Only ids above 1 open a page, and the id indexes the default web page array directly.
		if (id > 1){
			Application.OpenURL(EymerichSystemConstants.EYMERICH_DEFAULT_WEB_PAGES[id]);
		}
	}
}
