/*
 * Maps event names to listener functions, each paired with an Event object. DispatchEvent calls
 * every Event registered under the given name.
 */
using System;
using System.Collections.Generic;

namespace PelveTec.Events
{
	public class EventDispatcher
	{
		protected Dictionary<string, Dictionary<Event.EventDelegate, Event>> _events = new Dictionary<string, Dictionary<Event.EventDelegate, Event>>();

		public EventDispatcher()
		{
		}

		public void DispatchEvent(string eventName)
		{
			if (_events.ContainsKey(eventName))
			{
				Dictionary<Event.EventDelegate,Event> dict = _events[eventName];

				Event[] events = new Event[dict.Count];

				// Dispatch works on a copy, so a listener that adds or removes listeners during
				// the call does not change the dictionary being iterated.
				dict.Values.CopyTo(events, 0);

				foreach (Event evt in events)
				{
					evt.call(this, new EventArgs());
				}
			}
		}

		public void AddEventListener(string eventName, Event.EventDelegate function)
		{						
			if (!_events.ContainsKey(eventName))
			{
				_events.Add(eventName, new Dictionary<Event.EventDelegate, Event>());
			}

			if (!_events[eventName].ContainsKey(function))
			{
				_events[eventName].Add(function, new Event());
			}
	
			// This runs even when the function was already registered, so registering it again
			// adds it to thisEvent once more. RemoveEventListener drops the whole entry at once.
			_events[eventName][function].thisEvent += function;;
		}

		public void RemoveEventListener(string eventName, Event.EventDelegate function)
		{
			if (!_events.ContainsKey(eventName)) return;

			if (!_events[eventName].ContainsKey(function)) return;

			// The name's inner dictionary stays in _events even after it becomes empty.
			_events[eventName].Remove(function);
		}

		public override string ToString()
		{
			string log = "\n";

			foreach (string key in _events.Keys)
			{
				log += "  [" + key + "]\n";
				foreach (Event.EventDelegate del in _events[key].Keys)
				{
					string methodName = del.Method.Name;
					string className = del.Method.DeclaringType.Name;
					log += "      " + className + " . " + methodName + "()\n";
				}
			}

			return log;
		}
	}
}
