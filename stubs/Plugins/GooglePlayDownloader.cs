/*
 * Stand-in for the Google Play expansion-file (OBB) downloader plug-in. RunningOnAndroid tells
 * whether the player runs on Android (this machine is not, unless the player is set to it); the
 * expansion files are looked for in Application.persistentDataPath (main.*.obb, patch.*.obb);
 * FetchOBB, which starts the download on a device, only logs.
 */
using System.IO;
using UnityEngine;

public class GooglePlayDownloader
{
	public static bool RunningOnAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public static string GetExpansionFilePath()
	{
		return Application.persistentDataPath;
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return FindOBB(expansionFilePath, "main.");
	}

	public static string GetPatchOBBPath(string expansionFilePath)
	{
		return FindOBB(expansionFilePath, "patch.");
	}

	public static void FetchOBB()
	{
		Debug.Log("GooglePlayDownloader.FetchOBB: no expansion-file download on this machine");
	}

	static string FindOBB(string expansionFilePath, string prefix)
	{
		if (expansionFilePath == null || !Directory.Exists(expansionFilePath))
			return null;
		string[] files = Directory.GetFiles(expansionFilePath, prefix + "*.obb");
		return files.Length > 0 ? files[0] : null;
	}
}
