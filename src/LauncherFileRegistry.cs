/*
 * The launcher's registry kept in a file in the user's home (~/.launcher_registry), since the
 * Windows registry can't be had here: one "<registry path>\<key>=<value>" line a key. Read gives
 * null for a key never written.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class LauncherFileRegistry : ILauncherRegistry
{
	public const string FILE_NAME = ".launcher_registry";

	protected string _registryPath;

	public void SetUp(string registryPath)
	{
		_registryPath = registryPath;
	}

	protected string filePath
	{
		get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), FILE_NAME); }
	}

	public string Read(string key)
	{
		string val;
		return Load().TryGetValue(_registryPath + "\\" + key, out val) ? val : null;
	}

	public void Write(string key, string val)
	{
		Dictionary<string, string> values = Load();
		values[_registryPath + "\\" + key] = val;
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> item in values)
			lines.Add(item.Key + "=" + item.Value);
		File.WriteAllLines(filePath, lines);
	}

	protected Dictionary<string, string> Load()
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		if (!File.Exists(filePath))
			return values;
		foreach (string line in File.ReadAllLines(filePath))
		{
			int eq = line.IndexOf('=');
			if (eq > 0)
				values[line.Substring(0, eq)] = line.Substring(eq + 1);
		}
		return values;
	}
}
