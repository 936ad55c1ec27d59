using System;
using System.Collections.Generic;
using Host;
using UnityEngine.StandIn;
using Xunit;

public class EventTests
{
	[Fact]
	public void TheServersEventIsOfferedInTheLobbyItsMachineSpinsOnExchangedTicketsAndAWinReachesItsReward()
	{
		Play.Start();
		GameServer.Server.Put("/api/game_events", new Dictionary<string, object> { { "events", new List<object> { new Dictionary<string, object>
		{
			{ "type", "WinningsTarget" }, { "end", DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400 }, { "tickets", 2 },
			{ "exchange", new Dictionary<string, object> { { "Play Credits", 5 } } },
			{ "rewards", new List<object> { new Dictionary<string, object> { { "name", "First" }, { "target", 1L }, { "credits", 500L } } } },
		} } } });
		World.RunFor(3f);
		Play.Tap("spinButton", 17f);
		Play.Tap("continueButton", 1f);
		Play.Tap("collectButton", 3f);
		string lobby = GameHost.Screen();
		Play.Tap("PlayEventButton", 8f);
		GameEvent gameEvent = SlotsEngine.Instance.currentGameEvent;
		SlotsEngine.Instance.ExchangeSpinWithHardCurrency();
		decimal credits = App.Player.credits;

		Play.Tap("SpinButton", 0f);
		SlotMachine machine = SlotsEngine.Instance.machine;
		for (int reel = 0; reel < 5; reel++)
			for (int row = 0; row < 4; row++)
				machine.SetSymbol(reel, row, reel < 3 && row == 0 ? "10" : "0" + (2 + (reel * 4 + row) % 8));
		machine.Tally();
		World.RunFor(10f);

		Assert.Contains("nameLabel: Casino Royale\n      stateLabel: LIMITED TIME", lobby);
		Assert.Contains("timerLabel: 00:23:59:5", lobby);
		Assert.Equal(GameEventsManager.Instance.getEvent(GameEvent.Type.WinningsTarget), gameEvent);
		Assert.Equal(1, gameEvent.hardCurrencyAmount);
		Assert.Equal(4, gameEvent.softCurrencies["Play Credits"]);
		Assert.Equal(machine.finalCreditPayout, gameEvent.softCurrencies["Winnings"]);
		Assert.Equal(GameEventReward.Completion.Completed, gameEvent.rewards[0].completion);
		Assert.Equal(credits + 500, App.Player.credits);
		Assert.Empty(World.Errors);
	}
}
