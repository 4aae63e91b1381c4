/*
 * Runs WWW requests for classes that are not MonoBehaviours (LauncherUtils): Get starts the
 * request on a hidden object kept across scenes and, when it is done, calls back with the reply
 * read into a WWWResponse that carries its WWW. A failed request is logged and answered with a
 * response holding the error.
 */
using System.Collections;
using UnityEngine;

public class WWWUtils : MonoBehaviour
{
	public delegate void WWWResponseCallback(WWWResponse response);

	protected static WWWUtils _self;

	public static WWWUtils Self
	{
		get
		{
			if (_self == null)
			{
				GameObject go = new GameObject("WWWUtils");
				DontDestroyOnLoad(go);
				_self = go.AddComponent<WWWUtils>();
			}
			return _self;
		}
	}

	public void Get(string url, WWWResponseCallback callback)
	{
		StartCoroutine(Request(new WWW(url), callback));
	}

	protected IEnumerator Request(WWW www, WWWResponseCallback callback)
	{
		yield return www;

		WWWResponse response;
		if (www.error != null)
		{
			Debug.LogError("WWW ERROR: " + www.error);
			response = new WWWResponse() { error = www.error };
		}
		else
		{
			response = WWWResponse.Create(www.text);
		}
		response.www = www;
		if (callback != null)
			callback(response);
	}
}
