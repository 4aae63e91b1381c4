/*
 * Carries one object state change for TestLog.UpdateLog: the object, its new status and the time.
 */
using UnityEngine;


public class TestInfo
{

	public float 	time;
	public string 	newObj = string.Empty;
	public string	newObjStatus = string.Empty;
}
