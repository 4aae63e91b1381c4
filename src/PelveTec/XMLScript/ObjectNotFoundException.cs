/*
 * What the locator answers when an object path names a field or property that the object does
 * not have; a call on it is reported as an unknown object.
 */
using System;

namespace PelveTec.XMLScript
{
    public class ObjectNotFoundException : Exception
    {
    }
}
