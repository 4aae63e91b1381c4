using UnityEngine;
using System;





public class LogAction
{
	/// <summary>
	/// Date dell'azione
	/// </summary>
	public DateTime 	date;
	/// <summary>
	/// Tempo dell'azione
	/// </summary>
	public float 		action_time;
	/// <summary>
	/// The character.
	/// </summary>
	public string		character			= string.Empty;
	/// <summary>
	/// The subject.
	/// </summary>
	public string		subject				= string.Empty;
	/// <summary>
	/// The action.
	/// </summary>
	public string		action				= string.Empty;
}
