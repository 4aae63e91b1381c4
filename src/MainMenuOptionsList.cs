/*
 * One option of the menu: the list of its choices (a label key and a value each) and the chosen
 * one. The list and its default choice come from the options data file; Restore then takes the
 * choice, and the value of the chosen entry, that PlayerPrefs keeps under the option's key.
 * Setting selected makes that entry the chosen one and keeps it; Save keeps a changed value of the
 * chosen entry, such as a volume.
 */
using System.Xml.Serialization;
using UnityEngine;

public class MainMenuOptionsList
{
	protected const string PREFS_VALUE_POSTFIX = ".value";

	public MainMenuOptionsKeyValue[] OptionKeyValues;

	[XmlAttribute("Default")]
	public int defaultSelected;

	[XmlIgnore]
	public MainMenuOptionsKeyValue _selectedKeyValue;

	protected int _selected;
	protected string _prefsKey;

	[XmlIgnore]
	public int selected
	{
		get { return _selected; }
		set
		{
			_selected = value;
			InitSelected();
			Save();
		}
	}

	protected virtual void InitSelected()
	{
		_selectedKeyValue = OptionKeyValues[_selected];
	}

	public void Restore(string prefsKey)
	{
		_prefsKey = prefsKey;
		_selected = PlayerPrefs.GetInt(_prefsKey, defaultSelected);
		if(PlayerPrefs.HasKey(_prefsKey + PREFS_VALUE_POSTFIX))
			OptionKeyValues[_selected].ValueString = PlayerPrefs.GetString(_prefsKey + PREFS_VALUE_POSTFIX);
		InitSelected();
	}

	public void Save()
	{
		PlayerPrefs.SetInt(_prefsKey, _selected);
		PlayerPrefs.SetString(_prefsKey + PREFS_VALUE_POSTFIX, _selectedKeyValue.ValueString);
		PlayerPrefs.Save();
	}
}
