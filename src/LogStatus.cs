using UnityEngine;
using System;


public class LogStatus
{
	/// <summary>
	/// Date dello stato
	/// </summary>
	public DateTime 	date;
	/// <summary>
	/// Tempo da quando viene impostato lo stato
	/// </summary>
	public float 		status_time;
	/// <summary>
	/// L'oggetto al quale appartiene lo stato
	/// </summary>
	public string 		obj					= string.Empty;
	/// <summary>
	/// Nuovo stato dell'oggetto
	/// </summary>
	public string 		newObjStatus		= string.Empty;

}
