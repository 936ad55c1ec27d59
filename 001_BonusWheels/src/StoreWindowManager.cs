using System.Collections.Generic;
using UnityEngine;

// Shows the store's windows (receipts, messages) one at a time: a window added waits until the one showing closes.
public class StoreWindowManager : MonoSingletonSelfGenerating<StoreWindowManager>
{
	private readonly Queue<GameObject> queued = new Queue<GameObject>();
	private GameObject current;

	public bool Idle
	{
		get { return queued.Count == 0 && (current == null || !current.activeSelf); }
	}

	public void Add(GameObject window)
	{
		NGUITools.SetActive(window, false);
		queued.Enqueue(window);
		ShowNext();
	}

	public void Clear()
	{
		queued.Clear();
		if (current != null)
		{
			NGUITools.SetActive(current, false);
		}
	}

	void Update()
	{
		ShowNext();
	}

	private void ShowNext()
	{
		if ((current == null || !current.activeSelf) && queued.Count > 0)
		{
			current = queued.Dequeue();
			NGUITools.SetActive(current, true);
		}
	}
}
