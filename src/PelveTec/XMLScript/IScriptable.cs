/*
 * Marks an object that owns a Script, such as a state of a StateScriptableObject; the script's
 * conditions reach it as *.Parent.Parent.
 */
namespace PelveTec.XMLScript
{
    public interface IScriptable
    {
    }
}
