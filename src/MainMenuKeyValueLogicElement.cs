/*
 * Holds a localized key, an array of options and the index of the chosen option, and mirrors that
 * index into the MainMenuOptionsList's selected field. The label and value properties read the
 * option at the current index.
 */
using UnityEngine;

public class MainMenuKeyValueLogicElement
{
	protected int _selected;
	
	protected string _key;
	protected MainMenuOptionsList _list;
	protected IMenuKeyValue[] _values;
	
	public MainMenuKeyValueLogicElement(string key_, MainMenuOptionsList keyValueList, int defaultSelected_ = 0)
	{
		_list = keyValueList;
        _key = key_;
		
        _values = keyValueList.OptionKeyValues;
        _selected = defaultSelected_;
        // After this check _selected always equals keyValueList.selected; for example, a default
        // of 0 with list.selected at 2 gives 2.
        if (_selected != keyValueList.selected)
        {
            _selected = keyValueList.selected;
            _list.selected = _selected;
        }
	}
	
	public string label{
		
		get{
            return MainMenu.instance.LocalizationWrapper(_key);
		}
		
	}
	
	public string valueString
	{
		get
		{
			return MainMenu.instance.LocalizationWrapper(_values[_selected].label);
		}
	}
	
	
	public string innerString
	{
		get
		{
			return _values[_selected].innerValue;
		}
	}
	
	public float floatvalue
	{
		get { return _values[_selected].floatValue; }
		set { _values[_selected].floatValue = value; }
	}
	
	public MainMenuOptionsList list
	{
		get{return _list;}
	}
	
	
	public string SelectNext()
	{
		_selected++;
		// The index wraps around: with three values, index 2 steps back to 0.
		if(_selected > _values.Length -1)
			_selected = 0;
		_list.selected = _selected; 
		return valueString;
	}
	
	public string Select(int index)
	{
		// Select stores the index as given and writes it to the list as well.
		_selected = index;
		_list.selected = _selected; 
		return valueString;
	}
	
}
