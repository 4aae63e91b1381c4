/*
 * Service and process that adds, removes and clears scripts, and rewrites aliases in a string
 * passed by ref.
 */
using PelveTec.Processes;
using PelveTec.Services;

namespace PelveTec.XMLScript
{
    public interface IScriptManager : IProcess, IService
    {
        IScript AddScript(IScript script);

        IScript RemoveScript(IScript script);

        void ClearAll();

        void ApplyAliases(ref string text);
    }
}
