using System;
using pririto.storage;

// Asks the player to update when the server's update prompt settings name a version newer than this client:
// "version", and optionally "message", "button", "url" (the store page by default) and "force" (no close button).
public static class UpdatePrompt
{
	public static void Init(JsonDictionary config)
	{
		Version latest;
		Version client;
		if (!Version.TryParse(config.getString("version", string.Empty), out latest)
			|| !Version.TryParse(DeviceIdPlugin.GetClientVersion(), out client)
			|| latest <= client)
		{
			return;
		}
		UpdateAppPrompt.Show(
			config.getString("message", Localization.Localize("update_prompt_message", "A new version of the game is available!", false)),
			config.getString("button", Localization.Localize("update_prompt_button", "Update", false)),
			config.getString("url", App.Configuration.appConfig.Key("marketUrl")),
			config.getBool("force"));
	}
}
