/*
 * The player's options: languages of text, dubbing and subtitles, text on or off, music and effects
 * volumes, graphics mode and the gameplay switches. The lists and their defaults are read once
 * from the options data file (Resources/MainMenuOptions.xml); each list then takes back the choice
 * kept in PlayerPrefs under "MainMenuOptions.<list name>", so the options survive a restart.
 */
using System.Reflection;
using System.Xml.Serialization;

[XmlRoot]
public class MainMenuOptions
{
	protected const string OPTIONS_FILENAME = "MainMenuOptions";
	protected const string PREFS_PREFIX = "MainMenuOptions.";

	protected static MainMenuOptions _instance;

	public static MainMenuOptions Self
	{
		get
		{
			if(_instance == null)
			{
				XMLLoader l = new XMLLoader();
				_instance = l.Load<MainMenuOptions>(OPTIONS_FILENAME);
				_instance.Initialize();
			}
			return _instance;
		}
	}

	public LanguageModes Localization_DialoguesText;
	public LanguageModes Localization_Dubbing;
	public LanguageModes Localization_SubTitles;
	public LanguageModes Localization_ToggleDialogueText;

	public MainMenuOptionsList Fx_InGameMusic;
	public MainMenuOptionsList Fx_Sfx;
	public MainMenuOptionsList Fx_GfxMode;

	public MainMenuOptionsList GamePlay_AutoSolution;
	public MainMenuOptionsList GamePlay_Interface;
	public MainMenuOptionsList GamePlay_Hint;
	public MainMenuOptionsList GamePlay_Accessibility;
	public MainMenuOptionsList GamePlay_Commands;
	public MainMenuOptionsList GamePlay_Dislessia;
	public MainMenuOptionsList GamePlay_DialogueController;

	protected void Initialize()
	{
		foreach(FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			((MainMenuOptionsList)field.GetValue(this)).Restore(PREFS_PREFIX + field.Name);
		}
	}
}
