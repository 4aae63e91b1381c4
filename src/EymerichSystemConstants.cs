/*
 * Holds static settings for a launcher and updater: a version table, default and server web
 * addresses, a registry location and the value names kept there. The name arrays run in parallel
 * and are indexed by slot number: path, local version, server version and extra path have slots 00
 * to 10, while web page and update page have only 00 to 04.
 */
using UnityEngine;
using System .Collections;
using System .Collections .Generic;
public class EymerichSystemConstants {
	
	/// <summary>
	/// Has eleven entries, the same length as the eleven-slot name arrays below.
	/// </summary>
	public static float[] EYMERICH_CURRENT_VERSION													= new float[ 11 ] { -1f, 1.6f, 0f, 0f, 0f, -1.2f, -1f, -1f, -1f, -1f, -1f };
	
	/// <summary>
	/// Five entries, matching the five-slot web page name arrays.
	/// </summary>
	public static string[] EYMERICH_DEFAULT_WEB_PAGES		= new string[] {
		"http://www.adventure.example/index.php",
		"http://www.adventure.example/index.php",
		"http://www.adventure.example/index.php",
		"http://www.adventure.example/index.php",
		"http://www.adventure.example/index.php"
	};
	/// <summary>
	/// A read-only property, unlike the public static fields around it, which any code can reassign
	/// at runtime.
	/// </summary>
	public static string EYMERICH_WEBSERVER_URL {
		get { return "http://www.adventure.example/launcher/launcherServer.php"; }
	}
	/// <summary>
	/// The doubled backslash is a C# escape, so the stored path contains a single separator.
	/// </summary>
	public static string EYMERICH_REGISTRY_PATH 									= "SOFTWARE\\EYMERICH";
	public static string KEY_EYMERICH_AUTH_URL 										= "EymerichAuthURL";
	
	public static string[] KEY_EYMERICH_LOCAL_PATH 			= new string[] 
	{ 
		"Eymerich00LocalPath", 
		"Eymerich01LocalPath",
		"Eymerich02LocalPath", 
		"Eymerich03LocalPath", 
		"Eymerich04LocalPath",
		"Eymerich05LocalPath",
		"Eymerich06LocalPath",
		"Eymerich07LocalPath", 
		"Eymerich08LocalPath", 
		"Eymerich09LocalPath",
		"Eymerich10LocalPath" 
	};
	
	public static string[] KEY_EYMERICH_LOCAL_VERSION 		= new string[] 
	{ 
		"Eymerich00LocalVersion", 
		"Eymerich01LocalVersion",
		"Eymerich02LocalVersion", 
		"Eymerich03LocalVersion", 
		"Eymerich04LocalVersion",
		"Eymerich05LocalVersion",
		"Eymerich06LocalVersion",
		"Eymerich07LocalVersion", 
		"Eymerich08LocalVersion", 
		"Eymerich09LocalVersion",
		"Eymerich10LocalVersion" 
	};
	
	public static string[] KEY_EYMERICH_SERVER_VERSION 		= new string[] 
	{ 
		"Eymerich00ServerVersion",
		"Eymerich01ServerVersion", 
		"Eymerich02ServerVersion",
		"Eymerich03ServerVersion", 
		"Eymerich04ServerVersion", 
		"Eymerich05ServerVersion",
		"Eymerich06ServerVersion", 
		"Eymerich07ServerVersion", 
		"Eymerich08ServerVersion", 
		"Eymerich09ServerVersion",
		"Eymerich10ServerVersion"
	};
	
	public static string[] KEY_EYMERICH_WEB_PAGE 			= new string[] 
	{ 
		"Eymerich00WebPage",
		"Eymerich01WebPage",
		"Eymerich02WebPage",
		"Eymerich03WebPage",
		"Eymerich04WebPage"
	};
	public static string[] KEY_EYMERICH_UPDATE_WEB_PAGE 	= new string[] 
	{ 
		"Eymerich00UpdatePage",
		"Eymerich01UpdatePage",
		"Eymerich02UpdatePage",
		"Eymerich03UpdatePage",
		"Eymerich04UpdatePage"
	};
	
	public static string[] KEY_EYMERICH_EXTRA_LOCAL_PATH 	= new string[] 
	{ 
		"Eymerich00ExtraPath", 
		"Eymerich01ExtraPath",
		"Eymerich02ExtraPath", 
		"Eymerich03ExtraPath", 
		"Eymerich04ExtraPath",
		"Eymerich05ExtraPath",
		"Eymerich06ExtraPath",
		"Eymerich07ExtraPath", 
		"Eymerich08ExtraPath", 
		"Eymerich09ExtraPath",
		"Eymerich10ExtraPath" 
	};
}
