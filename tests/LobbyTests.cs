/*
 * Drives the lobby and the game scene through their windows and messages. It covers locked-machine
 * notes, the settings window, the save-progress toast, the help book's pages and full-screen view,
 * the back-key quit flow and machine button states. Two tests fill the OtherWindowsManager and
 * ToastNotificationManager queues with priorities and record what shows, in order. Every check
 * reads the screen text that GameHost reports or the objects in the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

public class LobbyTests
{
	// The lobby once the login bonus wheel that greets a new player has been closed and the loading window is gone.
	static string StartLobby()
	{
		string prefs = Play.Start();
		World.RunFor(3f);
		NGUITools.SetActive(Object.FindObjectOfType<BonusWheelWindow>().gameObject, false);
		World.RunFor(1f);
		return prefs;
	}

	[Fact]
	public void TappingALockedMachineShowsWhyForAWhile()
	{
		Play.Start();
		World.RunFor(3f);

		// The message is caught half a second after the tap and must be gone 3 seconds later.
		Play.Tap("Slider/Knight", 0.5f);
		string shown = GameHost.Screen();
		World.RunFor(3f);

		Assert.Contains("messageLabel: UNLOCKS AT LEVEL 5", shown);
		Assert.DoesNotContain("messageLabel", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheSettingsButtonOpensTheSettingsWindowAndItsCloseButtonClosesIt()
	{
		StartLobby();

		Play.Tap("SettingsButton", 0.5f);
		string open = GameHost.Screen();
		// The alpha is read while the window is open: the backdrop behind settings sits at 0.75
		// and is removed on close.
		float darkened = GameObject.Find("backgroundFull").GetComponent<UIPanel>().alpha;
		Play.Tap("closeButton", 0.5f);

		Assert.Equal(0.75f, darkened);
		Assert.Null(GameObject.Find("backgroundFull"));
		Assert.Contains("titleLabel: SETTINGS", open);
		Assert.Contains("soundLabel: SOUND: ON", open);
		Assert.DoesNotContain("SETTINGS", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void WindowsAskedForBehindAnOpenOneShowOneAfterTheOtherByPriority()
	{
		Play.Start();
		World.RunFor(3f);
		Play.Tap("SettingsButton", 0.5f);
		// Settings is asked for first and the quit prompt second, both while the login wheel is
		// still open. Once the wheel is hidden the quit prompt shows first, and cancelling it
		// brings settings up.
		Play.Tap("QuitButton", 0.5f);
		Assert.DoesNotContain("SETTINGS", GameHost.Screen());

		NGUITools.SetActive(Object.FindObjectOfType<BonusWheelWindow>().gameObject, false);
		World.RunFor(0.5f);
		string first = GameHost.Screen();
		Play.Tap("cancelButton", 0.5f);

		Assert.Contains("QUIT THE GAME?", first);
		Assert.DoesNotContain("SETTINGS", first);
		Assert.Contains("titleLabel: SETTINGS", GameHost.Screen());
		Assert.DoesNotContain("QUIT THE GAME?", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheSaveProgressToastShowsOnAFifthLevelAndLeavesAfterItsTime()
	{
		Play.Start();
		World.RunFor(3f);
		// The advice is asked for at level 5; the toast is up 4 seconds later and gone 1.5 seconds
		// after that.
		App.Player.level = 5;

		MonoSingletonSelfGenerating<SaveGameManager>.Instance.showSaveProgressAdvice();
		World.RunFor(4f);
		string shown = GameHost.Screen();
		World.RunFor(1.5f);

		Assert.Contains("messageLabel: Connect to Facebook to save your progress!", shown);
		Assert.DoesNotContain("Connect to Facebook", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheGamesHelpButtonGoesFullScreenAndClosingTheHelpComesBack()
	{
		Play.Start();
		// The game scene is loaded directly, without picking a machine in the lobby.
		Application.LoadLevel(Scenes.Game);
		World.RunFor(1f);

		Play.Tap("HelpButton", 0.5f);
		bool full = FullScreenManager.isFullScreenView;
		Play.Tap("closeButton", 0.5f);

		Assert.True(full);
		Assert.False(FullScreenManager.isFullScreenView);
		Assert.DoesNotContain("page_", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheHelpBookShowsTheMachinesPaytablePagesOneAtATimeAndItsArrowsTurnThem()
	{
		Play.Start();
		Application.LoadLevel(Scenes.Game);
		World.RunFor(1f);
		Play.Tap("HelpButton", 0.5f);

		string first = GameHost.Screen();
		Play.Tap("arrowRight", 0.5f);
		Play.Tap("arrowRight", 0.5f);
		string third = GameHost.Screen();
		Play.Tap("arrowRight", 0.5f);
		string last = GameHost.Screen();
		Play.Tap("arrowLeft", 0.5f);

		// The first page shows only page_0 and no arrowLeft. Three arrowRight taps reach the last
		// page, which has the '20 LINES' header and no arrowRight, and arrowLeft goes back to
		// page_2.
		Assert.Contains("page_0: PAYS FOR 3, 4, 5 IN A LINE", first);
		Assert.DoesNotContain("page_1", first);
		Assert.DoesNotContain("arrowLeft", first);
		Assert.Contains("page_2: WINNING STREAK", third);
		Assert.Contains("headerLabel: 20 LINES", last);
		Assert.DoesNotContain("arrowRight", last);
		Assert.Contains("page_2: WINNING STREAK", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheBackKeyAsksToQuitAndQuittingKeepsTheCreditsForTheNextStart()
	{
		string prefs = StartLobby();
		// 10,000 starting credits plus 2,500 gives the 12,500 the next start must show.
		App.Player.AddCredits(2500m, Events.DO_NOT_TRACK);

		GameHost.Execute("key Escape");
		World.RunFor(0.5f);
		Assert.Contains("messageLabel: QUIT THE GAME?", GameHost.Screen());
		Play.Tap("quitButton", 0.5f);
		Assert.True(World.QuitRequested);
		Assert.Empty(World.Errors);

		Play.Start(prefs);
		World.RunFor(1f);
		Assert.Contains("CreditsLabel: 12,500", GameHost.Screen());
	}

	/// <summary>
	/// Knight needs level 5, and with a VIP level of 3 set it needs VIP 3, which 500 VIP points
	/// meet even at level 1. Atlantis counts down its release: 30 days ahead is COMING SOON, 3 days
	/// ahead shows a VIP countdown or VIP EARLY ACCESS with 500 points, 2 days after is NEW, and 20
	/// days after is plain.
	/// </summary>
	[Theory]
	[InlineData("Knight", 1, 0, 0, 30, "UNLOCKS AT LEVEL 5")]
	[InlineData("Knight", 5, 0, 0, 30, "")]
	[InlineData("Knight", 5, 0, 3, 30, "VIP 3 ONLY")]
	[InlineData("Knight", 1, 500, 3, 30, "VIP")]
	[InlineData("Atlantis", 1, 0, 0, 30, "COMING SOON")]
	[InlineData("Atlantis", 1, 0, 0, 3, "VIP EARLY ACCESS IN 2d 23:59")]
	[InlineData("Atlantis", 1, 500, 0, 3, "VIP EARLY ACCESS")]
	[InlineData("Atlantis", 1, 0, 0, -2, "NEW")]
	[InlineData("Atlantis", 1, 0, 0, -20, "")]
	public void AMachinesStateFollowsThePlayersLevelVipPointsAndTheClock(string machine, int level, int vipPoints, int knightVipLevel, int daysToAtlantisRelease, string state)
	{
		Play.Start();
		World.RunFor(3f);
		App.Player.level = level;
		App.Player.VipPonts = vipPoints;
		LevelManager.getLevelDefinition("Knight").vipReqLevel = knightVipLevel;
		// The clock is shifted so that now falls daysToAtlantisRelease days before the fixed date
		// set here. For example, 3 gives a countdown of 2d 23:59, and -2 puts now two days past
		// it.
		DateTimeCheat.offset = new DateTime(2099, 1, 1) - DateTime.Now - TimeSpan.FromDays(daysToAtlantisRelease);

		// Button states are worked out again by hand, because the level, points and clock changed
		// after the lobby drew them.
		MonoSingleton<MachineStateManager_03>.Instance.OnCheckMachineButtonStates();
		World.RunFor(0.5f);

		Assert.Equal(state, MonoSingleton<MachineStateManager_03>.Instance.MachineButtons[machine].stateLabel.text);
		Assert.Empty(World.Errors);
	}

	[Theory]
	[InlineData("128 1", "B A")]
	[InlineData("- 200 5", "C A B")]
	[InlineData("7 7 7", "A B C")]
	[InlineData("3 -9", "B A")]
	public void QueuedWindowsShowOneAtATimeLowestPriorityFirst(string priorities, string order)
	{
		StartLobby();
		OtherWindowsManager windows = OtherWindowsManager.Instance;
		string[] asked = priorities.Split(' ');
		for (int i = 0; i < asked.Length; i++)
		{
			// Windows are named A, B, C in the order they are asked for, so the shown order reads
			// as letters.
			GameObject window = new GameObject(((char)('A' + i)).ToString());
			window.transform.SetParent(windows.transform, false);
			window.SetActive(false);
			// '-' calls ShowWindow with no priority. In '- 200 5' the resulting order C A B puts
			// window A after 5 and before 200. '7 7 7' keeps the asking order, and '3 -9' shows -9
			// first.
			if (asked[i] == "-")
				windows.ShowWindow(window);
			else
				windows.ShowWindow(window, int.Parse(asked[i]));
		}

		var shown = new List<string>();
		for (int i = 0; i < asked.Length; i++)
		{
			// Each window is switched off after it is read, so the manager brings up the next one
			// within the 0.2 seconds.
			World.RunFor(0.2f);
			shown.Add(windows.CurrentActiveWindow.name);
			windows.CurrentActiveWindow.SetActive(false);
		}

		Assert.Equal(order, string.Join(" ", shown));
		Assert.Empty(World.Errors);
	}

	[Theory]
	[InlineData("50 1 100", "B A C")]
	[InlineData("60 60 40", "C A B")]
	public void ToastsShowOneAfterAnotherLowestPriorityFirst(string priorities, string order)
	{
		Play.Start();
		World.RunFor(3f);
		string[] asked = priorities.Split(' ');
		for (int i = 0; i < asked.Length; i++)
		{
			var data = new Hashtable { { ToastNotificationManager.SIMPLE_MESSAGE, ((char)('A' + i)).ToString() } };
			MonoSingleton<ToastNotificationManager>.Instance.AddNotificationToQueue(new Notification(null, ToastNotificationManager.SIMPLE_MESSAGE, data), int.Parse(asked[i]));
		}

		var shown = new List<string>();
		// 15 * 30 steps give every toast time to show and leave. Each message text is recorded
		// once, in the order it first appears, so '60 60 40' gives C A B.
		for (int frame = 0; frame < 15 * 30; frame++)
		{
			World.Step();
			foreach (SimpleMessageToast toast in Object.FindObjectsOfType<SimpleMessageToast>())
				if (!shown.Contains(toast.messageLabel.text))
					shown.Add(toast.messageLabel.text);
		}

		Assert.Equal(order, string.Join(" ", shown));
		// Once the steps have run, no toast may be left in the scene.
		Assert.Empty(Object.FindObjectsOfType<SimpleMessageToast>());
		Assert.Empty(World.Errors);
	}
}
