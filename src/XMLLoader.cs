/*
 * Data loader that reads XML from the Resources folder and deserializes it with XmlSerializer into
 * the type asked for. A path may carry the "Assets/Resources/" prefix and the ".xml" extension of
 * the file in the project; both are dropped, as Resources paths have neither. LoadZS first turns
 * the ZS script form of an element definition into XML through ZS2XML. A missing resource is
 * logged and gives null (the default of T); a text that is not valid for the type throws.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using PelveTec.Services;

public class XMLLoader : IService, IDataLoader
{
	protected const string RESOURCES_FOLDER = "Resources/";
	protected const string XML_EXTENSION = ".xml";

	public T Load<T>(string filePath)
	{
		object data = Load(typeof(T), filePath);
		return data == null ? default(T) : (T)data;
	}

	public object Load(Type type, string filePath)
	{
		string text = ReadText(filePath);
		if (text == null)
			return null;
		return Deserialize(type, text);
	}

	public object LoadZS(Type type, string filePath)
	{
		string text = ReadText(filePath);
		if (text == null)
			return null;
		return Deserialize(type, ZS2XML.Translate(text));
	}

	public T LoadFromString<T>(string xml)
	{
		return (T)Deserialize(typeof(T), xml);
	}

	public XmlDocument LoadXmlDocument(string filePath)
	{
		string text = ReadText(filePath);
		if (text == null)
			return null;
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(text);
		return doc;
	}

	protected object Deserialize(Type type, string xml)
	{
		XmlSerializer serializer = new XmlSerializer(type);
		using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
		{
			return serializer.Deserialize(reader);
		}
	}

	protected string ReadText(string filePath)
	{
		string path = filePath.Replace('\\', '/');
		int resources = path.IndexOf(RESOURCES_FOLDER, StringComparison.OrdinalIgnoreCase);
		if (resources >= 0)
			path = path.Substring(resources + RESOURCES_FOLDER.Length);
		if (path.EndsWith(XML_EXTENSION, StringComparison.OrdinalIgnoreCase))
			path = path.Substring(0, path.Length - XML_EXTENSION.Length);

		TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("XMLLoader: resource '" + filePath + "' not found");
			return null;
		}
		return asset.text;
	}
}
