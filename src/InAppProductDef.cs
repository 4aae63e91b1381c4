/*
 * XML serialization shapes for the in-app purchase definitions. The root holds a list of products,
 * and each product has an ID attribute, BundleID and Icon elements, and PlayerPrefs settings.
 */
using System.Xml.Serialization;
using System;

[XmlRoot]
public class InAppPurchasesDef
{
    [XmlArray("InAppProducts")]
    [XmlArrayItem("InAppProductDef")]
    public InAppProductDef[] InAppProducts;    
}

public class InAppProductDef
{
    [XmlAttribute("ID")]
    public String ID;
    [XmlElement("BundleID")]
    public String BundleID;
    [XmlElement("Icon")]
    public String Icon;
    /// <summary>
    /// Each entry is a PlayerPrefSetting element with Key and Value attributes.
    /// </summary>
    [XmlArray("PlayerPrefsSettings")]
    [XmlArrayItem("PlayerPrefSetting")]
    public PlayerPrefsSetting[] PlayerPrefsSettings;
}

public class PlayerPrefsSetting
{
    [XmlAttribute("Key")]
    public String Key;
    [XmlAttribute("Value")]
    public String Value;    
}
