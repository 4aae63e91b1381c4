/*
 * The live script of one state. Initialize builds a ScriptCondition for each top-level condition
 * of its definition and registers with the ScriptManager, which ticks it; each tick runs the
 * conditions in order. Destroy unregisters it and stops what is left of a tick under way, as when
 * a condition changes the state that owns the script.
 */
using System.Collections.Generic;
using PelveTec.Processes;

namespace PelveTec.XMLScript
{
    public class Script : Process, IScript
    {
        public ScriptDef Def;
        public IScriptable Parent;

        protected List<ScriptCondition> _conditions = new List<ScriptCondition>();
        protected bool _destroyed = false;

        public List<ScriptCondition> conditions
        {
            get { return _conditions; }
        }

        internal bool destroyed
        {
            get { return _destroyed; }
        }

        public override void Initialize()
        {
            foreach (ScriptConditionDef conditionDef in Def.Conditions)
            {
                _conditions.Add(conditionDef.Instantiate(this));
            }
            ScriptManager.current.AddScript(this);
        }

        public override void Update()
        {
            foreach (ScriptCondition condition in _conditions)
            {
                if (_destroyed)
                {
                    return;
                }
                condition.Update();
            }
        }

        public override void Destroy()
        {
            _destroyed = true;
            ScriptManager.current.RemoveScript(this);
        }
    }
}
