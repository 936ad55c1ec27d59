/*
 * Abstract window queue for the scene, which concrete managers implement. Instance searches the
 * loaded scene on every read, so callers get whatever object FindObjectOfType finds, or null.
 */
using UnityEngine;

// The scene's window queue, as other code sees it.
public abstract class AbstractWindowsManager : MonoBehaviour
{
	public static AbstractWindowsManager Instance
	{
		get { return FindObjectOfType<AbstractWindowsManager>(); }
	}

	public abstract void AddToQueue(GameObject window);

	public abstract void AddToQueue(GameObject window, int priority);

	public abstract void ClearQueueAndDisableCurrentWindow();

	public abstract int DebugGetActiveWindowsCount();

	public abstract string DebugGetCurrentWindowName();

	public abstract int DebugGetQueuedWindowsCount();

	public abstract string DebugGetQueuedWindowsList();
}
