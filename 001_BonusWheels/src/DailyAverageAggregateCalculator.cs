using UnityEngine;
using System;
using System.Globalization;

// Adds an amount to a running total kept since the first day it was counted, and reports the total's average per
// day as a user property of that name.
public class DailyAverageAggregateCalculator
{
	private readonly string name;

	public DailyAverageAggregateCalculator(string name)
	{
		this.name = name;
	}

	public void Calculate(decimal amount)
	{
		string totalKey = "daily_average_total_" + name;
		string firstDayKey = "daily_average_first_day_" + name;

		DateTime today = DateTimeCheat.UtcNow.Date;
		if (!PlayerPrefs.HasKey(firstDayKey))
		{
			PlayerPrefs.SetString(firstDayKey, today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
		}
		DateTime firstDay = DateTime.ParseExact(PlayerPrefs.GetString(firstDayKey), "yyyy-MM-dd", CultureInfo.InvariantCulture);
		decimal total = decimal.Parse(PlayerPrefs.GetString(totalKey, "0"), CultureInfo.InvariantCulture) + amount;
		PlayerPrefs.SetString(totalKey, total.ToString(CultureInfo.InvariantCulture));

		int days = (int)(today - firstDay).TotalDays + 1;
		App.Tracker.peopleProperty(name, Math.Round(total / days, 2));
	}
}
