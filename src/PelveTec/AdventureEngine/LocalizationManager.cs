#define __MY_DEBUGGING

using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text;

namespace PelveTec.AdventureEngine
{
/// <summary>
/// Main class for localitation database
/// </summary>
public class LocalizationManager {
	// static members
	public string[] languages, languageLabels, files;
	
    public string defaultLang = "eng";
	
	public List<TextDBFolder> folderList;
	public Dictionary<string, TextDBFolder> folderDictionary;

    private XmlDocument index;
    private XmlNode indexRoot;
	private XmlNode indexLanguageNode, indexFileNode;
	public int lastID;
	
	public XMLLoader xmlLoader;
	
    /// <summary>
    /// Constructor
    /// </summary>
    public LocalizationManager() {
        folderList = new List<TextDBFolder>();
        folderDictionary = new Dictionary<string, TextDBFolder>();
		
        xmlLoader = new XMLLoader();
        index = xmlLoader.LoadXmlDocument("Localizations/index");
        if(index == null) Debug.LogError("Localization Manager: index not found or not valid");
    }
    public static string rootFolder = string.Empty;
	
    /// <summary>
    /// Update file list and languages
    /// </summary>
	public void Update() {
		indexRoot = index.SelectSingleNode("/textdbindex");
		
        if(!int.TryParse(indexRoot.Attributes["lastid"].Value,out lastID)) {
            lastID = 0;
        }

		XmlNode child = indexRoot.FirstChild;
        int i = 0;
		while(child != null) {
            if (child.Name == "languages")
            {
                indexLanguageNode = child;
                UpdateLanguages();
            }
            else if (child.Name == "filelist")
            {
                indexFileNode = child;
                UpdateFiles();
            }
			child = child.NextSibling;
		}
		
		folderList.Clear();
		folderDictionary.Clear();
		
		i = 0;
		foreach(string lang in languages) {
			TextDBFolder folder = new TextDBFolder(this, lang, Application.dataPath+"/resources/Localizations/"+lang+"/TextDB");
			folderList.Add(folder);
			folderDictionary.Add(lang, folder);
			i++;
		}
	}

    public void SaveIndex()
    {
		index.Save(Application.dataPath + "/resources/Localizations/index.xml");
    }

    public void UpdateLanguages()
    {
        if (indexLanguageNode == null){
			return;			
		}

        languages = new string[indexLanguageNode.ChildNodes.Count];
        languageLabels = new string[indexLanguageNode.ChildNodes.Count];

        XmlNode child = indexLanguageNode.FirstChild;
        int i = 0;
        while (child != null)
        {
            languages[i] = child.InnerText;
			languageLabels[i] = child.Attributes["label"].Value;
            child = child.NextSibling;
            i++;
        }
    }
    public void UpdateFiles()
    {
        if (indexFileNode == null){
			return;
		}
		
        files = new string[indexFileNode.ChildNodes.Count];
        XmlNode child = indexFileNode.FirstChild;
        int i = 0;
        while (child != null)
        {
            files[i] = child.InnerText;
            child = child.NextSibling;
            i++;
        }
    }

    public void AddFileToIndex(string name)
    {
        if (indexFileNode == null){
			return;}
		// verifica che il nuovo nome file non confligga con un nome gia' usato nell'indice
		var exists = false;
		for(int i = 0; !exists && i<files.Length; i++) {
			if (name.ToLower() == files[i].ToLower()) {
				exists = true;			
			}	
		}

        if (exists) {
			return;}
		
        XmlNode newChild = index.CreateElement("file");
        newChild.InnerText = name;
		
        this.indexFileNode.AppendChild(newChild);

        SaveIndex();
        UpdateFiles();
    }
	
    /// <summary>
    /// Get file names
    /// </summary>
    /// <returns>array of file names</returns>
	public string[] GetFiles() {
		return files;
	}
	
    /// <summary>
    /// Get all ids for language and file
    /// </summary>
    /// <param name="lang"></param>
    /// <param name="file"></param>
    /// <returns></returns>
	public int[] GetIDs(string lang, string file) {
		TextDBFolder folder;
		if (!folderDictionary.TryGetValue(lang, out folder)) {
			return null;
		}
		
		TextDBTable table;
		if (folder.tableDictionary.TryGetValue(file.ToLower(), out table)) {
			int[] ids = new int[table.Rows];
			for(int i=0; i<table.Rows; i++) {
				ids[i] = table.GetIDAtIndex(i);
			}
			return ids;
		}

		return null;
	}
	
    /// <summary>
    /// Get each the specified attribute for each entry in the file
    /// </summary>
    /// <param name="lang"></param>
    /// <param name="file"></param>
    /// <param name="fieldAttribute"></param>
    /// <returns></returns>
	public string[] GetFields(string lang, string file, string fieldAttribute) {		
		TextDBFolder folder;
		if (!folderDictionary.TryGetValue(lang, out folder)) {
			return null;
		}
		
		TextDBTable table;
		if (folder.tableDictionary.TryGetValue(file.ToLower(), out table)) {
			return table.GetFields(fieldAttribute);
		}

		return null;
	}
	
	public string GetField(string lang, string file, int id, string fieldAttribute) {
		TextDBFolder folder;
		if (!folderDictionary.TryGetValue(lang, out folder)) {
			return null;
		}
		
		TextDBTable table;
		if (folder.tableDictionary.TryGetValue(file.ToLower(), out table)) {
			return table.GetField(fieldAttribute, id);
		}

		return string.Empty;
	}
	
    public string GetField(string lang, int id, string fieldAttribute) {
		TextDBFolder folder;
		if (!folderDictionary.TryGetValue(lang, out folder)) {
			return null;
		}
		
        foreach (TextDBTable table in folder.tableList)
        {
            string field = table.GetField(fieldAttribute, id);
            if (field != null && field != string.Empty) {
                return field;
            }
		}
		
		return string.Empty;
	}

	public int GetIDfromDescriptiveID(string lang, string desc_id) {
		TextDBFolder folder;
		if (!folderDictionary.TryGetValue(lang, out folder)) {
			return 0;
		}
		
        foreach (TextDBTable table in folder.tableList)
        {
            string field = table.GetIDFromAttribute("descriptive_id", desc_id);
            if (field != string.Empty)
            {
                return int.Parse(field);
            }
        }

        return 0;
	}
	
	/// <summary>
    /// Sets the the specified attribute of the specified entry in the specified file in all languages
	/// </summary>
	/// <param name="file"></param>
	/// <param name="id"></param>
	/// <param name="fieldAttribute"></param>
	/// <param name="fieldValue"></param>
	/// <returns></returns>
	public bool SetField(string file, int id, string fieldAttribute, string fieldValue) {
		bool result = true;
		foreach(TextDBFolder folder in folderList) {
			TextDBTable table;
			
			// verify if the requested language and text do exist
			if (!folder.tableDictionary.TryGetValue(file.ToLower(), out table)) {
				Debug.LogError("LocalizationManager: text file "+file+" not found");
				result = false;
				continue;
			}
			
			result &= table.SetField(id, fieldAttribute, fieldValue);
		}

		return result;
	}
	
	/// <summary>
    /// Sets the the specified attribute of the specified entry in the specified file in the specified language
	/// </summary>
	/// <param name="lang"></param>
	/// <param name="file"></param>
	/// <param name="id"></param>
	/// <param name="fieldAttribute"></param>
	/// <param name="fieldValue"></param>
	/// <returns></returns>
	public bool SetField(string lang, string file, int id, string fieldAttribute, string fieldValue) {
		TextDBFolder folder;

		// verify if the requested language and text do exist
		if (string.IsNullOrEmpty(lang) || !folderDictionary.TryGetValue(lang, out folder))
		{
			Debug.LogError("LocalizationManager: language "+lang+" not valid");
			return false;
		}
		
		TextDBTable table;
		if (!folder.tableDictionary.TryGetValue(file.ToLower(), out table))
        {
			Debug.LogError("LocalizationManager: text file "+file+" not found");
			return false;
		}
		
		return table.SetField(id, fieldAttribute, fieldValue);
	}
	
    /// <summary>
    /// Get matching text in all files
    /// </summary>
    /// <param name="lang">language</param>
    /// <param name="keyAttribute">name of the attribute used as a key</param>
    /// <param name="keyValue">value of the attribute used as a key</param>
    /// <returns></returns>
	public string GetText(string lang, string file, string keyAttribute, string keyValue) {
		
        // verify if the requested language exists
        if (string.IsNullOrEmpty(lang)) {
            Debug.LogError("LocalizationManager: no language specified");
			return String.Empty;
		}
		
        TextDBFolder folder;
		if (!folderDictionary.TryGetValue(lang, out folder)) {
			Debug.LogError("LocalizationManager: language "+lang+" not found");
			return String.Empty;
		}

        List<TextDBTable> tables;
		
        // verify if the requested file exists
		if (string.IsNullOrEmpty(file)) {
            tables = folder.tableList;
        } else {
            TextDBTable table;
            if (folder.tableDictionary.TryGetValue(file.ToLower(), out table)) {
                tables = new List<TextDBTable>();
                tables.Add(table);
            } else {
                Debug.LogError("LocalizationManager: text file "+file+" not found ("+lang+")");
                return String.Empty;
            }
        }
        
		// search through all the file for the matching text
        foreach (TextDBTable table in tables) {
            string text = table.GetText(keyAttribute, keyValue);
            
            if (text != String.Empty) {
                // return the first hit
                return text;
            }
        }
		
		// no matching text found
		return string.Empty;
	}
	
    public string GetText(string lang, string file, int id) {
        return GetText(lang, file, "id", id.ToString());
    }
	
	/// <summary>
	/// Sets the text in the specified file.
	/// </summary>
	/// <param name="lang"></param>
	/// <param name="file"></param>
	/// <param name="id"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	public bool SetText(string lang, string file, int id, string text) {
		if (string.IsNullOrEmpty(text)) text = "[empty]";
		
		// verify if the requested language exists
        if (string.IsNullOrEmpty(lang)) {
            Debug.LogError("LocalizationManager: no language specified");
			return false;
		}
		
        TextDBFolder folder;
		if (!folderDictionary.TryGetValue(lang, out folder)) {
			Debug.LogError("LocalizationManager: language "+lang+" not found");
			return false;
		}
		
        // verify if the requested file exists
		TextDBTable table;
		if (!folder.tableDictionary.TryGetValue(file.ToLower(), out table)) {
			Debug.LogError("LocalizationManager: text file "+file+" not found ("+lang+")");
			return false;
		}
		
        // search and set text
        return table.SetText(id, text);
	}

    /// <summary>
    /// Set the note value for the specified entry in the specified file and language
    /// </summary>
    /// <param name="lang"></param>
    /// <param name="file"></param>
    /// <param name="id"></param>
    /// <param name="text"></param>
    /// <returns></returns>
    public bool SetNote(string lang, string file, int id, string text) 
    {
        if (!Directory.Exists("DBtext_notes/"))
        {
            Directory.CreateDirectory("DBtext_notes/");
        }

        string pathToDirectory = "DBtext_notes/" + lang + "/";
        if (!Directory.Exists(pathToDirectory))
        {
            Directory.CreateDirectory(pathToDirectory);
        }
        string pathToFile = pathToDirectory + file + ".xml";
        string pathString = Application.dataPath + "/../" + pathToDirectory + file + ".xml";
        if (!File.Exists(pathString))
        {
            File.WriteAllText(pathString, "<textdbnote></textdbnote>", Encoding.UTF8);

            XmlDocument notedoc = new XmlDocument();
            notedoc.XmlResolver = null;
            notedoc.Load(pathToFile);

            XmlElement root = notedoc.DocumentElement;

            root.RemoveAll();
            root.SetAttribute("lang", lang);

            notedoc.Save(pathToFile);
        }

        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(pathToFile);
        XmlNode docRoot = doc.FirstChild;

        bool found = false;
        for (int i = 0; i < docRoot.ChildNodes.Count; i++)
        {
            if (docRoot.ChildNodes[i].Attributes["id"] != null && docRoot.ChildNodes[i].Attributes["id"].Value == id.ToString())
            {
                found = true;
                docRoot.ChildNodes[i].InnerText = text;
                break;
            }
        }
        if (!found)
        {
            XmlElement data = doc.CreateElement("textnote");
            data.SetAttribute("id", id.ToString());
            data.InnerText = text;

            docRoot.AppendChild(data);
        }

        doc.Save(pathToFile);

        return true;
    }
    
	public string GetNote(string lang, string file, int id) 
    {
		string pathToDirectory = "DBtext_notes/" + lang + "/";
		
		string pathToFile = pathToDirectory + file + ".xml";
		string pathString = Application.dataPath + "/../" + pathToDirectory + file + ".xml";
        if (!File.Exists(pathString))
        {
            return string.Empty;
        }

        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(pathToFile);

        XmlNode docRoot = doc.FirstChild;
        for (int i = 0; i < docRoot.ChildNodes.Count; i++)
        {
            if (docRoot.ChildNodes[i].Attributes["id"] != null && docRoot.ChildNodes[i].Attributes["id"].Value == id.ToString())
            {
                return docRoot.ChildNodes[i].InnerText;
            }
        }

        return string.Empty;
    }
	
	/// <summary>
    /// Add a line of text in the specified file for all languages
	/// </summary>
	/// <param name="file"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	public int AddText(string file, string text) {
        
		// verify if the requested text exists
        if (string.IsNullOrEmpty(text))
        {
            return -1;
        }

		// aggiorna lastid
        // Note: i file della localizzazione sono aggiornati per tutte le localizzzazioni nello stesso momento
		
        int count = 0;

        file = file.ToLower();

		foreach(TextDBFolder folder in folderList) {
			// crea se necessario la tabella del file
			folder.CreateTable(file);

			TextDBTable table;
			// recupera la tabella come riferimento
			if (!folder.tableDictionary.TryGetValue(file, out table))
            {
				Debug.LogError("LocalizationManager: errors adding text in file "+file+", language "+folder.language);
				continue;
			}

            // aggiungi il testo
            // Note: i contatori dei file di localizzazione sono aggiornati per tutte le localizzzazioni nello stesso momento
            table.AddText(lastID+1, text);
			
			count++;
		}
		
        if (count > 0)
        {
			lastID++;
			indexRoot.Attributes["lastid"].Value = lastID.ToString();
			SaveIndex();
			
			return lastID;
		}
		
        return -1;
	}
	
    public bool CreateFile(string file)
    {
        bool result = true;
        file = file.ToLower();
		
		// aggiorna la lista dei file gestiti

        bool b = true;
		foreach(TextDBFolder folder in folderList) {
			// crea la tabella
			if (!folder.tableDictionary.ContainsKey(file)) {
				folder.CreateTable(file);
	            b &= result;			
			} else {
				// la tabella esiste gia'
				b = false;
			}
		}
		
		// aggiorna l'indice dei file solo se le cartelle delle localizzazioni sono aggiornate
		if (b) {
			AddFileToIndex(file);
		}
		
		return b;
    }
	
	// cancella il file: rimuovi dall'indice e dalle tabelle
	public bool DeleteFile(string file) {
		file = file.ToLower();
		
		bool success = false;
		XmlNode fileNode = indexFileNode.FirstChild;
		
		// rimuovi voce nell'indice
		while (!success && fileNode != null) {
			if (fileNode.InnerText.ToLower() == file) {
				success = true;
				indexFileNode.RemoveChild(fileNode);
				
				// rimuovi riferimenti dalle tabelle
				foreach(TextDBFolder folder in folderList) {
					TextDBTable table;
					if (folder.tableDictionary.TryGetValue(file, out table)) {
						folder.tableList.Remove(table);
						folder.tableDictionary.Remove(file);
					}
				}
			} else {
				fileNode = fileNode.NextSibling;
			}
		}
		
		// save index
		if (success) {
			SaveIndex();
			UpdateFiles();
		}
		
		return success;
	}
	
    public bool DeleteText(string file, int id)
    {
        bool result = true;
		foreach(TextDBFolder folder in folderList) {
			TextDBTable table;
			
			// verify if the requested language and text do exist
			if (!folder.tableDictionary.TryGetValue(file.ToLower(), out table)) {
				Debug.LogError("LocalizationManager: text file "+file+" not found");
				result = false;
				continue;
			}
			
			result &= table.DeleteText(id);
		}

        return result;
    }
}

/// <summary>
/// Main class for language (folder)
/// </summary>
public class TextDBFolder {
    public LocalizationManager owner;
    public string path;
    public string language;
    public List<TextDBTable> tableList;
    public Dictionary<string, TextDBTable> tableDictionary;
   
	/// <summary>
	/// constructor
	/// </summary>
	/// <param name="_owner"></param>
	/// <param name="_language"></param>
	/// <param name="_path"></param>
    public TextDBFolder(LocalizationManager _owner, string _language, string _path) {
        owner = _owner;
        tableList = new List<TextDBTable>();
		tableDictionary = new Dictionary<string, TextDBTable>();

		path = _path;
		language = _language;
		
        Refresh();
	}

    /// <summary>
    /// refresh the file tables
    /// </summary>
    public void Refresh() {
        // rebuild the table
	    tableList.Clear(); // delete all tables
	    tableDictionary.Clear(); // delete all tables
		
		// populate the list
		foreach(string file in owner.files) {
            string p = path+"/"+file+".xml";

            TextDBTable table = new TextDBTable(this,p);
            tableList.Add(table);
            tableDictionary.Add(table.fileName, table);
        }
    }

	public void CreateTable(string filename) {
	}
	public void DuplicateTable(string filename) {
	}
	public void SyncTable(string filename) {
	}
}

/// <summary>
/// Main class for localization table (xml file)
/// </summary>
public class TextDBTable {
    public TextDBFolder owner;
    public string fileName, fullPath, resourcePath;
    public XmlDocument doc;
    
	XmlNode root;
	XMLLoader xmlLoader;
	
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="_owner"></param>
    /// <param name="_fullpath"></param>
    public TextDBTable(TextDBFolder _owner, string _fullpath) {
        owner = _owner;
		fullPath = _fullpath;
		
		fullPath = fullPath.ToLower();
		
		fullPath = fullPath.Replace("\\","/");
		
		fileName = Path.GetFileName(fullPath);
		fileName = fileName.Replace(".xml",string.Empty);
		
		string resources = Application.dataPath+"/resources/";
		resources = resources.ToLower();
		
		resourcePath = fullPath.Replace(resources,string.Empty);
		resourcePath = resourcePath.Replace(".xml",string.Empty);
		xmlLoader = owner.owner.xmlLoader;
    }

    /// <summary>
    /// is the file loaded?
    /// </summary>
    public bool Loaded {
        get { return doc != null; }
    }

    /// <summary>
    /// number of items in the xml file
    /// </summary>
    public int Rows 
    {
        get {
            if (!Loaded) Load();	
            return root == null ? 0 : root.ChildNodes.Count;
        }
    }
    
	/// <summary>
    /// Load xml file
	/// </summary>
	/// <param name="sync"></param>
	public void Load(bool sync) {
		if(doc!=null) return;
		
        doc = xmlLoader.LoadXmlDocument(resourcePath);

		if (doc == null) return;
		root = doc.FirstChild;
		
		root = doc.SelectSingleNode("/textdb");
    }
	
    /// <summary>
    /// Load xml file
    /// </summary>
    public void Load() {
		Load(true);
	}

    /// <summary>
    /// Read integer value from xml node
    /// </summary>
    /// <param name="node"></param>
    /// <param name="attributeName"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
	internal int ReadIntegerValue(XmlNode node, string attributeName, int defaultValue) {
        if (node == null || node.Name != "textitem")
            return defaultValue;

		if (node.Attributes[attributeName] != null)
		{
			int intValue;
			string stringValue = node.Attributes[attributeName].Value;
			if (int.TryParse(stringValue, out intValue))
                return intValue;
            else
                return defaultValue;
		}
		return defaultValue;
	}
	
	/// <summary>
    /// read string value from xml node
	/// </summary>
	/// <param name="node"></param>
	/// <param name="attributeName"></param>
	/// <param name="defaultValue"></param>
	/// <returns></returns>
    internal string ReadStringValue(XmlNode node, string attributeName, string defaultValue)
    {
        if (node == null || node.Name != "textitem")
            return defaultValue;

        if (node.Attributes[attributeName] != null)
        {
            return node.Attributes[attributeName].Value;
        }
        else
            return defaultValue;
    }
	
    /// <summary>
    /// write string value into xml node
    /// </summary>
    /// <param name="node"></param>
    /// <param name="attributeName"></param>
    /// <param name="stringValue"></param>
    /// <returns></returns>
    internal bool WriteStringValue(XmlNode node, string attributeName, string stringValue)
    {
        if (node == null || node.Name != "textitem")
            return false;

        if (node.Attributes[attributeName] == null)
        {
            XmlAttribute newNode = doc.CreateAttribute(attributeName);
            node.Attributes.Append(newNode);
        }
	
        node.Attributes[attributeName].Value = stringValue;
		

        return true;
    }
	
    /// <summary>
    /// Get each the specified attribute for each entry in the file
    /// </summary>
    /// <param name="fieldAttribute"></param>
    /// <returns></returns>
	public string[] GetFields(string fieldAttribute) {
		if (!Loaded) Load();
        if (root == null) return null;
			
        string[] fields = new string[root.ChildNodes.Count];
		
        int j = 0;
		foreach (XmlNode node in root.ChildNodes) {
            string field = ReadStringValue(node, fieldAttribute, string.Empty);				
			fields[j] = field;
			j++;
		}
		
        return fields;
	}
	
    /// <summary>
    /// Get specified attribute from a specified entry in the file
    /// </summary>
    /// <param name="fieldAttribute"></param>
    /// <param name="id"></param>
    /// <returns></returns>
	public string GetField(string fieldAttribute, int id) {
		if (!Loaded) Load();
        if (root == null) return null;
		
		foreach (XmlNode node in root.ChildNodes) {
            int _id = ReadIntegerValue(node, "id", -1);
            if (_id == id)
            {
                return ReadStringValue(node, fieldAttribute, string.Empty);
            }
		}
		
        return string.Empty;
    }

	/// <summary>
    /// Read the specified attribute of the specified entry in the file
	/// </summary>
	/// <param name="fieldAttribute"></param>
    /// <param name="index"></param>
	/// <returns></returns>
	public string GetFieldAtIndex(string fieldAttribute, int index) {
		if (index >= 0 && index < Rows) {
            XmlNode node = root.ChildNodes[index];
			return ReadStringValue(node, fieldAttribute, string.Empty);
        }
		
        return string.Empty;
	}
	
	/// <summary>
    /// Write the specified attribute of the specified entry in the file
	/// </summary>
	/// <param name="id"></param>
	/// <param name="fieldAttribute"></param>
	/// <param name="fieldValue"></param>
	/// <returns></returns>
	public bool SetField(int id, string fieldAttribute, string fieldValue) {		
		if (!Loaded) Load();
		if (root == null) return false;
		
		foreach (XmlNode node in root.ChildNodes) {
            int _id = ReadIntegerValue(node, "id", -1);
			if (_id == id)
            {
                WriteStringValue(node, fieldAttribute, fieldValue);
				
				doc.Save(fullPath); // save file

				return true;
            }
		}
		
        return false;
	}
	
	/// <summary>
    /// Access id at specified index of entry
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public int GetIDAtIndex(int index) {
		if (index >= 0 && index < Rows) {
            XmlNode node = root.ChildNodes[index];
			return ReadIntegerValue(node,"id",-1);
        } else {
			return -1;
		}
	}
	
	/// <summary>
    /// Get text at with searched key
	/// </summary>
	/// <param name="keyAttribute"></param>
	/// <param name="keyValue"></param>
	/// <returns></returns>
	public string GetText(string keyAttribute, string keyValue)
    {		
		if (!Loaded) Load();
        if (root == null) return null;
		
		foreach (XmlNode node in root.ChildNodes) {
            string _key = ReadStringValue(node, keyAttribute, string.Empty);
			
			if (_key == keyValue) {
				return node.InnerText;
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
    /// Get id where attribute matches
	/// </summary>
	/// <param name="keyAttribute"></param>
	/// <param name="keyValue"></param>
	/// <returns></returns>
	public string GetIDFromAttribute(string keyAttribute, string keyValue)
    {		
		if (!Loaded) Load();
        if (root == null) return null;
		
		foreach (XmlNode node in root.ChildNodes) {
            string _key = ReadStringValue(node, keyAttribute, string.Empty);
			
			if (_key == keyValue) {
                return ReadStringValue(node, "id", string.Empty);
			}
		}
		
        return string.Empty;
    }

    /// <summary>
    /// Add a new entry
    /// </summary>
    /// <param name="id"></param>
    /// <param name="text"></param>
    /// <returns></returns>
	public bool AddText(int id, string text) {
        if (!Loaded) Load(false);
		if (root == null) return false;
		
		XmlNode node = doc.CreateElement("textitem");
		XmlAttribute a = doc.CreateAttribute("id");
		node.Attributes.Append(a);
		
		a.InnerText = id.ToString();
		
		a = doc.CreateAttribute("translated");
		node.Attributes.Append(a);
		a.InnerText = "0";
	
		a = doc.CreateAttribute("toDub");
		node.Attributes.Append(a);
		a.InnerText = "1";
	
		a = doc.CreateAttribute("dubbed");
		node.Attributes.Append(a);
		a.InnerText = "0";

		a = doc.CreateAttribute("draft");
		node.Attributes.Append(a);
		a.InnerText = "1";

		a = doc.CreateAttribute("character");
		node.Attributes.Append(a);
		a.InnerText = string.Empty;
		
		a = doc.CreateAttribute("fileDub");
		node.Attributes.Append(a);
		a.InnerText = string.Empty;

        node.InnerText = text;
		
		// Note: this entry is not sorted by id !!
		root.AppendChild(node);
		
		doc.Save(fullPath);
        return true;
	}

    /// <summary>
    /// Set text at specified id
    /// </summary>
    /// <param name="id"></param>
    /// <param name="text"></param>
    /// <returns></returns>
    public bool SetText(int id, string text)
    {        
        if (!Loaded) Load();
		if (root == null) return false;
		
		foreach (XmlNode node in root.ChildNodes) {
            int _id = ReadIntegerValue(node, "id", -1);
			if (_id == id) {
                node.InnerText = text;
                doc.Save(fullPath);
                return true;
			}
		}
		
        return false;
    }

    /// <summary>
    /// Delete entry at specified id
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool DeleteText(int id)
    {
        if (!Loaded) Load(false);
        if (root == null) return false;

        foreach (XmlNode node in root.ChildNodes)
        {
            int _id = ReadIntegerValue(node, "id", -1);
            if (_id == id)
            {
                root.RemoveChild(node);
                doc.Save(fullPath);
                return true;
            }
        }
        
        return false;
    }
}
}
