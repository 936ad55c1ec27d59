// Stand-in for the EpixCode events extension: listeners registered per dispatcher and event name, called by DispatchEvent.
using System;
using System.Collections.Generic;
using Com.EpixCode.Util.Events;

namespace Com.EpixCode.Util.Events
{
	public class EpixEvents
	{
		public class EventObject : IEventObject
		{
		}
	}
}

public interface IEventObject
{
}

public static class EventExtension
{
	class Listener
	{
		public object owner, dispatcher;
		public string eventName;
		public Action<EpixEvents.EventObject> callback;
		public int priority;
	}

	static readonly List<Listener> listeners = new List<Listener>();

	public static void AddEventListener(this object owner, string eventName, object dispatcher, Action<EpixEvents.EventObject> callback, int priority = 0)
	{
		listeners.Add(new Listener { owner = owner, eventName = eventName, dispatcher = dispatcher, callback = callback, priority = priority });
	}

	public static void RemoveEventListener(this object owner, string eventName, object dispatcher, Action<EpixEvents.EventObject> callback)
	{
		listeners.RemoveAll(l => l.owner == owner && l.eventName == eventName && l.dispatcher == dispatcher && l.callback.Target == callback.Target && l.callback.Method == callback.Method);
	}

	public static void DispatchEvent(this object dispatcher, string eventName)
	{
		List<Listener> called = listeners.FindAll(l => l.dispatcher == dispatcher && l.eventName == eventName);
		called.Sort((x, y) => y.priority - x.priority);
		foreach (Listener l in called)
			l.callback(new EpixEvents.EventObject());
	}
}
