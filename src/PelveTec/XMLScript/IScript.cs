/*
 * Script process that carries a list of ScriptCondition objects.
 */
using System.Collections.Generic;
using PelveTec.Processes;

namespace PelveTec.XMLScript
{
    public interface IScript : IProcess
    {        
        List<ScriptCondition> conditions { get; }
    }
}
