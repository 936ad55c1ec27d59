// Stand-in for the NotificationCenter plugin: observers registered by name get each posted Notification by SendMessage.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Notification
{
	public Component sender;
	public string name;
	public Hashtable data;

	public Notification(Component sender, string name, Hashtable data = null)
	{
		this.sender = sender;
		this.name = name;
		this.data = data;
	}
}

public class NotificationCenter
{
	public static readonly NotificationCenter DefaultCenter = new NotificationCenter();

	readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public void AddObserver(Component observer, string name)
	{
		List<Component> list;
		if (!observers.TryGetValue(name, out list))
			observers[name] = list = new List<Component>();
		if (!list.Contains(observer))
			list.Add(observer);
	}

	public void RemoveObserver(Component observer, string name)
	{
		List<Component> list;
		if (observers.TryGetValue(name, out list))
			list.Remove(observer);
	}

	public void PostNotification(Component sender, string name, Hashtable data = null)
	{
		PostNotification(new Notification(sender, name, data));
	}

	public void PostNotification(Notification notification)
	{
		List<Component> list;
		if (!observers.TryGetValue(notification.name, out list))
			return;
		list.RemoveAll(o => o == null);
		foreach (Component observer in list.ToArray())
			if (observer != null)
				observer.gameObject.SendMessage(notification.name, notification, SendMessageOptions.DontRequireReceiver);
	}
}
