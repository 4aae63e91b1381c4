/*
 * Finds a type in a sample object's assembly, prefixing a dotless name with that object's
 * namespace: Foo becomes Game.Foo.
 */
using System;
using System.Reflection;

public class ReflectionUtils {
    public static Type GetTypeUsingAssembly(string name, object objectFromAssembly ) {
        Type type = objectFromAssembly.GetType();
        Assembly assembly = Assembly.GetAssembly(type);

        if (name.Contains(".")) {
            return assembly.GetType(name);
        }
        else {
            return assembly.GetType(type.Namespace + "." + name); 
        }
    }
}
