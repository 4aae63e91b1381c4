/*
 * Runs the XML scripts. The Script of every live state registers here, and each tick (every
 * frame, or every updateDelayAmount frames when updateDelayEnabled) ticks them all; a script added
 * during a tick starts on the next one. The static Locator turns "object.path.Method(params)" text
 * into calls, a call with no object being a call on the current condition (*). Aliases read from
 * the alias file are rewritten as whole words. A failing call is reported through Error and the
 * frame goes on.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;
using PelveTec.Events;
using PelveTec.Processes;

namespace PelveTec.XMLScript
{
    public class ScriptManager : Process, IScriptManager
    {
        public static ScriptManager current;
        public static ScriptLocator Locator = new ScriptLocator();

        public static bool updateDelayEnabled = false;
        public static int updateDelayAmount = 0;

        protected List<IScript> _scripts = new List<IScript>();
        protected List<KeyValuePair<Regex, string>> _aliases = new List<KeyValuePair<Regex, string>>();
        protected int _frame = 0;

        /// <summary>
        /// Events read during the current tick: every condition ticked in it sees them, although
        /// the event manager gives each written event to one read only.
        /// </summary>
        protected HashSet<KeyValuePair<object, string>> _eventsOfTick = new HashSet<KeyValuePair<object, string>>();

        /// <summary>
        /// The path may be given from the project root ("Assets/Resources/Logic/AdventureAlias.xml");
        /// the file is read through Resources.
        /// </summary>
        public ScriptManager(string aliasPath)
        {
            current = this;
            LoadAliases(aliasPath);
        }

        protected void LoadAliases(string aliasPath)
        {
            string resourcePath = aliasPath;
            int resourcesIndex = resourcePath.IndexOf("Resources/");
            if (resourcesIndex >= 0)
            {
                resourcePath = resourcePath.Substring(resourcesIndex + "Resources/".Length);
            }
            if (resourcePath.LastIndexOf('.') > resourcePath.LastIndexOf('/'))
            {
                resourcePath = resourcePath.Substring(0, resourcePath.LastIndexOf('.'));
            }

            TextAsset aliasFile = Resources.Load(resourcePath) as TextAsset;
            if (aliasFile == null)
            {
                Error("alias file '" + aliasPath + "' not found");
                return;
            }

            XmlDocument document = new XmlDocument();
            document.LoadXml(aliasFile.text);
            foreach (XmlNode alias in document.SelectNodes("//Alias"))
            {
                Regex word = new Regex(@"\b" + Regex.Escape(alias.Attributes["ID"].Value) + @"\b");
                _aliases.Add(new KeyValuePair<Regex, string>(word, alias.InnerText.Trim()));
            }
        }

        public override void Update()
        {
            if (updateDelayEnabled && (_frame++ % updateDelayAmount) != 0)
            {
                return;
            }

            _eventsOfTick.Clear();
            foreach (IScript script in _scripts.ToArray())
            {
                script.Update();
            }
        }

        public override void Destroy()
        {
            ClearAll();
        }

        public IScript AddScript(IScript script)
        {
            _scripts.Add(script);
            return script;
        }

        public IScript RemoveScript(IScript script)
        {
            _scripts.Remove(script);
            return script;
        }

        public void ClearAll()
        {
            _scripts.Clear();
        }

        public int GetScriptsCount()
        {
            return _scripts.Count;
        }

        public void ApplyAliases(ref string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            foreach (KeyValuePair<Regex, string> alias in _aliases)
            {
                string value = alias.Value;
                text = alias.Key.Replace(text, match => value);
            }
        }

        /// <summary>
        /// True when the event is pending for the dispatcher (it is taken from the event manager)
        /// or was taken earlier in this tick.
        /// </summary>
        internal bool ReadEvent(object dispatcher, string eventName)
        {
            IEventManager eventManager = ApplicationManager.current.Services.Get<IEventManager>() as IEventManager;
            KeyValuePair<object, string> evt = new KeyValuePair<object, string>(dispatcher, eventName);
            if (eventManager.ReadEvent(dispatcher, eventName))
            {
                _eventsOfTick.Add(evt);
                return true;
            }
            return _eventsOfTick.Contains(evt);
        }

        public static void Error(string message)
        {
            Debug.LogError("[XMLScript] " + message);
        }

        /// <summary>
        /// Runs one call; "*" is the locator's current condition.
        /// </summary>
        public static void ExecuteCommand(string text)
        {
            Call(text);
        }

        /// <summary>
        /// Runs one call and gives its result, or null after reporting an error.
        /// </summary>
        internal static object Call(string text)
        {
            if (string.IsNullOrEmpty(text) || text.Trim() == string.Empty)
            {
                return null;
            }

            text = text.Trim();
            int open = text.IndexOf('(');
            if (open > 0 && text.LastIndexOf('.', open) < 0)
            {
                text = "*." + text;
            }

            try
            {
                ScriptMethod method = Locator.GetMethod(text);
                if (method == null)
                {
                    Error("can't find the object of '" + text + "'");
                    return null;
                }
                return method.Invoke();
            }
            catch (TargetInvocationException e)
            {
                Error("'" + text + "' failed: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            catch (Exception e)
            {
                Error("'" + text + "': " + e.Message);
            }
            return null;
        }
    }
}
