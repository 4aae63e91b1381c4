/*
 * Inspector-driven test harness: ticking a public bool triggers one TestLog call on the next frame
 * and clears the bool, so each tick runs once.
 */
using UnityEngine;

public class DebugTest : MonoBehaviour {

	public bool					ResetLog		= false;
	public bool					CreateLog		= false;
	public bool					UpdateLog		= false;
	public bool					AddAction		= false;
	public bool					SegnalaBug		= false;

	private TestLog				_testlog;
	private TestInfo			_testInfo;

	// Use this for initialization
	void Start () {
		_testlog			= new TestLog();
		_testInfo			= new TestInfo();
	}
	
	// Update is called once per frame
	void Update () {
	
		// Flags are checked in this order, so several ticked in one frame run as reset, create,
		// state update, action, then bug report.
		if(ResetLog){
			ResetLog 		= false;
			_testlog.ResetLog();
		}
		if(CreateLog){
			CreateLog 		= false;
			_testlog.StartLog();
		}
		if(UpdateLog){
			UpdateLog 		= false;
			_testInfo.newObj = "prova";
			_testInfo.newObjStatus = "stato_prova";
			_testInfo.time = 5.0f;
			_testlog.UpdateLog(_testInfo);
		}
		if(AddAction){
			AddAction 		= false;
			_testlog.AddAction(1.111f, "pippo", "oggetto", "prendi" );
		}
		if(SegnalaBug){
			SegnalaBug 		= false;
			_testlog.AddAction(3.0f, "", "" , "BUG!!!", "aiuto un bug bruttisssssimo!!!!");
		}
	}
}
