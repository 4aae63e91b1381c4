using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

public class CommonUtils
{
    #region Word Wrap

    private static char[] splitChars = new char[] { ' ', '-', '\t', '\n' };
    public static int lastWordWrapNewLineCounter = 0;

    public static string WordWrap(string str, int width)
    {
        lastWordWrapNewLineCounter = 0;
        string[] words = Explode(str, splitChars);

        if (words == null)
            return null;

        int curLineLength = 0;
        StringBuilder strBuilder = new StringBuilder();
        for (int i = 0; i < words.Length; i += 1)
        {
            string word = words[i];
            // If adding the new word to the current line would be too long,
            // then put it on a new line (and split it up if it's too long).
            if (curLineLength + word.Length > width)
            {
                // Only move down to a new line if we have text on the current line.
                // Avoids situation where wrapped whitespace causes emptylines in text.
                if (curLineLength > 0)
                {
                    strBuilder.Append(Environment.NewLine);
                    lastWordWrapNewLineCounter++;

                    curLineLength = 0;
                }

                // If the current word is too long to fit on a line even on it's own then
                // split the word up.
                while (word.Length > width)
                {
                    strBuilder.Append(word.Substring(0, width - 1) + "-");
                    word = word.Substring(width - 1);

                    strBuilder.Append(Environment.NewLine);
                    lastWordWrapNewLineCounter++;
                }

                // Remove leading whitespace from the word so the new line starts flush to the left.
                word = word.TrimStart(new char[] { });
            }
            strBuilder.Append(word);
            curLineLength += word.Length;

            if (word == "\n")
            {
                curLineLength = 0;
                lastWordWrapNewLineCounter++;
            }
        }

        return strBuilder.ToString();
    }


    static string[] Explode(string str, char[] splitChars)
    {
        if (str == null)
            return null;
        List<string> parts = new List<string>();

        int startIndex = 0;
        while (true)
        {
            int index = str.IndexOfAny(splitChars, startIndex);

            if (index == -1)
            {
                parts.Add(str.Substring(startIndex));
                return parts.ToArray();
            }

            string word = str.Substring(startIndex, index - startIndex);
            char nextChar = str.Substring(index, 1)[0];
            // Dashes and the likes should stick to the word occuring before it. Whitespace doesn't have to.
            if (char.IsWhiteSpace(nextChar))
            {
                parts.Add(word);
                parts.Add(nextChar.ToString());
            }
            else
            {
                parts.Add(word + nextChar);
            }

            startIndex = index + 1;
        }
    }

    #endregion // Word Wrap

    #region Encode

    public static string HTMLEscapeCharEncode(string str)
    {
        // Non-breaking space.
        str = str.Replace("&nbsp;", "\u00A0");

        // Degree.
        str = str.Replace("&deg;", "°");

        // Acute.
        str = str.Replace("&acute;", "´");

        // Uppercase accented chars for old XML file compatibility.
        str = str.Replace("&Agrave;", "À");
        str = str.Replace("&Aacute;", "Á");
        str = str.Replace("&Egrave;", "È");
        str = str.Replace("&Eacute;", "É");
        str = str.Replace("&Igrave;", "Ì");
        str = str.Replace("&Iacute;", "Í");
        str = str.Replace("&Ograve;", "Ò");
        str = str.Replace("&Oacute;", "Ó");
        str = str.Replace("&Ugrave;", "Ù");
        str = str.Replace("&Uacute;", "Ú");
        str = str.Replace("&Yacute;", "Ý");

        // Lowercase accented chars for old XML file compatibility.
        str = str.Replace("&agrave;",   "à");
        str = str.Replace("&aacute;",   "á");
        str = str.Replace("&egrave;",   "è");
        str = str.Replace("&eacute;",   "é");
        str = str.Replace("&igrave;",    "ì");
        str = str.Replace("&iacute;",    "í");
        str = str.Replace("&ograve;",   "ò");
        str = str.Replace("&oacute;",   "ó");

        // Other chars.
        str = str.Replace("&ensp;",    "\u2002");
        str = str.Replace("&emsp;",    "\u2003"); 
        str = str.Replace("&apos;",     "´");
        str = str.Replace("&br;",     "\n\r");

        return str;
    }
    #endregion // Encode

    #region GameObject Helpers
    public static void RecursiveGameObjectActivate(GameObject go, bool active)
    {
        if (go.name.Contains("SCENEITEM"))
            return;

        if (go.GetComponent<Renderer>() != null)
            go.GetComponent<Renderer>().enabled = active;

        if (go.GetComponent<Light>() != null)
            go.GetComponent<Light>().enabled = active;

        for (int i = 0; i < go.transform.childCount; i++)
            RecursiveGameObjectActivate(go.transform.GetChild(i).gameObject, active);
    }

    public static void RecursiveGameObjectActivateNoFilter(GameObject go, bool active)
    {
        if (go.GetComponent<Renderer>() != null)
            go.GetComponent<Renderer>().enabled = active;

        if (go.GetComponent<Light>() != null)
            go.GetComponent<Light>().enabled = active;

        for (int i = 0; i < go.transform.childCount; i++)
            RecursiveGameObjectActivate(go.transform.GetChild(i).gameObject, active);
    }

    public static void RecursiveGameObjectRenderQueue(GameObject go, int renderQueueOrder)
    {
        if (go.GetComponent<Renderer>() != null && go.GetComponent<Renderer>().material != null)
            go.GetComponent<Renderer>().material.renderQueue = renderQueueOrder;

        for (int i = 0; i < go.transform.childCount; i++)
            RecursiveGameObjectRenderQueue(go.transform.GetChild(i).gameObject, renderQueueOrder);
    }
    #endregion

    #region Key-Value pairs

    /*
     * Get a query string as a Dictionary.
     */ 
    public static Dictionary<string, string> GetKeyValueFromQueryString(string str)
    {
        if (String.IsNullOrEmpty(str))
            return new Dictionary<string, string>();

        Dictionary<string, string> keyValue = new Dictionary<string, string>();
        string[] keyValuePairSplit = str.Split('&');
        foreach (string kvpStr in keyValuePairSplit)
        {
            string[] kvp = kvpStr.Trim().Split('=');
            if (kvp.Length < 2) continue;
            keyValue[kvp[0]] = kvp[1];
        }
        return keyValue;
    }


    /*
     * Get a CSV formatted string as a Dictionary.
     */ 
    public static Dictionary<string, string> GetKeyValueFromCSV(string str)
    {
        if (String.IsNullOrEmpty(str))
            return new Dictionary<string, string>();

        Dictionary<string, string> keyValue = new Dictionary<string, string>();
        string[] keyValuePairSplit = str.Split(';');
        foreach (string kvpStr in keyValuePairSplit)
        {
            if (kvpStr == String.Empty) continue;

            string[] kvp = kvpStr.Split('=');
            keyValue[kvp[0]] = kvp[1];
        }
        return keyValue;
    }

    /*
     * Get a CSV formatted string as a Color.
     */ 
    public static Color GetColorFromCSV(string colorString)
    {
        string[] rgbaArray = colorString.Split(',');
        return new Color(float.Parse(rgbaArray[0], CultureInfo.InvariantCulture) / 255,
                         float.Parse(rgbaArray[1], CultureInfo.InvariantCulture) / 255,
                         float.Parse(rgbaArray[2], CultureInfo.InvariantCulture) / 255,
                         float.Parse(rgbaArray[3], CultureInfo.InvariantCulture) / 255);
    }

    /*
     * Get a CSV formatted string as a Vector3.
     */ 
    public static Vector3 GetVector3FromCSV(string vectorString)
    {
        string[] xyzArray = vectorString.Split(',');
        return new Vector3(float.Parse(xyzArray[0], CultureInfo.InvariantCulture), float.Parse(xyzArray[1], CultureInfo.InvariantCulture), float.Parse(xyzArray[2], CultureInfo.InvariantCulture));
    }

    public static string[] GetStringArrayFromCSV(string csvString)
    {
        return csvString.Split(',');
    }

    /*
     * Get a CSV formatted string as a Rect.
     */
    public static Rect GetRectFromCSV(string rectString)
    {
        string[] xywhArray = rectString.Split(',');
        return new Rect(float.Parse(xywhArray[0], CultureInfo.InvariantCulture),
                        float.Parse(xywhArray[1], CultureInfo.InvariantCulture),
                        float.Parse(xywhArray[2], CultureInfo.InvariantCulture),
                        float.Parse(xywhArray[3], CultureInfo.InvariantCulture));
    }

    /*
     * Get a Rect formatted as a CSV string.
     */
    public static string GetCSVFromRect(Rect rect)
    {
        return rect.x.ToString(CultureInfo.InvariantCulture) + "," + rect.y.ToString(CultureInfo.InvariantCulture) + "," + rect.width.ToString(CultureInfo.InvariantCulture) + "," + rect.height.ToString(CultureInfo.InvariantCulture);
    }

    #endregion // Key-Value pairs

    #region String Conversion

    public static string ToUnicode(string string2Encode)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(string2Encode);
        byte[] utf8bytes = Encoding.Convert(Encoding.UTF8, Encoding.Unicode, bytes);
        return Encoding.Unicode.GetString(utf8bytes);
    }

    /**
     * Sets the first character to lower case.
     */
    public static string FirstCharacterToLower(string str)
    {
        if (String.IsNullOrEmpty(str) || Char.IsLower(str, 0))
            return str;

        return Char.ToLowerInvariant(str[0]) + str.Substring(1);
    }

    /**
     * Compute the angle, in degree [0; 360], between the vector from pos1 to pos2 and the x axis.
     */
    public static float Angle2Vectors(Vector2 pos1, Vector2 pos2)
    {
        Vector2 v1 = pos2 - pos1;
        Vector2 v2 = new Vector2(1, 0);
        float angle = Vector2.Angle(v1, v2);
        Vector3 cross = Vector3.Cross(v1, v2);
        if (cross.z > 0)
        {
            angle = 360 - angle;
        }

        return angle;
    }
    #endregion // String Conversion 
}
