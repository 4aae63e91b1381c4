/*
 * Provides two separate mechanisms. One wires a named handler method on a listener to a named
 * event on a dispatcher by reflection. The other is a per-dispatcher buffer of pending event
 * names. WriteEvent records a name once, and ReadEvent consumes it, so each write is seen by a
 * single successful read. RemoveEventDispatcher and Clear drop pending names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

using PelveTec.Services;

namespace PelveTec.Events
{
	public class EventManager : IService, IEventManager
	{
		public static string SERVICE_NAME = "EventManager";
		/// <summary>
		/// Keyed by dispatcher object; each list holds event names with no duplicates.
		/// </summary>
		protected Dictionary<object, List<string>> _eventIObuffer = new Dictionary<object, List<string>>();

		public EventManager (){}

		public delegate void StandardEvent(object sender, System.EventArgs args);

		public void AddEventListener(object dispatcher, string eventName, object listener, string HandlerName)
		{
			// GetEvent with default flags finds only public events; if it finds nothing, the
			// lookup goes one level up to the base type.
			EventInfo targetEvent = dispatcher.GetType().GetEvent(eventName);
			
			if (targetEvent == null ) 
			{
				targetEvent = dispatcher.GetType().BaseType.GetEvent(eventName);
			}

			// The handler may be public or non-public, but its signature must match the event's
			// delegate type for CreateDelegate.
			MethodInfo targetHandlerMethod = listener.GetType().GetMethod(
				HandlerName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			
			Delegate del = Delegate.CreateDelegate(targetEvent.EventHandlerType,listener,targetHandlerMethod);
			
			targetEvent.AddEventHandler(dispatcher, del);
		}
		
		public void RemoveEventListener(object dispatcher, string eventName, object listener, string HandlerName)
		{
			EventInfo targetEvent = dispatcher.GetType().GetEvent(eventName);
			
			if (targetEvent == null ) 
			{
				targetEvent = dispatcher.GetType().BaseType.GetEvent(eventName);
			}
			
			MethodInfo targetHandlerMethod = listener.GetType().GetMethod(
				HandlerName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			
			// A freshly created delegate with the same target and method compares equal to the one
			// added, so the removal finds it.
			Delegate del = Delegate.CreateDelegate(targetEvent.EventHandlerType,listener,targetHandlerMethod);
			
			targetEvent.RemoveEventHandler(dispatcher, del);
		}
		
		
		public bool ReadEvent(object dispatcher, string eventName)
		{
			if (dispatcher == null) return false;
			if (!_eventIObuffer.ContainsKey(dispatcher)) return false;
			if (!_eventIObuffer[dispatcher].Contains(eventName))return false;
			// For example, WriteEvent(d, "OK") followed by two ReadEvent(d, "OK") calls gives
			// true, then false.
			_eventIObuffer[dispatcher].Remove(eventName);
			return true;
		}
		
		public string WriteEvent(object dispatcher, string eventName)
		{
			if (dispatcher == null)
			{
				UnityEngine.Debug.LogError("NULL DISPATCHER FOR "+eventName);
			}
			if (!_eventIObuffer.ContainsKey(dispatcher))
			{
				_eventIObuffer[dispatcher] = new List<string>();
			}
			// Repeated writes before a read collapse into one pending entry.
			if (!_eventIObuffer[dispatcher].Contains(eventName))
			{
				_eventIObuffer[dispatcher].Add(eventName);
			}
			return string.Empty;
		}
		
		public string WriteEventRemovingOther(object dispatcher, string eventName, string removeEventsContaining)
		{
			if (_eventIObuffer.ContainsKey(dispatcher))
			{
				// The names are copied to an array so the list can be changed while it is
				// iterated.
				string[] sthis =  _eventIObuffer[dispatcher].ToArray();
				foreach (string s2 in sthis)
				{
					// This is a substring match: "MOUSE" removes both "MOUSE_UP" and "MOUSE_DOWN"
					// before the new name is written.
					if (s2.Contains(removeEventsContaining))
					{
						_eventIObuffer[dispatcher].Remove(s2);
					}
				}
			}
			WriteEvent(dispatcher, eventName);
			return string.Empty;
		}
		
		public void RemoveEventDispatcher(object dispatcher)
		{
			if (_eventIObuffer.ContainsKey(dispatcher))
			{
				_eventIObuffer.Remove(dispatcher);
			}
		}
		
		public void Clear()
		{
			_eventIObuffer = null;
			_eventIObuffer = new Dictionary<object, List<string>>();
		}
		
		public string GetEventsCount()
		{
			// For example, two dispatchers holding 1 and 3 names give "Events Dispatchers:2 Events
			// Listened:4".
			string result = "Events Dispatchers:" + _eventIObuffer.Count;
			int total = 0;
			foreach(object obj in _eventIObuffer.Keys)
			{
				if (_eventIObuffer[obj]!=null)
				total += _eventIObuffer[obj].Count;
			}
			result += " Events Listened:" + total;
			return result;
		}
		
		public string Test(object inStr)
		{
			// Ignores its argument and always returns an empty string.
			return string.Empty;
		}
	}
}
