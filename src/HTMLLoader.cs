/*
 * Reads the file at the given path and deserializes its XML into an instance of T through
 * XmlSerializer.
 */
using UnityEngine;
using PelveTec.Services;

public class HTMLLoader : IService, IDataLoader
{
	public T Load<T>(string filePath)
	{
		T data;
		System.IO.FileStream file = new System.IO.FileStream(filePath, System.IO.FileMode.Open);
		try
		{
			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
			System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(file);
			// External references in the XML are not resolved.
			reader.XmlResolver = null;
			data = (T)serializer.Deserialize(reader);
		}
		finally
		{
			// The stream is closed even when deserialization throws.
			file.Close();
		}
		return data;
	}
}
