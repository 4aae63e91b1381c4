/*
 * Resolves a script object name to an object; LogicTester registers two of these.
 */
namespace PelveTec.XMLScript
{
    public interface IScriptExternalLocator
    {
        object GetObject(string objectName);
    }
}
