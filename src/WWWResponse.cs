/*
 * Maps an XML server reply onto fields: a Response root with Error and Success attributes and a
 * Data list of Key elements. Create parses a reply string through XMLLoader, and any failure
 * yields a response whose error is Connection Error. dataDictionary turns the key list into an
 * ID-to-text map on first use. Value reads the entry whose ID is value, or returns empty.
 */
using UnityEngine;

using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;

[XmlRoot("Response")]
public class WWWResponse
{
	[XmlIgnore]
	public WWW www;
	
	[XmlAttribute("Error")] public string error;
	[XmlAttribute("Success")] public string success;
	
	[XmlArray("Data"), XmlArrayItem("Key")]
	public WWWKeyValue[] data;
		
	[XmlIgnore]
	Dictionary<string, string> _dataDictionary;
	
	public WWWResponse ()
	{
	}
	
	public static WWWResponse Create(string responseString)
	{
		try
		{
			XMLLoader xmlLoader = new XMLLoader();
			return (WWWResponse)xmlLoader.LoadFromString<WWWResponse>(responseString);
		}
		catch (Exception e)
		{
			Debug.LogError("ERROR: " + e);
			
			return new WWWResponse ()
			{
				error = "Connection Error"
			};
		}
	}
	
	[XmlIgnore]
	public Dictionary<string, string> dataDictionary
	{
		get
		{
			if (_dataDictionary != null)
				return _dataDictionary;
			
			_dataDictionary = new Dictionary<string, string> ();
			
			if (data != null)
			{
				foreach (WWWKeyValue keyValue in data)
				{
					// Because this assigns through the indexer, a repeated ID keeps its last value
					// instead of throwing.
					_dataDictionary[keyValue.ID] = keyValue.Value;
				}
			}
			
			return _dataDictionary;
		}
	}
	
	public bool HasError ()
	{
		return www.error != null || string.IsNullOrEmpty (error) == false;
	}
	
	public string Value
	{
		get
		{
			if (data == null)
			{
				return string.Empty;
			}
			
			if (dataDictionary.ContainsKey ("value"))
			{
				return this.dataDictionary["value"];
			}
			
			return string.Empty;
		}
	}
}

[XmlType("Key")]
public class WWWKeyValue
{
	[XmlAttribute("ID")]
	public string ID;
	
	[XmlText]
	public string Value;
}
