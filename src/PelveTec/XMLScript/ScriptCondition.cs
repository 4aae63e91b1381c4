/*
 * One live condition of a script. Initialize rewrites the aliases of its definition once (the
 * definition keeps them) and builds its nested conditions, which share its parent, the Script, so
 * that *.Parent.Parent is the state at any depth. Each tick Update evaluates the Expression, one
 * call through the locator with * being this condition, and true runs the OnTrue commands and then
 * the conditions nested directly or in the OnTrue element; false runs OnFalse and the conditions in
 * the OnFalse element. It also holds what scripts call on *: OnEvent and Delay.
 */
using System.Collections.Generic;

namespace PelveTec.XMLScript
{
    public class ScriptCondition
    {
        public ScriptConditionDef Def;
        public object Parent;

        protected List<ScriptCondition> _onTrueConditions = new List<ScriptCondition>();
        protected List<ScriptCondition> _onFalseConditions = new List<ScriptCondition>();
        protected bool _delayDone = false;

        public void Initialize()
        {
            if (!Def.AliasApplied)
            {
                ScriptManager.current.ApplyAliases(ref Def.Expression);
                ScriptManager.current.ApplyAliases(ref Def.OnTrue);
                ScriptManager.current.ApplyAliases(ref Def.OnFalse);
                // Instantiate copies the element text again each time, so it gets them too.
                if (Def.OnTrueNode != null)
                {
                    ScriptManager.current.ApplyAliases(ref Def.OnTrueNode.Text);
                }
                if (Def.OnFalseNode != null)
                {
                    ScriptManager.current.ApplyAliases(ref Def.OnFalseNode.Text);
                }
                Def.AliasApplied = true;
            }

            foreach (ScriptConditionDef conditionDef in Def.Conditions)
            {
                _onTrueConditions.Add(conditionDef.Instantiate(Parent));
            }
            if (Def.OnTrueNode != null)
            {
                foreach (ScriptConditionDef conditionDef in Def.OnTrueNode.Conditions)
                {
                    _onTrueConditions.Add(conditionDef.Instantiate(Parent));
                }
            }
            if (Def.OnFalseNode != null)
            {
                foreach (ScriptConditionDef conditionDef in Def.OnFalseNode.Conditions)
                {
                    _onFalseConditions.Add(conditionDef.Instantiate(Parent));
                }
            }
        }

        /// <summary>
        /// A non-bool result or an error counts as false. Once the script is destroyed (its state
        /// changed) the commands of the branch still run but no nested condition does.
        /// </summary>
        public void Update()
        {
            object result = Run(Def.Expression);
            bool isTrue = (result is bool) && (bool)result;

            ExecuteCommand(isTrue ? Def.OnTrue : Def.OnFalse);

            Script script = Parent as Script;
            foreach (ScriptCondition condition in (isTrue ? _onTrueConditions : _onFalseConditions))
            {
                if (script != null && script.destroyed)
                {
                    return;
                }
                condition.Update();
            }
        }

        /// <summary>
        /// Runs the ';'-separated calls of <paramref name="commands"/> with * being this condition.
        /// </summary>
        public void ExecuteCommand(string commands)
        {
            if (string.IsNullOrEmpty(commands))
            {
                return;
            }
            foreach (string command in commands.Split(';'))
            {
                Run(command);
            }
        }

        /// <summary>
        /// The first OnTrue command (aliases applied, trimmed) that contains the text, or null.
        /// </summary>
        public string GetFirstOnTrueCommandContaining(string text)
        {
            if (string.IsNullOrEmpty(Def.OnTrue))
            {
                return null;
            }
            foreach (string command in Def.OnTrue.Split(';'))
            {
                if (command.Contains(text))
                {
                    return command.Trim();
                }
            }
            return null;
        }

        /// <summary>
        /// True in the tick when the event was written for the dispatcher (usually THIS_STATE).
        /// </summary>
        public bool OnEvent(object dispatcher, string eventName)
        {
            return ScriptManager.current.ReadEvent(dispatcher, eventName);
        }

        /// <summary>
        /// True once, on the first call after the state owning the script has been active longer
        /// than <paramref name="seconds"/>.
        /// </summary>
        public bool Delay(string seconds)
        {
            if (_delayDone)
            {
                return false;
            }
            StateScriptableObjectState state = (Parent as Script).Parent as StateScriptableObjectState;
            if (state.stateTime > ScriptUtils.float_Parse(seconds))
            {
                _delayDone = true;
                return true;
            }
            return false;
        }

        protected object Run(string text)
        {
            ScriptManager.Locator.CurrentCondition = this;
            return ScriptManager.Call(text);
        }
    }
}
