using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Runs work later or spread over frames, on an object of its own.
public class AsyncExecution : MonoSingletonSelfGenerating<AsyncExecution>
{
	void Awake()
	{
		CacheInstance();
		DontDestroyOnLoad(gameObject);
	}

	public void Async(Action action, float delay)
	{
		StartCoroutine(RunLater(action, delay));
	}

	private IEnumerator RunLater(Action action, float delay)
	{
		yield return new WaitForSeconds(delay);
		action();
	}

	// Runs the action on each item, waiting a frame after every batchSize items.
	public IEnumerator MultiAsync<T>(IEnumerable<T> items, Action<T> action, int batchSize)
	{
		int done = 0;
		foreach (T item in new List<T>(items))
		{
			action(item);
			if (++done % batchSize == 0)
			{
				yield return null;
			}
		}
	}

	public static void StopAllExecution()
	{
		if (_Instance != null)
		{
			_Instance.StopAllCoroutines();
		}
	}
}
