using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class LogAnalyzer : MonoBehaviour {


	public List<LogGame>		gameList;
	public string				LogDirectory = string.Empty;


	void Start () {
		gameList = new List<LogGame>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public bool ReadLogFile(string namelog){
		// vedo il percorso relativo
		string relativePath = LogDirectory + namelog + ".xml";
		// vedo utilizzango il path completo se il file esiste
		string completePath = Application.dataPath + "/../" + LogDirectory + namelog + ".xml";
		if(!System.IO.File.Exists(completePath)){
			return false;
		}
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.Load(completePath);

		// leggo la root
		XmlNode root = doc.FirstChild;



		return true;
	}
}
