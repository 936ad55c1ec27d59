using System;

// The automated test player's hooks: the bot hands in how to load its profile and how to pick its next tap.
public static class AutoPilot
{
	public static Action LoadAutoPilotBot;
	public static Func<AutoPilotPosition> PerformAutoPilotBotAction;
}
