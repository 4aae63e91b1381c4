/*
 * Describes one variable as it appears in XML: name and type come from attributes and the raw
 * value from the element text. The optional Min and Max bounds default to the full float range.
 */
using System;
using System.Xml.Serialization;
using PelveTec.Variables;

namespace PelveTec.Variables
{
	public class VariableDef
	{
		[XmlAttribute("Name")]
		public string name;
		
		[XmlAttribute("Type")]
		public string typeString;
		
		[XmlText]
		public string valueString;
		
		[XmlAttribute("Min")]
		public float minFloatValue = float.MinValue;
		
		[XmlAttribute("Max")]
		public float maxFloatValue = float.MaxValue;
	}
}
