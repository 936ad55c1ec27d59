/*
 * Shows an achievement level as a playing card. The level index picks a suit sprite and a rank
 * label, and the label's outline colour follows the suit. SetLevel clamps the level and redraws
 * it, and OnEnable redraws the stored level.
 */
using UnityEngine;
using System;

public class AchievementLevelIcon : MonoBehaviour
{
	[SerializeField] private UILabel SuitRankLabel;
	[SerializeField] private UISprite SuitType;

	private static string[] rankNumPrint = new string[] { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" };
	private static string[] suitIconSpriteName = new string[] { "Diamond", "Club", "Heart", "Spade" };
	private static Color[] outlineColors = new Color[] { Color.red, Color.black };

	private int currentLevel = 0;

	void OnEnable()
	{
		UpdateLevelIcon();
	}

	public void SetLevel(int level)
	{
		// The upper clamp is 13 ranks × 4 suits − 1 = 51, so 60 shows as 51 ("A" of Spade).
		// Negative levels are not clamped.
		currentLevel = Math.Min(level, rankNumPrint.Length * suitIconSpriteName.Length - 1);
		UpdateLevelIcon();
	}

	void UpdateLevelIcon()
	{
		// image
		string spriteName = suitIconSpriteName[currentLevel % suitIconSpriteName.Length];
		// Suit cycles fastest and rank changes every four levels. For example, level 9 gives suit
		// 9 % 4 = 1 ("Club") and rank 9 / 4 = 2 ("4").
		string rank = rankNumPrint[currentLevel / suitIconSpriteName.Length];
		SuitType.spriteName = "abl-" + spriteName;

		// label
		SuitRankLabel.effectStyle = UILabel.Effect.Outline;
		SuitRankLabel.text = rank;
		// Suit indices 0 and 2 (Diamond, Heart) get the red outline, and 1 and 3 get black.
		SuitRankLabel.effectColor = (currentLevel % suitIconSpriteName.Length == 0 || currentLevel % suitIconSpriteName.Length == 2) ? outlineColors[0] : outlineColors[1];
	}
}
