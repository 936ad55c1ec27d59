/*
 * Refresh runs on start, once a second from Update, and after each result; it looks up the
 * machine's tournament from the manager by level name and fills the labels, clearing them when
 * there is none.
 */
using UnityEngine;
using System;

// The machine's tournament panel: the tournament that the machine being played belongs to, its time left, the
// player's place and prize. When that tournament ends, the player's prize is paid and the result shown.
public class UIBYOCTournamentHandler : MonoSingleton<UIBYOCTournamentHandler>
{
	[SerializeField] private UILabel nameLabel;
	[SerializeField] private UILabel timeLabel;
	[SerializeField] private UILabel placeLabel;
	[SerializeField] private UILabel prizeLabel;
	[SerializeField] private UILabel resultLabel;

	/// <summary>
	/// Seconds until the next Refresh; each refresh sets it back to 1.
	/// </summary>
	private float refresh;

	public BYOCTournament currentTornament { get; private set; }

	void Awake()
	{
		CacheInstance();
	}

	void Start()
	{
		StartNewTournament(null);
	}

	void Update()
	{
		refresh -= Time.deltaTime;
		if (refresh <= 0)
		{
			Refresh();
		}
	}

	public void StartNewTournament(BYOCTournament tournament)
	{
		// Refresh, called next, replaces this with the manager's tournament for the machine.
		currentTornament = tournament;
		resultLabel.text = string.Empty;
		Refresh();
	}

	public void checkTournamentStatus()
	{
		BYOCTournament ended = currentTornament;
		// Pays only once the tracked tournament has no seconds left; the text the manager returns
		// is shown as the result.
		if (ended == null || ended.getSecondsLeft() > 0)
		{
			return;
		}
		showResult(MonoSingleton<BYOCTournamentManager>.Instance.payFinishedTourney(ended));
	}

	public void showResult(string result)
	{
		resultLabel.text = result;
		Refresh();
	}

	private void Refresh()
	{
		refresh = 1f;
		BYOCTournamentManager manager = MonoSingleton<BYOCTournamentManager>.Instance;
		BYOCTournament tournament = currentTornament = manager == null ? null : manager.getTournamentForMachine(Game.levelName);
		if (tournament == null)
		{
			nameLabel.text = timeLabel.text = placeLabel.text = prizeLabel.text = string.Empty;
			return;
		}
		// Negative time left shows as 00:00; minutes are total minutes, so 3725 seconds shows as
		// 62:05.
		TimeSpan left = TimeSpan.FromSeconds(Math.Max(0, tournament.getSecondsLeft()));
		nameLabel.text = tournament.name;
		timeLabel.text = string.Format("{0:00}:{1:00}", (int)left.TotalMinutes, left.Seconds);
		placeLabel.text = Ordinal.GetOrdinalFormat(tournament.getPlayerPlace()) + " / " + tournament.totalPlayers;
		prizeLabel.text = tournament.getPlayerPayout().ToString(Game.numberFormatInt);
	}
}
