/*
 * Points this object at the object named eymerich; with viewOfLogic set, it instead watches the
 * parent's adventure element and moves the parent to the world origin once that element is in
 * state TAKEN.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class AMDREAM01EyeScript : MonoBehaviour
{
	private Color COLOR_RED = new Color(0.1f, 0.0f, 0f, 1.0f);
	private Color COLOR_BLACK = new Color(0.0f, 0.0f, 0.0f, 1.0f);

	public bool viewOfLogic = false;
	
	private GameObject eymerich = null;
	private AdventureElementLogic logic = null;

	void Start()
	{
	}

	void Update()
	{	
		// The lookup repeats every frame until eymerich exists, and nothing else runs before then.
		if (eymerich == null)
		{
			eymerich = GameObject.Find("eymerich");
			return;
		}

		if (viewOfLogic == false)
		{
			transform.LookAt(eymerich.transform);
		}
		else
		{
			if (logic == null && transform.parent.GetComponent<AdventureElementViewBehaviour>() != null)
			{
				logic = transform.parent.GetComponent<AdventureElementViewBehaviour>().logic;
			}

			if (logic != null && logic.CurrentStateID == "TAKEN")
			{
				transform.parent.position = Vector3.zero;
			}
		}
	}
}
