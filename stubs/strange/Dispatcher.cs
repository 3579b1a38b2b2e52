// Stand-in for StrangeIoC's event dispatcher (strange.extensions.dispatcher): keyed listeners of two
// shapes, events that carry type, target and data, and trigger clients (the command binder).
using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.dispatcher.api
{
    public interface IDispatcher
    {
        void Dispatch(object eventType);
        void Dispatch(object eventType, object data);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
    public delegate void EmptyCallback();
    public delegate void EventCallback(IEvent payload);

    public interface IEvent
    {
        object type { get; set; }
        object target { get; set; }
        object data { get; set; }
    }

    public interface IEventDispatcher : strange.extensions.dispatcher.api.IDispatcher
    {
        void AddListener(object evt, EventCallback callback);
        void AddListener(object evt, EmptyCallback callback);
        void RemoveListener(object evt, EventCallback callback);
        void RemoveListener(object evt, EmptyCallback callback);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
    public class TmEvent : IEvent
    {
        public object type { get; set; }
        public object target { get; set; }
        public object data { get; set; }
    }

    public class EventDispatcher : IEventDispatcher
    {
        private readonly Dictionary<object, List<Delegate>> listeners = new Dictionary<object, List<Delegate>>();

        // Receives every event before the listeners do (the command binder of a context).
        internal Action<IEvent> trigger;

        public void AddListener(object evt, EventCallback callback) { Add(evt, callback); }
        public void AddListener(object evt, EmptyCallback callback) { Add(evt, callback); }
        public void RemoveListener(object evt, EventCallback callback) { Remove(evt, callback); }
        public void RemoveListener(object evt, EmptyCallback callback) { Remove(evt, callback); }

        private void Add(object evt, Delegate callback)
        {
            List<Delegate> list;
            if (!listeners.TryGetValue(evt, out list))
            {
                listeners[evt] = list = new List<Delegate>();
            }
            if (!list.Contains(callback))
            {
                list.Add(callback);
            }
        }

        private void Remove(object evt, Delegate callback)
        {
            List<Delegate> list;
            if (listeners.TryGetValue(evt, out list))
            {
                list.Remove(callback);
            }
        }

        public void Dispatch(object eventType)
        {
            Dispatch(eventType, null);
        }

        public void Dispatch(object eventType, object data)
        {
            // Data that is itself an IEvent becomes the data of a new event here, whereas
            // StrangeIoC's dispatcher sends such an event on unchanged.
            IEvent evt = new TmEvent { type = eventType, target = this, data = data };
            if (trigger != null)
            {
                trigger(evt);
            }
            List<Delegate> list;
            if (!listeners.TryGetValue(eventType, out list))
            {
                return;
            }
            // A copy, so listeners may add or remove listeners while this dispatch runs.
            foreach (Delegate callback in list.ToArray())
            {
                if (!list.Contains(callback))
                {
                    continue;
                }
                EventCallback withEvent = callback as EventCallback;
                if (withEvent != null)
                {
                    withEvent(evt);
                }
                else
                {
                    ((EmptyCallback)callback)();
                }
            }
        }
    }
}
