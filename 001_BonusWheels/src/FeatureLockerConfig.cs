/*
 * ScriptableObject holding the feature list FeatureLocker reads, the feature and purchase-logic
 * enums, and a parser from text to feature name.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FeatureLockerConfig : ScriptableObject
{
	public enum PurchaseRequiredLogic
	{
		AND,
		OR
	}

	public enum FeatureNames
	{
		NONE,
		ADS,
		BONUS_BONUS,
		CLUBS,
		DAILYGOALS,
		DOUBLE_UP,
		FAST_FORTUNE_CHALLENGE,
		HIGH_ROLLER_BUTTON,
		MORE_GAMES_LOGIN,
		REMOVE_ADS,
		SECRET_GIFT,
		REVIEW_PROMPT_C,
		EXCLUDED_FROM_GAME,
		AMBASSADOR_PROGRAM,
		CLUB_CHALLENGES,
		HOUSE_PRIZE,
		FEATURE_PERK_BANNER
	}

	public List<FeatureLocker.LockedFeature> featureList;

	public int milestoneStartLevel = 15;
	public int milestoneLevelGap = 10;

	/// <summary>
	/// Spaces become underscores before a case-sensitive Enum.Parse, e.g. "DOUBLE UP" gives
	/// DOUBLE_UP. Unknown text hits the catch and returns NONE. Numeric text also parses, so "3"
	/// yields CLUBS. A null string throws at Replace, which sits outside the try.
	/// </summary>
	static public FeatureNames TranslateStringToFeatureName(string s)
	{
		s = s.Replace(" ", "_");

		try
		{
			return (FeatureNames)Enum.Parse(typeof(FeatureNames), s);
		}
		catch (Exception)
		{
			return FeatureNames.NONE;
		}
	}
}
