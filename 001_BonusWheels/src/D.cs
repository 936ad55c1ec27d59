using UnityEngine;

// Client-side error log. With parts, the first argument is the author's tag and the parts make the message.
public static class D
{
	public static void LogClientError(string message, string channel = "default", Object context = null, params object[] parts)
	{
		if (parts.Length > 0)
		{
			message = "[" + message + "] " + string.Concat(parts);
		}
		Debug.LogError(message, context);
	}
}
