/*
 * Unity engine stand-in: Application (scenes, quit, paths, platform), Screen, SystemInfo, QualitySettings.
 * LoadLevel, at the end of the frame, destroys every root object not kept by DontDestroyOnLoad,
 * leaves what Unity's empty scene holds (a Main Camera) and tells the host
 * (EnginePlayer.LevelLoaded), which adds the scene's start class.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

	public static class Application
	{
		internal static bool quitRequested;
		internal static string levelName = "";

		// UNITY_DATA_PATH, or the src/ folder above the working directory or the program that holds src/Resources.
		public static string dataPath
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
				if (!string.IsNullOrEmpty(env)) return env;
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) return Path.Combine(d.FullName, "src");
				return Path.Combine(Directory.GetCurrentDirectory(), "src");
			}
		}

		// UNITY_PERSISTENT_DATA_PATH, or a folder under ~/.local/share
		public static string persistentDataPath
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				string dir = !string.IsNullOrEmpty(env) ? env
					: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-player");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		internal static RuntimePlatform runningOn = RuntimePlatform.WindowsPlayer;
		public static RuntimePlatform platform { get { return runningOn; } }
		public static string loadedLevelName { get { return levelName; } }

		internal static string pendingLevel;

		// As in Unity, the load happens at the end of the current frame (the last level asked for);
		// until then the old scene's objects stay and the code after the call runs on.
		public static void LoadLevel(string name)
		{
			pendingLevel = name;
		}

		internal static void LoadPendingLevel()
		{
			if (pendingLevel == null) return;
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in Engine.objects.ToArray())
				if (!go.m_Destroyed && ReferenceEquals(go.transform.m_Parent, null) && !go.m_DontDestroy) Engine.DestroyNow(go);
			levelName = name;
			Engine.NewScene();
			EnginePlayer.RaiseLevelLoaded(name);
		}

		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }

		public static void Quit()
		{
			quitRequested = true;
			PlayerPrefs.Save();
		}
	}

	public static class Screen
	{
		internal static int w = 1024, h = 768;
		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static bool showCursor { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class QualitySettings
	{
		internal static int level = 3;
		public static int GetQualityLevel() { return level; }
		public static int vSyncCount { get; set; } = 1;
	}

	// What this machine is; no graphics device runs here.
	public static class SystemInfo
	{
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return ""; } }
		public static string graphicsDeviceVersion { get { return "NULL 1.0 [1.0]"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}
}
