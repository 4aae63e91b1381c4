/*
 * Holds the game's named variables in two layers. VariablesGroupDef is the XML-loaded list of
 * Variable entries, and VariablesGroupLogic builds one VariableLogic per entry to carry the live
 * float or string value. Scripts change and compare values by name through the group. GetVariable
 * and every setter create a missing name on demand as a Float of 0, while the plain getters and
 * comparisons fall back to defaults instead. CreateDefFromLogics writes the live values back into
 * the shared definition objects so the state can be saved as XML again.
 */
using UnityEngine;



using System;
using System.Xml;
using System.Xml.Serialization;

using System.Collections.Generic;

using PelveTec.XMLScript;

namespace PelveTec.Variables
{
    /// <summary>
    /// This class is used to store a list of logic variables,
    /// It groups a list of variables and returns indexed by order.
    /// </summary>
    public class VariablesGroupDef
    {
        /// <summary>
        /// The attribute array.
        /// </summary>
        [XmlElement("Variable")]
        public VariableDef[] attributeArray;

        /// <summary>
        /// Built once from attributeArray on first read; after that, changes to attributeArray,
        /// such as those made by AddVariablesFromOtherGroupDef, are not seen.
        /// </summary>
        [XmlIgnore]
        protected List<VariableDef> _attributeList;

        [XmlIgnore]
        public List<VariableDef> attributeList
        {
            get
            {
                if (_attributeList == null)
                {

                    if (attributeArray == null)
                    {
                        _attributeList = new List<VariableDef>();
                    }
                    else
                    {
                        _attributeList = new List<VariableDef>(attributeArray);
                    }
                }
                return _attributeList;
            }
            set
            {
                _attributeList = value;
            }
        }

        /// <summary>
        /// Name index built on first read from attributeList; when two entries share a name the
        /// later one wins, and the index is not rebuilt if the list changes.
        /// </summary>
        [XmlIgnore]
        protected Dictionary<string, VariableDef> _attributeByID;

        /// <summary>
        /// Gets the attribute by ID.
        /// </summary>
        /// <value>
        /// The attribute by I.
        /// </value>
        [XmlIgnore]
        public Dictionary<string, VariableDef> attributeByID
        {
            get
            {
                if (_attributeByID == null)
                {
                    _attributeByID = new Dictionary<string, VariableDef>();
                    foreach (VariableDef attribute in attributeList)
                    {
                        _attributeByID[attribute.name] = attribute;
                    }
                }
                return _attributeByID;
            }
        }

        /// <summary>
        /// Appends the other group's entries after this group's own, sharing the same VariableDef
        /// objects and not checking for repeated names; when the other group has no array, this
        /// group is left as is.
        /// </summary>
        public void AddVariablesFromOtherGroupDef(VariablesGroupDef otherDef)
        {
            if (otherDef.attributeArray == null)
            {
                return;
            }

            if (attributeArray == null)
            {
                attributeArray = new VariableDef[otherDef.attributeArray.Length];
                for (int i = 0; i < otherDef.attributeArray.Length; i++)
                {
                    attributeArray[i] = otherDef.attributeArray[i];
                }
            }
            else
            {
                List<VariableDef> newAttributes = new List<VariableDef>(attributeArray);
                for (int i = 0; i < otherDef.attributeArray.Length; i++)
                {
                    newAttributes.Add(otherDef.attributeArray[i]);
                }
                attributeArray = newAttributes.ToArray();
            }
        }

        /// <summary>
        /// Scans attributeArray directly rather than the cached list or index, skipping null slots;
        /// the first entry with the name wins.
        /// </summary>
        public bool HasVariableByID(string variableID)
        {
            if (attributeArray == null)
            {
                return false;
            }

            foreach (VariableDef variableDef in attributeArray)
            {
                if (variableDef == null)
                {
                    continue;
                }

                if (variableDef.name == variableID)
                {
                    return true;
                }
            }

            return false;
        }

        public VariableDef GetVariableByID(string variableID)
        {
            if (attributeArray == null)
            {
                return null;
            }

            foreach (VariableDef variableDef in attributeArray)
            {
                if (variableDef == null)
                {
                    continue;
                }

                if (variableDef.name == variableID)
                {
                    return variableDef;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Live value of one variable, tied to the VariableDef it was created from; type decides
    /// whether floatValue or stringValue carries the value.
    /// </summary>
    public class VariableLogic
    {
        public delegate void VariableEvent (object oldValue, object newValue);
        /// <summary>
        /// Raised with the old and new value, and only when a setter actually changes the value.
        /// </summary>
        public event VariableEvent OnValueChange;

        

        /// <summary>
        /// def must not be null, since Initialize reads its name, type and value at once.
        /// </summary>
        public static VariableLogic CreateFromDef(VariableDef def)
        {
            VariableLogic variableLogic = new VariableLogic();
            variableLogic.def = def;
            variableLogic.Initialize();
            return variableLogic;
        }

        public VariableDef def;
        public string name;

        public string type;

        protected float _floatValue;
        public float floatValue
        {
            get
            {
                return _floatValue;
            }
            set
            {
                // For example, reverting a definition with value 5 from the starting 0 raises (0,
                // 5) and sets both the highest and the lowest reached value to 5; an unchanged
                // value raises nothing and leaves the extremes alone.
                var last = _floatValue;
                _floatValue = value;

                if (last != _floatValue)
                {
                    if (this.OnValueChange != null)
                    {
                        this.OnValueChange(last, _floatValue);
                    }


                    if (_floatValue > _maxFloatValue)
                    {
                        _maxFloatValue = _floatValue;
                    }

                    if (_floatValue < _minFloatValue)
                    {
                        _minFloatValue = _floatValue;
                    }


                }

                // Refreshed on every set, even without a change, so it always mirrors the latest
                // float as text; CreateDefFromLogics saves this text.
                stringLogicValue = _floatValue.ToString();
            }
        }
        protected string _stringValue;
        public string stringValue
        {
            get
            {
                return _stringValue;
            }
            set
            {
                var last = stringValue;
                _stringValue = value;

                if (last != _stringValue)
                {
                    if (OnValueChange != null)
                    {
                        OnValueChange(last, _stringValue);
                    }
                    
                }

                stringLogicValue = _stringValue;

            }
        }

        protected float _originalFloatValue;
        public float originalFloatValue
        {
            get
            {
                return _originalFloatValue;
            }
        }

        /// <summary>
        /// Start at the opposite extremes so the first change sets both; a variable that never
        /// changes, such as one defined as 0 that stays 0, keeps these starting values.
        /// </summary>
        protected float _maxFloatValue = float.MinValue;
        public float maxReachedFloatValue
        {
            get
            {
                return _maxFloatValue;
            }
        }

        protected float _minFloatValue = float.MaxValue;
        public float minReachedFloatValue
        {
            get
            {
                return _minFloatValue;
            }
        }

        /// <summary>
        /// Text form of whichever value was set last; SetString also writes it.
        /// </summary>
        public string stringLogicValue;

        public void Initialize()
        {
            name = def.name;
            type = def.typeString;

            RevertToDef();


        }

        /// <summary>
        /// Float variables parse their definition text and String variables take it as is; any
        /// other type leaves the value unchanged. A non-numeric Float value makes
        /// ScriptUtils.float_Parse throw. The highest and lowest reached values are not reset, and
        /// the change event fires when the value differs.
        /// </summary>
        public void RevertToDef()
        {
            if (type == "Float")
            {
                _originalFloatValue = ScriptUtils.float_Parse(def.valueString);
                floatValue = _originalFloatValue;
            }

            if (type == "String")
            {
                stringValue = def.valueString;
            }
        }

        public void SetFloat(float val)
        {

            floatValue = val;
        }

        public void AddFloat(float val)
        {

            floatValue += val;
        }

        public void SubFloat(float val)
        {
            floatValue -= val;
        }
    }


    ///** for logic variable only from XML */
    public class VariablesGroupLogic
    {
        /// <summary>
        /// The definition passed to CreateFromDef, used by CreateDefFromLogicsOLD; it is null when
        /// the group was built from nothing.
        /// </summary>
        protected VariablesGroupDef def;

        /// <summary>
        /// Live variables by name; a name repeated in the definition keeps only its last entry.
        /// </summary>
        protected Dictionary <string, VariableLogic> _all = new Dictionary<string, VariableLogic>();

        public static VariablesGroupLogic CreateFromDef(VariablesGroupDef def)
        {
            VariablesGroupLogic variablesGroupLogics = new VariablesGroupLogic();
            if (def != null)
            {
                foreach (VariableDef variableDef in def.attributeList)
                {
                    VariableLogic variableLogic = VariableLogic.CreateFromDef(variableDef);
                    variablesGroupLogics.AddVariable(variableLogic);
                }
            }

            variablesGroupLogics.def = def;

            return variablesGroupLogics;
        }


        protected void AddVariable(VariableLogic variableInstance)
        {
            _all[variableInstance.name] = variableInstance;
        }

        /// <summary>
        /// Never returns null: an unknown name is added as a Float variable of 0 with its own new
        /// definition, so every setter and arithmetic method creates the variables it touches.
        /// </summary>
        public VariableLogic GetVariable(string variableName)
        {
            if (!HasVariable(variableName))
            {
                VariableDef defDouble = new VariableDef();
                defDouble.name = variableName;
                defDouble.typeString = "Float";
                defDouble.valueString = "0";
                VariableLogic varLogic = VariableLogic.CreateFromDef(defDouble);
                varLogic.floatValue = 0;
                _all[variableName] = varLogic;

            }
            return _all[variableName];
        }

        public bool HasVariable(string variableName)
        {
            return _all.ContainsKey(variableName);
        }

        public Dictionary<string, VariableLogic> GetAll()
        {
            return _all;
        }

        /// <summary>
        /// Unlike GetVariable, a missing name returns the default and does not create a variable.
        /// </summary>
        public float GetFloat(string attributeName, float defaultValue = 0)
        {
            if (_all.ContainsKey(attributeName))
            {
                return _all[attributeName].floatValue;
            }
            return defaultValue;
        }

        public void SetFloat(string attributeName, float val)
        {
            GetVariable(attributeName).floatValue = val;
        }

        public string GetFloatAsString(string attributeName, string defaultString)
        {
            // The default text is parsed even when the variable exists, so it must be numeric; a
            // missing Gold with default "3" gives "3".
            return "" + GetFloat(attributeName, ScriptUtils.float_Parse(defaultString));
        }

        public void SetStringAsFloat(string attributeName, string val)
        {
            // Underscores stand for the decimal point, so "2_5" sets 2.5.
            val = val.Replace("_", ".");
            GetVariable(attributeName).floatValue = ScriptUtils.float_Parse(val);
        }

        public void AddToString(string attributeName, string elementString)
        {
            // Contains is a substring test, so an element that is part of an existing one counts
            // as present; starting from an empty value, adding key and then coin gives
            // "|key|coin".
            string str = GetString(attributeName, "");
            if (str.Contains(elementString))
            {
                return;
            }
            str = str + "|" + elementString;

            SetString(attributeName, str);
        }

        /// <summary>
        /// Reads the definition's text, not stringValue; SetString and CreateDefFromLogics update
        /// that text, but float changes do not.
        /// </summary>
        public string GetString(string attributeName, string defaultString = "")
        {
            if (_all.ContainsKey(attributeName))
            {
                return GetVariable(attributeName).def.valueString;
            }
            return defaultString;
        }

        /// <summary>
        /// Also turns the definition into a String one holding this text, so a later RevertToDef
        /// restores this string; the definition object is shared with the VariablesGroupDef it was
        /// loaded from.
        /// </summary>
        public void SetString(string attributeName, string val)
        {
            VariableLogic vLogic = GetVariable(attributeName);
            vLogic.stringValue = val;
            vLogic.def.typeString = "String";
            vLogic.def.valueString = val;

            vLogic.stringLogicValue = val;
        }

        public void RevertAllVariablesToDef()
        {
            foreach (VariableLogic variable in _all.Values)
            {
                variable.RevertToDef();
            }
        }

        /// <summary>
        /// Copies only float values, by name, creating any variables this group lacks; names that
        /// exist only here keep their values.
        /// </summary>
        public void CopyFrom(VariablesGroupLogic otherVariablesGroup)
        {
            foreach (VariableLogic variable in otherVariablesGroup._all.Values)
            {
                string name = variable.def.name;
                GetVariable(name).SetFloat(variable.floatValue);
            }

        }

        /// <summary>
        /// Same walk as CopyFrom, but adds the values instead; 3 here plus 2 there gives 5.
        /// </summary>
        public void CopyFromAddingFloatValues(VariablesGroupLogic otherVariablesGroup)
        {
            foreach (VariableLogic variable in otherVariablesGroup._all.Values)
            {
                string name = variable.def.name;
                GetVariable(name).AddFloat(variable.floatValue);
            }

        }

        /// <summary>
        /// Updates matching entries of the stored definition in place and appends the rest, first
        /// creating a definition when there is none.
        /// </summary>
        public VariablesGroupDef CreateDefFromLogicsOLD()
        {
            if (def == null)
            {
                def = new VariablesGroupDef();

            }


            if (def.attributeArray == null)
            {
                def.attributeArray = new VariableDef[0];

            }


           List<string> listUsed = new List<string>();

            foreach (VariableLogic varLogic in _all.Values)
            {
                if (def.HasVariableByID(varLogic.def.name))
                {
                    def.GetVariableByID(varLogic.def.name).valueString = varLogic.stringLogicValue;

                }
                else
                {
                    List<VariableDef> newVars = new List<VariableDef>(def.attributeArray);
                    varLogic.def.valueString = varLogic.stringLogicValue;
                    if (!listUsed.Contains(varLogic.def.name))
                    {
                        newVars.Add(varLogic.def);
                        def.attributeArray = newVars.ToArray();
                 
                    }


                    

                }

                listUsed.Add(varLogic.def.name);


            }

            return def;

        }

        /// <summary>
        /// Writes each variable's current text into its own definition object, so the source
        /// VariablesGroupDef sees the new values too, and returns a fresh group listing those same
        /// objects.
        /// </summary>
        public VariablesGroupDef CreateDefFromLogics()
        {
          

            var newDef = new VariablesGroupDef();

           newDef.attributeArray = new VariableDef[1];
           List<VariableDef> newVars = new List<VariableDef>();

            foreach (VariableLogic varLogic in _all.Values)
            {

                varLogic.def.valueString = varLogic.stringLogicValue;
                newVars.Add(varLogic.def);
          

            }

            newDef.attributeArray = newVars.ToArray();

            return newDef;

        }

        public void AddTo(string attributeName, string val)
        {
            GetVariable(attributeName).floatValue += ScriptUtils.float_Parse(val);
        }

        public void SubFrom(string attributeName, string val)
        {
            GetVariable(attributeName).floatValue -= ScriptUtils.float_Parse(val);
        }

        public void Mul(string attributeName, string val)
        {
            GetVariable(attributeName).floatValue *= ScriptUtils.float_Parse(val);
        }

        public void Div(string attributeName, string val)
        {
            // Only the text 0, after trimming, is caught here; the value is then left unchanged.
            if (val.Trim() == "0")
            {
                return;
            }
            GetVariable(attributeName).floatValue /= ScriptUtils.float_Parse(val);
        }

        public void Set(string attributeName, string val)
        {
            GetVariable(attributeName).floatValue = ScriptUtils.float_Parse(val);
        }

        /// <summary>
        /// A missing variable compares as 0 and is not created, so IsLower("Gold", "1") is true
        /// before Gold exists.
        /// </summary>
        public bool IsGreater(string attributeName, string val)
        {
            float atribValue = GetFloat(attributeName, 0);
            return atribValue > ScriptUtils.float_Parse(val);
        }

        public bool IsLower(string attributeName, string val)
        {
            float atribValue = GetFloat(attributeName, 0);
            return atribValue < ScriptUtils.float_Parse(val);
        }

        public bool IsEquals(string attributeName, string val)
        {
            float atribValue = GetFloat(attributeName, 0);
            return atribValue == ScriptUtils.float_Parse(val);
        }

        /// <summary>
        /// Compares the definition text returned by GetString, so a missing name compares as the
        /// empty string.
        /// </summary>
        public bool StringCompare(string attributeName, string val)
        {
            string atribString = GetString(attributeName, "");
            return atribString == val;
        }

        /// <summary>
        /// Writes name=value; for every variable using its float value, String variables included;
        /// for example Gold=5;Lives=3;.
        /// </summary>
        public string Serialize()
        {
            string toReturn = "";
            foreach (VariableLogic variable in _all.Values)
            {
                toReturn += variable.name + "=" + (variable.floatValue) + ";";
            }
            return toReturn;
        }

        /// <summary>
        /// Each parsed value goes through ScriptUtils.float_Parse, and unknown names are created as
        /// variables.
        /// </summary>
        public void Unserialize(string str)
        {
            Dictionary<string, string> parsed = CommonUtils.GetKeyValueFromCSV(str);
            foreach (string key in parsed.Keys)
            {
                GetVariable(key).floatValue = ScriptUtils.float_Parse(parsed[key]);
            }
        }

        /// <summary>
        /// Entries are joined with no separator, as in Gold:5Name:Bob; Float variables show their
        /// live value and the others their definition text.
        /// </summary>
        public override string ToString()
        {
            if (_all.Count > 0)
            {
                string toReturn = "";
                foreach (VariableLogic variable in _all.Values)
                {
                    toReturn +=
                        ("") + (variable.name) + ":" +
                        ((variable.def.typeString == "Float") ?
                        ("" + variable.floatValue) : (variable.def.valueString));
                }
                return toReturn;
            }
            return "";
        }
    }
}
