/*
 * One call made ready by the locator: the object the path leads to, the method of that name on
 * its type and the call's text parameters. Invoke converts each text to the parameter's type (a
 * text naming an object through the locator is passed as that object) and calls the method.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace PelveTec.XMLScript
{
    public class ScriptMethod
    {
        public ScriptMethodDef Info;
        public object ObjectCaller;
        protected MethodInfo _method;

        public void SetMethod(MethodInfo method)
        {
            _method = method;
        }

        /// <summary>
        /// Throws when the object or the method is unknown or the parameters don't fit; the
        /// method's own exception comes wrapped in a TargetInvocationException.
        /// </summary>
        public object Invoke()
        {
            if (ObjectCaller is ObjectNotFoundException)
            {
                throw new MissingMemberException("unknown object '" + string.Join(".", Info.ObjectStack) + "'");
            }
            if (_method == null)
            {
                throw new MissingMethodException(ObjectCaller.GetType().Name, Info.MethodName);
            }

            ParameterInfo[] parameters = _method.GetParameters();
            string[] texts = Info.Params;
            if (texts.Length == 1 && texts[0].Trim() == string.Empty)
            {
                texts = new string[0];
            }
            if (texts.Length > parameters.Length)
            {
                throw new ArgumentException(Info.MethodName + " takes " + parameters.Length + " parameters, not " + texts.Length);
            }

            object[] args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                if (i < texts.Length)
                {
                    args[i] = ConvertParam(texts[i].Trim(), parameters[i].ParameterType);
                }
                else if (parameters[i].IsOptional)
                {
                    args[i] = parameters[i].DefaultValue;
                }
                else
                {
                    throw new ArgumentException(Info.MethodName + " takes " + parameters.Length + " parameters, not " + texts.Length);
                }
            }

            return _method.Invoke(ObjectCaller, args);
        }

        protected static object ConvertParam(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }

            if (!type.IsValueType)
            {
                if (text.StartsWith("{") || text.StartsWith("$") || text.StartsWith("^") || text.Contains("*"))
                {
                    object found = ScriptManager.Locator.GetObject(text);
                    if (type.IsInstanceOfType(found) && !(found is ObjectNotFoundException))
                    {
                        return found;
                    }
                }
                if (type.IsAssignableFrom(typeof(string)))
                {
                    return text;
                }
                throw new ArgumentException("'" + text + "' is not a " + type.Name);
            }

            if (type == typeof(float))
            {
                return ScriptUtils.float_Parse(text);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
