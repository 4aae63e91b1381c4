/*
 * Wraps one event; call invokes every handler added to thisEvent with the given sender and args.
 */
using UnityEngine;

namespace PelveTec.Events
{
	public class Event 
	{
		public Event ()
		{
		}

		public delegate void EventDelegate(object from, System.EventArgs args);

		public event EventDelegate thisEvent;

		public void call(object from,System.EventArgs args)
		{
			thisEvent(from, args);
		}
		
	}
}
