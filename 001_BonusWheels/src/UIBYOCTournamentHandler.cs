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
		currentTornament = tournament;
		resultLabel.text = string.Empty;
		Refresh();
	}

	public void checkTournamentStatus()
	{
		BYOCTournament ended = currentTornament;
		if (ended == null || ended.getSecondsLeft() > 0)
		{
			return;
		}
		BYOCTournamentManager manager = MonoSingleton<BYOCTournamentManager>.Instance;
		decimal prize = ended.getPlayerPayout() * (ended.prizeDoubledFromPerk ? 2 : 1);
		if (manager != null && manager.getFinishedTourneys().Contains(ended))
		{
			App.Player.AddCredits(prize, Events.TOURNAMENT_REWARD);
			App.Tracker.track(Events.TOURNAMENT_WIN, "Amount", prize);
			manager.clearFinishedTourney(ended);
		}
		resultLabel.text = prize > 0
			? string.Format(Localization.Localize("tournament_won", "You finished {0} and won {1}!"), Ordinal.GetOrdinalFormat(ended.getPlayerPlace()), prize.ToString(Game.numberFormatInt))
			: Localization.Localize("tournament_over", "The tournament is over.");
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
		TimeSpan left = TimeSpan.FromSeconds(Math.Max(0, tournament.getSecondsLeft()));
		nameLabel.text = tournament.name;
		timeLabel.text = string.Format("{0:00}:{1:00}", (int)left.TotalMinutes, left.Seconds);
		placeLabel.text = Ordinal.GetOrdinalFormat(tournament.getPlayerPlace()) + " / " + tournament.totalPlayers;
		prizeLabel.text = tournament.getPlayerPayout().ToString(Game.numberFormatInt);
	}
}
