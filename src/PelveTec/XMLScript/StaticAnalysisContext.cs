/*
 * The object definitions one static analysis runs over, by ID, so that a script naming another
 * object (SetStateOf) can be followed to that object's states.
 */
using System.Collections.Generic;

namespace PelveTec.XMLScript
{
    public class StaticAnalysisContext
    {
        protected Dictionary<string, StateScriptableObjectDef> _byID = new Dictionary<string, StateScriptableObjectDef>();

        public void Add(StateScriptableObjectDef objectDef)
        {
            _byID[objectDef.ID] = objectDef;
        }

        /// <summary>
        /// Throws KeyNotFoundException, naming the ID, when no definition has it.
        /// </summary>
        public StateScriptableObjectDef GetByID(string objectID)
        {
            return _byID[objectID];
        }
    }
}
