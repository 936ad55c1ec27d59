/*
 * Tracks scene init components until each reports complete. Each added component runs a coroutine
 * on itself that checks IsComplete every frame, and the removal that empties the list posts
 * OnLobbyLoadingComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Com.BehaviorTree
{
	// The loading of the scene's init components; when the last of them completes, "OnLobbyLoadingComplete" is posted.
	public static class StaticSceneLoadProgress
	{
		private static readonly List<SceneInitComponent> pending = new List<SceneInitComponent>();
		private static int total;

		public static bool IsComplete
		{
			get { return pending.Count == 0; }
		}

		public static float Progress
		{
			get { return total == 0 ? 1f : 1f - (float)pending.Count / total; }
		}

		public static void AddInitComponent(SceneInitComponent component)
		{
			// Components whose Unity object was destroyed are dropped first, so they cannot hold
			// the list open.
			pending.RemoveAll(c => c as Object == null);
			if (pending.Count == 0)
			{
				// The count restarts when a new batch begins, so Progress covers only this batch;
				// for example, 3 of 4 done gives 0.75.
				total = 0;
			}
			pending.Add(component);
			total++;
			((MonoBehaviour)component).StartCoroutine(WaitForComplete(component));
		}

		private static IEnumerator WaitForComplete(SceneInitComponent component)
		{
			while (!component.IsComplete())
			{
				yield return null;
			}
			if (pending.Remove(component) && pending.Count == 0)
			{
				NotificationCenter.DefaultCenter.PostNotification(component as Component, "OnLobbyLoadingComplete");
			}
		}
	}
}
