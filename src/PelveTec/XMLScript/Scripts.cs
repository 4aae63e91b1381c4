/*
 * Defines the XML-serializable tree that scene scripts load into. A Script holds Condition
 * elements, and each condition has an Expression, OnTrue and OnFalse text given either as
 * attributes or as child elements, plus conditions nested inside it. The Instantiate methods turn
 * these definitions into live Script and ScriptCondition objects for a parent. ScriptDef can also
 * merge another script's conditions into its own and flatten its tree into one list.
 */
using System.Collections.Generic;
using PelveTec.Variables;
using System.Xml;
using System.Xml.Serialization;
using PelveTec.Services;

namespace PelveTec.XMLScript
{
    /// <summary>
    /// Empty common base for the condition definition type.
    /// </summary>
    public class ScriptComponentDef
    {
        public ScriptComponentDef()
        {

        }
    }

    /// <summary>
    /// The definition of a conditional script.
    /// </summary>
    [XmlTypeAttribute("Condition")]
    public class ScriptConditionDef : ScriptComponentDef
    {
        /// <summary>
        /// This is the variable from XML that represents the
        /// expression of analysis of this conditional node comparison.
        /// </summary>
        [XmlAttribute("Expression")]
        public string Expression;

        /// <summary>
        /// OnTrue and OnFalse may come as attributes or as child elements with the same names;
        /// Instantiate lets the element text replace the attribute text.
        /// </summary>
        [XmlAttribute("OnTrue")]
        public string OnTrue;

        [XmlAttribute("OnFalse")]
        public string OnFalse;


        /// <summary>
        /// The element form carries text plus its own nested conditions, which is the shape ZS2XML
        /// produces for IF blocks.
        /// </summary>
        [XmlElement("OnTrue")]
        public SubConditionNode OnTrueNode;

        [XmlElement("OnFalse")]
        public SubConditionNode OnFalseNode;



        /// <summary>
        /// Conditions array.
        /// </summary>
        [XmlElement("Condition")]
        public ScriptConditionDef[] ConditionArray;

        /// <summary>
        /// This attribute helps the inner step of handling the conditions
        /// order internaly while loading, by instantiating a List<ScriptConditioNode>
        /// out of the ConditionArray.
        /// </summary>
        [XmlIgnore]
        protected List<ScriptConditionDef> _conditions;

        [XmlIgnore]
        public bool AliasApplied;

        /// <summary>
        /// Built from ConditionArray on first read and kept, so later changes to ConditionArray are
        /// not seen; never null.
        /// </summary>
        [XmlIgnore]
        public List<ScriptConditionDef> Conditions
        {
            set
            {
                _conditions = value;
            }
            get
            {
                if (_conditions == null)
                {
                    if (ConditionArray != null)
                    {
                        _conditions = new List<ScriptConditionDef>(ConditionArray);
                    }
                    else
                    {
                        _conditions = new List<ScriptConditionDef>();
                    }
                }
                return _conditions;
            }
        }

        /// <summary>
        /// Copies the element text into OnTrue and OnFalse first, which changes this definition for
        /// every later caller, then sets Def and Parent so both are in place when Initialize runs.
        /// </summary>
        public ScriptCondition Instantiate(object parent)
        {
            if (this.OnTrueNode != null)
            {
                OnTrue = this.OnTrueNode.Text;
            }
            if (this.OnFalseNode != null)
            {
                OnFalse = this.OnFalseNode.Text;
            }

            ScriptCondition newSnI = new ScriptCondition();
            newSnI.Def = this;
            newSnI.Parent = parent;
            newSnI.Initialize();

            return newSnI;

        }


    }

    /// <summary>
    /// Content of an OnTrue or OnFalse element: its text goes to Text and any Condition children go
    /// to ConditionArray.
    /// </summary>
    public class SubConditionNode
    {
        [XmlText]
        public string Text;


        /// <summary>
        /// Conditions array.
        /// </summary>
        [XmlElement("Condition")]
        public ScriptConditionDef[] ConditionArray;

        /// <summary>
        /// This attribute helps the inner step of handling the conditions
        /// order internaly while loading, by instantiating a List<ScriptConditioNode>
        /// out of the ConditionArray.
        /// </summary>
        [XmlIgnore]
        protected List<ScriptConditionDef> _conditions;

        [XmlIgnore]
        public List<ScriptConditionDef> Conditions
        {
            set
            {
                _conditions = value;
            }
            get
            {
                if (_conditions == null)
                {
                    if (ConditionArray != null)
                    {
                        _conditions = new List<ScriptConditionDef>(ConditionArray);
                    }
                    else
                    {
                        _conditions = new List<ScriptConditionDef>();
                    }
                }
                return _conditions;
            }
        }





    }



    /// <summary>
    /// The definition for the <Script> element.
    /// It can hold a <Condition>.
    /// </summary>
    [XmlTypeAttribute("Script")]
    public class ScriptDef
    {
        /// <summary>
        /// Conditions array.
        /// </summary>
        [XmlElement("Condition")]
        public ScriptConditionDef[] ConditionArray;

        /// <summary>
        /// This attribute helps the inner step of handling the conditions
        /// order internaly while loading, by instantiating a List<ScriptConditioNode>
        /// out of the ConditionArray.
        /// </summary>
        [XmlIgnore]
        protected List<ScriptConditionDef> _conditions;



        [XmlIgnore]
        public List<ScriptConditionDef> Conditions
        {
            set
            {
                _conditions = value;
            }
            get
            {
                if (_conditions == null)
                {
                    if (ConditionArray != null)
                    {
                        _conditions = new List<ScriptConditionDef>(ConditionArray);
                    }
                    else
                    {
                        _conditions = new List<ScriptConditionDef>();
                    }
                }
                return _conditions;
            }
        }


        /// <summary>
        /// Def and Parent are set before Initialize, as in ScriptConditionDef.Instantiate.
        /// </summary>
        public Script Instantiate(IScriptable parent)
        {
            Script newSnI = new Script();
            newSnI.Def = this;
            newSnI.Parent = parent;
            newSnI.Initialize();

            return newSnI;

        }

        /// <summary>
        /// Appends the other script's condition objects, shared rather than copied, to this
        /// script's Conditions list; ConditionArray, which is what XML saving writes, is left
        /// unchanged.
        /// </summary>
        public void CopyFrom(ScriptDef otherDef)
        {
            foreach (ScriptConditionDef condDef in otherDef.Conditions)
            {
                this.Conditions.Add(condDef);
            }
        }

        /// <summary>
        /// Accumulator for GetAllConditionsInPlainList, replaced with a new list on each call.
        /// </summary>
        protected List<ScriptConditionDef> _plainListConditionTemp
            = new List<ScriptConditionDef>();

        /// <summary>
        /// Depth-first, each condition before its children: a script with A, which holds B,
        /// followed by C gives A, B, C. Only conditions nested directly in a condition are
        /// followed, not those inside its OnTrue or OnFalse elements.
        /// </summary>
        public List<ScriptConditionDef> GetAllConditionsInPlainList()
        {
            _plainListConditionTemp = new List<ScriptConditionDef>();
            AddConditionsToPlainList(Conditions);
            return _plainListConditionTemp;
        }

        protected void AddConditionsToPlainList(List<ScriptConditionDef> conditionsList )
        {
            if (conditionsList == null)
            {
                return;
            }

            foreach (ScriptConditionDef conDef in conditionsList)
            {
                _plainListConditionTemp.Add(conDef);
                if (conDef.Conditions != null)
                {
                    AddConditionsToPlainList(conDef.Conditions);
                }
            }
        }

    }

    /// <summary>
    /// Holds the single Script element of a scriptable XML definition.
    /// </summary>
    public class ScriptableDef
    {
        /// <summary>
        /// The ScriptDef element.
        /// </summary>
        [XmlElement("Script")]
        public ScriptDef Script
        {
            get;
            set;
        }

    }

}
