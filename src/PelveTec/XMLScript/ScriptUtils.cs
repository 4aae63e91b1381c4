/*
 * Text helpers shared by the script runtime and the static analysis: float parsing that reads
 * "1.5" the same under every system language, the on-true text of a condition definition, and the
 * parameter text of every call of a method found in a script text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PelveTec.XMLScript
{
    public static class ScriptUtils
    {
        public static float float_Parse(string val)
        {
            return float.Parse(val.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The OnTrue element text when there is one (it wins, as in Instantiate), else the
        /// attribute, followed by the on-true text of the conditions nested in the OnTrue element,
        /// since they run only under this one.
        /// </summary>
        public static string GetOnTrueString(ScriptConditionDef conditionDef)
        {
            if (conditionDef.OnTrueNode == null)
            {
                return conditionDef.OnTrue;
            }

            string onTrue = conditionDef.OnTrueNode.Text;
            foreach (ScriptConditionDef subCondition in conditionDef.OnTrueNode.Conditions)
            {
                string subOnTrue = GetOnTrueString(subCondition);
                if (!string.IsNullOrEmpty(subOnTrue))
                {
                    onTrue += ";" + subOnTrue;
                }
            }
            return onTrue;
        }

        /// <summary>
        /// For each occurrence of <paramref name="methodOpening"/> (a name ending with "(") gives the
        /// text up to the matching ")", untrimmed: "a.F(x);b.F(y,G(z))" with "F(" gives "x" and "y,G(z)".
        /// </summary>
        public static List<string> GetParamOfMethodOcurrence(string text, string methodOpening)
        {
            List<string> paramsList = new List<string>();
            if (string.IsNullOrEmpty(text))
            {
                return paramsList;
            }

            int index = text.IndexOf(methodOpening, StringComparison.Ordinal);
            while (index >= 0)
            {
                int start = index + methodOpening.Length;
                int depth = 1;
                int i = start;
                for (; i < text.Length && depth > 0; i++)
                {
                    if (text[i] == '(') depth++;
                    if (text[i] == ')') depth--;
                }
                if (depth > 0)
                {
                    break;
                }
                paramsList.Add(text.Substring(start, i - 1 - start));
                index = text.IndexOf(methodOpening, i, StringComparison.Ordinal);
            }
            return paramsList;
        }
    }
}
