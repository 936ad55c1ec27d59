using System.Collections.Generic;

// Sends the player's data to the game server: once at the end of the frame in which it was asked for, or at once.
public class ServerHandler : DefaultHandler<ServerHandler>
{
	public const string PLAYER_DATA_URL = "/api/player";

	private bool flushRequested = false;

	public void RequestDataFlush(bool immediate)
	{
		flushRequested = true;
		if (immediate)
		{
			Flush();
		}
	}

	void LateUpdate()
	{
		if (flushRequested)
		{
			Flush();
		}
	}

	private void Flush()
	{
		flushRequested = false;
		if (App.ApiRequester != null && App.Player != null)
		{
			App.ApiRequester.DoPost(PLAYER_DATA_URL, App.Player.Encode(), OnFlushed);
		}
	}

	private void OnFlushed(string method, Dictionary<string, object> data)
	{
		if (data == null)
		{
			D.LogClientError("ServerHandler: the player's data did not reach the server");
		}
	}
}
