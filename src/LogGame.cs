/*
 * Holds one game session: its start date plus the status changes and actions recorded during it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;





public class LogGame
{
	/// <summary>
	/// Date dell'inzio partita
	/// </summary>
	public DateTime 			date;

	public List<LogStatus>		StatusList;

	public List<LogAction>		ActionList;


	public LogGame(){
		StatusList = new List<LogStatus>();
		ActionList = new List<LogAction>();
	}
}
