/*
 * Stand-in for the plug-ins' logging helper (Prime31.Utils): logObject writes an object to the log,
 * a list item by item, each with its public fields.
 */
using System.Collections;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Prime31
{
	public class Utils
	{
		public static void logObject(object obj)
		{
			if (obj is IEnumerable && !(obj is string))
			{
				foreach (object item in (IEnumerable)obj)
					Debug.Log(Describe(item));
			}
			else
			{
				Debug.Log(Describe(obj));
			}
		}

		static string Describe(object obj)
		{
			if (obj == null)
				return "null";
			StringBuilder text = new StringBuilder(obj.GetType().Name);
			foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				text.Append(" ").Append(field.Name).Append("=").Append(field.GetValue(obj));
			return text.ToString();
		}
	}
}
