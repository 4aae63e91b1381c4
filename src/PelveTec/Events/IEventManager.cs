/*
 * Event service keyed by dispatcher object and event name: listeners attach by handler name,
 * events are written and read, and all events of a dispatcher can be dropped together.
 */
using System;
using PelveTec.Services;

namespace PelveTec.Events
{
    public interface IEventManager : IService
    {
        void AddEventListener(object dispatcher, string eventName, Object listener, string HandlerName);
        void RemoveEventListener(object dispatcher, string eventName, Object listener, string HandlerName);

        void RemoveEventDispatcher(object dispacher);

        bool ReadEvent(object dispatcher, string eventName);

        string WriteEvent(object dispatcher, string eventName);

        string WriteEventRemovingOther(object dispatcher, string eventName, string removeEventsContaining);

        /// <summary>
        /// Returned as a string, which the console label prints directly.
        /// </summary>
        string GetEventsCount();
    }
}
