/*
 * A key/value pair serialized as an OptionKeyValue XML element, with the key in the Key attribute
 * and the value as element text.
 */
using System.Globalization;
using System.Xml.Serialization;

/// <summary>
/// Option key value.
/// </summary>
[XmlType("OptionKeyValue")]
public class MainMenuOptionsKeyValue : IMenuKeyValue
{

	[XmlAttribute("Key")]
	public string KeyString;
	[XmlText]
	public string ValueString;

	
	[XmlIgnore]
	public string label { get { return KeyString; } }

	[XmlIgnore]
	public string innerValue {
		get { return ValueString; }
		set { ValueString = value; }
	}

	[XmlIgnore]
	public float floatValue {
		// Commas become dots before invariant parsing, so "0,5" reads as 0.5, while the setter
		// writes with a dot.
		get { return float.Parse(ValueString.Replace(',', '.'), CultureInfo.InvariantCulture); }
		set { ValueString = value.ToString(CultureInfo.InvariantCulture); }
	}
}
