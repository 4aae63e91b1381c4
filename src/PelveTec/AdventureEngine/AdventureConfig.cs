/*
 * The adventure's configuration, read once from the data file Resources/AdventureConfig.xml: the
 * running modes (AccessibilityToggle is on once "ACCESSIBILITY" is among them; the audio menu adds
 * it), the logic update frequency (0 = every frame, n = every n frames), the place holder ID used
 * when arriving from the map, and the UI part: the custom components (game-bar pieces created per
 * view group by AdventureUI_PC) and the icon of each action (the action ID itself when not listed).
 * The version flags come from the current sub-version: demo while it is a demo and the full
 * version has not been bought (a locked demo stays a demo), Steam, parental level, no graphics.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PelveTec.AdventureEngine
{
	[XmlRoot]
	public class AdventureConfig
	{
		protected const string CONFIG_FILENAME = "AdventureConfig";
		public const string MODE_ACCESSIBILITY = "ACCESSIBILITY";

		protected static AdventureConfig _instance;

		public static AdventureConfig Self
		{
			get
			{
				if (_instance == null)
				{
					_instance = new XMLLoader().Load<AdventureConfig>(CONFIG_FILENAME);
				}
				return _instance;
			}
		}

		public static bool AccessibilityToggle
		{
			get
			{
				return Self.modes.Contains(MODE_ACCESSIBILITY);
			}
		}

		public static bool NoGfxToggle
		{
			get
			{
				return SubVersioningDef.CurrentVersion.NoGfx;
			}
		}

		[XmlArray("Modes"), XmlArrayItem("Mode")]
		public List<string> modes = new List<string>();

		[XmlElement]
		public int LogicUpdateFrequency;

		[XmlElement]
		public string mapSceneIDForPlaceHolderFromHack = string.Empty;

		[XmlElement("UI")]
		public AdventureUIConfig ui = new AdventureUIConfig();

		public bool IsDemoVersion()
		{
			SubVersionDef version = SubVersioningDef.CurrentVersion;
			if (!version.DemoVersion)
				return false;
			return version.LockedDemoVersion || !AdventureInAppPurchase.FullVersionPuchased;
		}

		public bool IsNotDemoVersion()
		{
			return !IsDemoVersion();
		}

		public bool IsSteam()
		{
			return SubVersioningDef.CurrentVersion.Steam;
		}

		public bool IsParentalLevel1()
		{
			return SubVersioningDef.CurrentVersion.ParentalMode >= 1;
		}
	}

	public class AdventureUIConfig
	{
		[XmlArray("CustomComponents"), XmlArrayItem("CustomComponent")]
		public CustomComponentConfig[] CustomComponentsConfig;

		[XmlArray("ActionIcons"), XmlArrayItem("ActionIcon")]
		public ActionIconConfig[] ActionIcons;

		public string GetActionIcon(string actionID)
		{
			if (ActionIcons != null)
			{
				foreach (ActionIconConfig actionIcon in ActionIcons)
				{
					if (actionIcon.actionID == actionID)
						return actionIcon.icon;
				}
			}
			return actionID;
		}
	}

	/// <summary>
	/// A GUI piece that AdventureUI_PC creates (by its parameterless constructor) when the view
	/// named by groupID activates its custom components.
	/// </summary>
	public class CustomComponentConfig
	{
		[XmlAttribute("Key")]
		public string key;

		[XmlAttribute("GroupID")]
		public string groupID;

		[XmlAttribute("Type")]
		public string typeName;

		[XmlAttribute("IgnoreInAccessibilityMode")]
		public bool ignoreInAccessibilityMode;

		[XmlAttribute("IgnoreInInteractiveNovel")]
		public bool ignoreInInteractiveNovel;

		[XmlIgnore]
		public Type type
		{
			get
			{
				return typeof(CustomComponentConfig).Assembly.GetType(typeName);
			}
		}
	}

	public class ActionIconConfig
	{
		[XmlAttribute("Action")]
		public string actionID;

		[XmlText]
		public string icon;
	}
}
