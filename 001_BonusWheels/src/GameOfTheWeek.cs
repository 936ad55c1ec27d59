using UnityEngine;

// The machine promoted this week; while one is set it is the sale offered to the player.
public class GameOfTheWeek : MonoBehaviour
{
	public string promotedGame = string.Empty;

	public bool isAvailable
	{
		get { return !string.IsNullOrEmpty(promotedGame); }
	}

	public bool isAvailableAndMustShow
	{
		get { return isAvailable; }
	}
}
