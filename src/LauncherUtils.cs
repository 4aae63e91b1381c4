/*
 * Launcher helpers. SetUp binds the registry (LauncherFileRegistry, a file in the user's home in
 * place of the Windows registry) and the launcher server's address. GetServerValue asks the server
 * for one key (GET <address>?key=<key>) and calls back with the answer, a WWWResponse whose Value is
 * the key's value. The environment variable LAUNCHER_SERVER_URL, when set, takes the place of the
 * server's address. VersionsCompareGreater tells whether the server's dotted version is newer.
 */
using System;

public class LauncherUtils
{
	public const string SERVER_URL_VARIABLE = "LAUNCHER_SERVER_URL";

	public ILauncherRegistry registry;
	protected string _serverURL;

	public void SetUp(string registryPath, string serverURL)
	{
		registry = new LauncherFileRegistry();
		registry.SetUp(registryPath);
		_serverURL = serverURL;
	}

	public void GetServerValue(string key, WWWUtils.WWWResponseCallback callback)
	{
		string url = Environment.GetEnvironmentVariable(SERVER_URL_VARIABLE);
		if (string.IsNullOrEmpty(url))
			url = _serverURL;
		url += (url.Contains("?") ? "&" : "?") + "key=" + Uri.EscapeDataString(key);
		WWWUtils.Self.Get(url, callback);
	}

	/// <summary>
	/// True when serverVersion is newer than localVersion. Versions are compared number by number
	/// ("1.10" is newer than "1.9"); a missing number counts as 0. The local version is a float
	/// printed in the current culture, so a comma separates numbers as a dot does.
	/// </summary>
	public bool VersionsCompareGreater(string localVersion, string serverVersion)
	{
		char[] separators = new char[] { '.', ',' };
		string[] local = (localVersion ?? string.Empty).Trim().Split(separators);
		string[] server = (serverVersion ?? string.Empty).Trim().Split(separators);
		for (int i = 0; i < Math.Max(local.Length, server.Length); i++)
		{
			int l = VersionNumber(local, i);
			int s = VersionNumber(server, i);
			if (s != l)
				return s > l;
		}
		return false;
	}

	protected static int VersionNumber(string[] numbers, int index)
	{
		int n;
		if (index < numbers.Length && int.TryParse(numbers[index], out n))
			return n;
		return 0;
	}
}
