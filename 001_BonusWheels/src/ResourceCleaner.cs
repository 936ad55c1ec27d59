/*
 * Runs Resources.UnloadUnusedAssets in a coroutine. Calls are ignored while a run is in progress,
 * while the app is quitting, or within two seconds of the last finished run.
 */
using System;
using System.Collections;
using UnityEngine;

// Class used solely to unload unused assets
public class ResourceCleaner : MonoSingletonSelfGenerating<ResourceCleaner>
{
    private const int secondsToSkip = 2;

    /// <summary>
    /// Starting a minute back lets the first Release run at once; the two-second gap counts from
    /// when the previous unload finished.
    /// </summary>
    private DateTime lastExecuted = DateTime.UtcNow.AddMinutes(-1);
    private bool executing = false;

    public void Release()
    {
        if (executing)
        {
            return;
        }

        if (SLCWrapper.isQuitting)
        {
            return;
        }

        if ((DateTime.UtcNow - lastExecuted).TotalSeconds < secondsToSkip)
        {
            return;
        }

        StartCoroutine(CleanCoroutine());
    }

    IEnumerator CleanCoroutine()
    {
        executing = true;
        yield return Resources.UnloadUnusedAssets();
        executing = false;
        lastExecuted = DateTime.UtcNow;
    }
}
