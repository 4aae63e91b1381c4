/*
 * Resolves script object names to application services. A "$" prefix looks a service up by name,
 * and a "^" prefix looks it up by a type name whose "|" separators become dots.
 */
using System;
using PelveTec.XMLScript;

public class ScriptApplicationManagerLocator : IScriptExternalLocator
{
    public ScriptApplicationManagerLocator()
    {
    }

    public object GetObject(string objectName)
    {
        object obj = null;

        if (objectName.StartsWith("$"))
        {
            obj = ApplicationManager.current.Services.Get(objectName.Replace("$", string.Empty));
        }
        if (objectName.StartsWith("^"))
        {
            string newtypefullname = objectName.Replace("^", string.Empty);
            newtypefullname = newtypefullname.Replace("|", ".");
            Type type = ReflectionUtils.GetTypeUsingAssembly(newtypefullname, this);
            obj = ApplicationManager.current.Services.Get(type);
        }

        // Only unresolved names that contain a dot are reported as errors. Other misses just
        // return null.
        if (obj==null && objectName.Contains("."))
        {
            ScriptManager.Error("Can't find '" + objectName + "' reference");
        }

        return obj;
    }
}
