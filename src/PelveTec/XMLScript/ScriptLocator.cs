/*
 * Resolves dotted names such as "a.b.c" to live objects and turns call strings into ScriptMethod
 * objects bound to their target. The first name in a chain is looked up through the registered
 * external locators, or maps to CurrentCondition when it contains "*". Each later name is read by
 * reflection as a field or property of the object before it. Locators must be added before lookups
 * can find root objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace PelveTec.XMLScript
{
    public class ScriptLocator
    {
        /// <summary>
        /// Queried in the order they were added, and the first non-null answer wins.
        /// </summary>
        protected List<IScriptExternalLocator> _externalLocators = new List<IScriptExternalLocator>();
        public ScriptCondition CurrentCondition;

        public ScriptLocator()
        {
        }

        /// <summary>
        /// Given a method string <paramref name="methodString"/> builds a ScriptMethod object with its correct Invoke method ready to throw.
        /// </summary>
        /// <param name="methodString"></param>
        /// <returns></returns>
        public ScriptMethod GetMethod(string methodString)
        {
            // Strings without "(" are not treated as calls and yield null.
            if (methodString.Contains("("))
            {
                ScriptMethodDef methodInfo = new ScriptMethodDef(methodString);
                // Only a null result skips building the method; a returned ObjectNotFoundException
                // is non-null and is used as the caller.
                object callerObject = GetObject(methodInfo.ObjectStack);

                if (callerObject != null)
                {
                    ScriptMethod method = new ScriptMethod();
                    method.Info = methodInfo;
                    method.ObjectCaller = callerObject;
                    method.SetMethod(callerObject.GetType().GetMethod(methodInfo.MethodName));

                    return method;
                }

            }


            return null;
        }

        public object GetObject(string objectName, object parent)
        {
            if (parent == null)
            {
                // Any root name containing "*" returns CurrentCondition, even if it is null.
                if (objectName.Contains("*"))
                    return CurrentCondition;
                else
                {
                    object t = null;
                    foreach (IScriptExternalLocator l in _externalLocators)
                    {
                        t = l.GetObject(objectName);
                        if (t != null)
                        {
                            return t;
                        }
                    }

                    return null;  
                }
            }         
            else
            {
                // Lookup covers fields and properties of any visibility, instance or static.
                FieldInfo f = parent.GetType().GetField(objectName, BindingFlags.Instance 
                    | BindingFlags.Static
                    | BindingFlags.NonPublic
                    | BindingFlags.Public);

                PropertyInfo p = parent.GetType().GetProperty(objectName, BindingFlags.Instance
                    | BindingFlags.Static
                    | BindingFlags.NonPublic
                    | BindingFlags.Public);

                // If both exist, the field is used before the property.
                if (f!= null)
                {
                    return f.GetValue(parent);
                }

                if (p!= null)
                {
                    return p.GetValue(parent, null);
                }
            }

            // The marker is returned, not thrown, so callers must test for it.
            return new ObjectNotFoundException();
        }

        public object GetObject(string[] objectStack)
        {
            object t = null;
            // For "a.b.c", "a" comes from the locators, then "b" is read from a, then "c" from b.
            foreach (string objectName in objectStack)
            {
                object newObj = GetObject(objectName, t);
                if (newObj == null || newObj is ObjectNotFoundException)
                    return newObj;
                t = newObj;
            }

            // An empty stack returns null.
            return t;
        }

        public object GetObject(string ObjectStackString)
        {
            return GetObject(ObjectStackString.Split(new char[] { '.' }));           
        }

        /// <summary>
        /// Add an object that the locator can use to find variables and methods
        /// </summary>
        /// <param name="externalLocator"></param>
        public void AddExternalLocator(IScriptExternalLocator externalLocator)
        {
            _externalLocators.Add(externalLocator);
        }
    }
}
