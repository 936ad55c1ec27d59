/*
 * Checks the WinningsTarget game event from lobby to reward. An event from the server's data file
 * shows a promo that closes once and opens Casino Royale with the event attached to the engine. An
 * event put on the game server is offered by its mode button; a ticket exchange buys spins, and a
 * winning spin's payout becomes the event score and reaches the first reward.
 */
using System;
using System.Collections.Generic;
using Host;
using UnityEngine.StandIn;
using Xunit;

public class EventTests
{
	/// <summary>
	/// Builds one reward entry in the shape the server's event list uses: a name, the winnings
	/// target to reach and the credits it pays.
	/// </summary>
	static Dictionary<string, object> Reward(string name, long target, long credits)
	{
		return new Dictionary<string, object> { { "name", name }, { "target", target }, { "credits", credits } };
	}

	[Fact]
	public void FromTheStartTheServersDataFileOffersARunningEventWhosePromoShowsOnceAndOpensItsMachine()
	{
		// serverData: true starts the game against a prepared server data file; the event running
		// in it is the one the lobby promotes.
		Play.Start(serverData: true);
		World.RunFor(3f);
		Play.CollectTheLoginWheel();
		string lobby = GameHost.Screen();
		Play.Tap("CloseEventButton");
		string closed = GameHost.Screen();
		Play.Tap("CasinoRoyale", 8f);

		Assert.Contains("nameLabel: Casino Royale\n      stateLabel: LIMITED TIME", lobby);
		// Only the leading part of the timer is matched, which leaves the last seconds digit free
		// to move while the world runs.
		Assert.Contains("timerLabel: 06:23:5", lobby);
		Assert.DoesNotContain("CloseEventButton", closed);
		Assert.Equal(GameEventsManager.Instance.getEvent(GameEvent.Type.WinningsTarget), SlotsEngine.Instance.currentGameEvent);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheServersEventIsOfferedInTheLobbyItsModeButtonOpensItsMachineATicketBuysSpinsAndAWinReachesItsReward()
	{
		Play.Start();
		// The event is put on the server before the first frames run, so the start-up fetch sees
		// it. It ends 86400 seconds (one day) from now, which the lobby timer shows as
		// 00:23:59:5x. Its first reward, Bronze, needs only 1 in winnings.
		GameServer.Server.Put("/api/game_events", new Dictionary<string, object> { { "events", new List<object> { new Dictionary<string, object>
		{
			{ "type", "WinningsTarget" }, { "end", DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400 }, { "tickets", 2 },
			{ "exchange", new Dictionary<string, object> { { "Play Credits", 5 } } },
			{ "rewards", new List<object> { Reward("Bronze", 1, 500), Reward("Silver", 1000, 5000), Reward("Gold", 10000, 50000) } },
		} } } });
		World.RunFor(3f);
		Play.CollectTheLoginWheel();
		string lobby = GameHost.Screen();
		Play.Tap("PlayEventButton", 8f);
		GameEvent gameEvent = SlotsEngine.Instance.currentGameEvent;
		// The first spin shows 'Out of spins' until ExchangeButton spends a ticket. The HUD later
		// shows 1 of the 2 tickets left and 4 spins.
		Play.Tap("SpinButton");
		string outOfSpins = GameHost.Screen();
		Play.Tap("ExchangeButton");
		// The balance is read after the exchange. The winning spin's payout is then counted in the
		// event's Winnings currency and not in the credits, so the balance rises by exactly
		// Bronze's 500.
		decimal credits = App.Player.credits;

		SlotMachine machine = Play.WinningSpin();
		Play.Tap("PrizesButton");
		string hud = GameHost.Screen();

		Assert.Contains("nameLabel: Casino Royale\n      stateLabel: LIMITED TIME", lobby);
		Assert.Contains("timerLabel: 00:23:59:5", lobby);
		Assert.Equal(GameEventsManager.Instance.getEvent(GameEvent.Type.WinningsTarget), gameEvent);
		Assert.Contains("Tooltip: Out of spins", outOfSpins);
		Assert.Contains("scoreLabel: SCORE: " + machine.finalCreditPayout + "\n  targetLabel: TARGET: 1,000\n  totalNumberOfSpinsLabel: 4\nSPINS", hud);
		Assert.Contains("totalNumberOfTicketsLabel: 1", hud);
		Assert.Contains("nameLabel: BRONZE\n        targetLabel: 1\n        prizeLabel: 500\n", hud);
		Assert.DoesNotContain("betLabel", hud);
		Assert.Equal(machine.finalCreditPayout, gameEvent.softCurrencies["Winnings"]);
		Assert.Equal(GameEventReward.Completion.Completed, gameEvent.rewards[0].completion);
		Assert.Equal(credits + 500, App.Player.credits);
		Assert.Empty(World.Errors);
	}
}
