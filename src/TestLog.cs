/*
 * Writes a per-user XML play log named "log_" plus SecurityUtils.GetUserUniqueID(), whose root
 * carries system information. StartLog creates the file when it is absent and appends a game node
 * with Stati, Azioni and Infofine children. UpdateLog and AddAction reload the file, add a state
 * or action under the last game node and save at once. No XML document is kept in memory between
 * calls; each write reloads and saves the whole file.
 */
using System.IO;
using System;
using System.Xml;
using UnityEngine;

public class TestLog
{
	private const string FOLDER = "";

	private string		ID = string.Empty;
	private string		OS = string.Empty;
	private string		sysMem = string.Empty;
	private string		deviceModel= string.Empty;
	private string		deviceName = string.Empty;
	private string		deviceType = string.Empty;
	private string		gfxDevVendor = string.Empty;
	private string		gfxDevName = string.Empty;
	private string		logfile = "log_";
	


	
	

	public TestLog(){


	}

	/// <summary>
	/// Reads the root's ID and OS attributes from the current user's log; it throws if the file or
	/// either attribute is missing rather than returning false.
	/// </summary>
	private bool LoadLog(){
		XmlDocument doc = null;

		logfile = "log_" + SecurityUtils.GetUserUniqueID();

		string relativePath = FOLDER + logfile + ".xml";

		doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.Load(relativePath);
		
		// leggo la root
		XmlNode root = doc.FirstChild;
		string id = root.Attributes["ID"].Value;
		id = root.Attributes["OS"].Value;

		return true;


	}

	/// <summary>
	/// The path is relative to Application.dataPath: one level up, or two on the macOS player.
	/// </summary>
	private string GetLogDir(){
		string dir = "/../";
		if(Application.platform == RuntimePlatform.OSXPlayer){
			dir += "../";
		}
		return dir;
	}

	/// <summary>
	/// Resets the log.
	/// </summary>
	public bool ResetLog(){
		// faccio il reset del log.xml
		logfile = "log_" + SecurityUtils.GetUserUniqueID();
		// Deletes the file for the current user ID, then StartLog writes a fresh root and a new
		// game node.
		string fullpath = Application.dataPath + GetLogDir() + logfile + ".xml";
		File.Delete(fullpath);
		StartLog();
		return true;
	}

	/// <summary>
	/// Starts the log.
	/// </summary>
	public bool StartLog(){
		// These values are copied onto the root attributes only when StartLog creates the file.
		ID = "TEST";
		OS = SystemInfo.operatingSystem;
		sysMem = SystemInfo.systemMemorySize.ToString();
		deviceModel = SystemInfo.deviceModel;
		deviceName = SystemInfo.deviceName;
		deviceType = SystemInfo.deviceType.ToString();
		gfxDevVendor = SystemInfo.graphicsDeviceVendor;
		gfxDevName = SystemInfo.graphicsDeviceName;


		logfile = "log_" + SecurityUtils.GetUserUniqueID();
		string relativePath = string.Empty + logfile + ".xml";

		string dir = "/../";
		if(Application.platform == RuntimePlatform.OSXPlayer){
			dir += "../";
		}
		string fullpath = Application.dataPath + dir + string.Empty + logfile + ".xml";
		
		if (!System.IO.File.Exists(fullpath))
		{
			Debug.Log("file '" + fullpath +"' not found... creating a new one..");
			// An empty root element is written first so the document can be loaded, filled with
			// attributes and saved.
			System.IO.File.WriteAllText(fullpath, "<Testlog></Testlog>", System.Text.Encoding.UTF8);
			//creo il file
			XmlDocument tmpdoc = new XmlDocument();
			tmpdoc.XmlResolver = null;
			tmpdoc.Load(relativePath);

			XmlElement root = tmpdoc.DocumentElement;
			// RemoveAll clears attributes as well as children before the system information is
			// set.
			root.RemoveAll(); // la svuoto

			root.SetAttribute("ID",ID);	            
			root.SetAttribute("OS",OS);
			root.SetAttribute("sysMem",sysMem); 
			root.SetAttribute("deviceModel",deviceModel);
			root.SetAttribute("deviceName",deviceName);
			root.SetAttribute("deviceType",deviceType);
			root.SetAttribute("gfxDevVendor",gfxDevVendor);
			root.SetAttribute("gfxDevName",gfxDevName);
			
	        tmpdoc.Save(relativePath);
	        Debug.Log("file '" + fullpath +"' saving ");
		}

		

		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		try {
			doc.Load(relativePath);
		} catch (System.Exception) {
			Debug.Log("file '" + fullpath +"' not found... ... maybe: fullpath=" + fullpath);
			// On a load failure the log is reset and a [CRASH] action is recorded, then the method
			// returns false.
			ResetLog();
			AddAction(0,"[CRASH]","[CRASH]","[CRASH]");
			return false;
		}

		
		// leggo la root
		XmlNode root2 = doc.FirstChild;

		// Each StartLog call appends one more Partita node, so later UpdateLog and AddAction calls
		// write into the newest game through root.LastChild.
		XmlElement parent = doc.CreateElement("Partita");
		

		// Nodo
		parent.SetAttribute("Date",DateTime.Now.ToShortDateString());
		parent.SetAttribute("Time",DateTime.Now.TimeOfDay.ToString());
		parent.SetAttribute("GfxMode",GfxModes.current.ToString());
		parent.SetAttribute("LANG_DUB",LanguageModes.currentDubbing.GetLangID());
		parent.SetAttribute("LANG_SUB",LanguageModes.currentSubtitles.GetLangID());
		parent.SetAttribute("LANG_Dtext",LanguageModes.currentDialogueText.GetLangID());
		
		// Nodi princiapili
		XmlElement log_stati = doc.CreateElement("Stati");
		XmlElement log_azioni = doc.CreateElement("Azioni");
		XmlElement log_info = doc.CreateElement("Infofine");


		// Appendo i sottonodi
		parent.AppendChild(log_stati);
		// Child order matters: UpdateLog takes the first child as Stati, and AddAction takes the
		// child at index 1 as Azioni.
		parent.AppendChild(log_azioni);
		parent.AppendChild(log_info);

		// Appendo il nodo al root
		root2.AppendChild(parent);

		// Salvo il file
		doc.Save(relativePath);

		return true;
	}
	
	
	/// <summary>
	/// Updates the log.
	/// </summary>
	/// <returns><c>true</c>, if log was updated, <c>false</c> otherwise.</returns>
	/// <param name="data">Data.</param>
	public bool UpdateLog(TestInfo data){

		logfile = "log_" + SecurityUtils.GetUserUniqueID();
		string relativePath = string.Empty + logfile + ".xml";
		string fullpath = Application.dataPath + GetLogDir() + logfile + ".xml";
		// A missing file is created through StartLog before loading.
		if (!System.IO.File.Exists(fullpath))
		{
			StartLog();
		}

		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.Load(relativePath);

		XmlNode root = doc.FirstChild;
		
		// Relies on the last root child being a Partita node written by StartLog.
		XmlNode parent = root.LastChild; // punta a partita
		XmlNode child = parent.FirstChild; // punta a stati

		XmlElement action = doc.CreateElement("Stato");

		// Attributi del nodo stato
		action.SetAttribute("Date",DateTime.Now.ToShortDateString());
		action.SetAttribute("Time",DateTime.Now.TimeOfDay.ToString());
		// float.ToString uses the current culture, so 5.0 is written as "5" and decimals may use a
		// comma.
		action.SetAttribute("StatusTime", data.time.ToString());
		action.SetAttribute("Obj",data.newObj);
		action.SetAttribute("NewObjStatus",data.newObjStatus);

		// Appendo
        child.AppendChild(action);
        doc.Save(relativePath);

		return true;
	}
	
	
	
	/// <summary>
	/// Adds the action.
	/// </summary>
	/// <returns><c>true</c>, if action was added, <c>false</c> otherwise.</returns>
	public bool AddAction(float time, string character, string subject, string action, string note = ""){

		logfile = "log_" + SecurityUtils.GetUserUniqueID();
		string relativePath = string.Empty + logfile + ".xml";
		string fullpath = Application.dataPath + GetLogDir() + logfile + ".xml";
		if (!System.IO.File.Exists(fullpath))
		{
			StartLog();
		}
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.Load(relativePath);

		XmlNode root = doc.FirstChild;

		XmlNode parent = root.LastChild; // punta a partita
		XmlNode child = parent.ChildNodes[1]; // punta ad Azioni

		// The note, empty by default, becomes the element's text.
		XmlElement action_ = doc.CreateElement("Azione");

		// Attributi del nodo azione
		action_.SetAttribute("Date",DateTime.Now.ToShortDateString());
		action_.SetAttribute("Time",DateTime.Now.TimeOfDay.ToString());
		action_.SetAttribute("ActionTime", time.ToString());
		action_.SetAttribute("character", character);
		action_.SetAttribute("subject",subject);
		action_.SetAttribute("action",action);

		// note specifiche
		action_.InnerText = note;

		// Appendo
		child.AppendChild(action_);
		doc.Save(relativePath);

		return true;
	}
	
	
	/// <summary>
	/// Ends the log.
	/// </summary>
	/// <returns><c>true</c>, if log was ended, <c>false</c> otherwise.</returns>
	public bool EndLog(){

		// Only writes a warning with the current time to the console; the log file is not touched.
		Debug.LogWarning(string.Empty + DateTime.Now + "##" + "   ____ END LOG ____");
		return true;
	}

	
}
