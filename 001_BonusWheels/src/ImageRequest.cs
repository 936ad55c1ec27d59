using UnityEngine;
using System;
using System.Collections;

// Loads a picture by URL with the engine's WWW. A failed load is tried again a few times when asked to repeat, and
// reported through the failure action once no try is left.
public class ImageRequest
{
	private const int MaxTries = 3;
	private const float RetryDelay = 5f;

	public bool completed { get; private set; }
	public Texture2D imageTexture { get; private set; }

	private readonly string url;
	private readonly string filename;
	private Action<string, Texture2D> onSuccess;
	private Action onFail;
	private readonly bool repeat;
	private WWW www;
	private Coroutine loading;

	public ImageRequest(string url, string filename, Action<string, Texture2D> onSuccess, Action onFail, bool getFromDisk = false, bool getThumbnail = false, bool repeat = false, bool isPlayer = false)
	{
		this.url = url;
		this.filename = filename;
		this.onSuccess = onSuccess;
		this.onFail = onFail;
		this.repeat = repeat;
		loading = AsyncExecution.Instance.StartCoroutine(Load());
	}

	private IEnumerator Load()
	{
		for (int tries = 1; ; tries++)
		{
			www = new WWW(url);
			while (!www.isDone)
			{
				yield return null;
			}
			if (string.IsNullOrEmpty(www.error))
			{
				imageTexture = www.texture;
				completed = true;
				if (onSuccess != null)
				{
					onSuccess(filename, imageTexture);
				}
				yield break;
			}
			if (!repeat || tries >= MaxTries)
			{
				break;
			}
			yield return new WaitForSeconds(RetryDelay);
		}
		if (onFail != null)
		{
			onFail();
		}
	}

	public void Cleanup()
	{
		if (loading != null && AsyncExecution.Exists)
		{
			AsyncExecution.Instance.StopCoroutine(loading);
		}
		if (www != null)
		{
			www.Dispose();
		}
		www = null;
		loading = null;
		onSuccess = null;
		onFail = null;
	}
}
