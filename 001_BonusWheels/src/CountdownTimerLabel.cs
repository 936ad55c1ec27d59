using System;
using UnityEngine;

// A label that counts down to a moment and shows the time left as H:MM:SS.
public class CountdownTimerLabel : MonoBehaviour
{
	public UILabel label;

	private DateTime end;

	// The time left in seconds; BonusCollect gives it as the negative of its time past the collect moment.
	public void SetTime(double seconds)
	{
		end = DateTimeCheat.UtcNow.AddSeconds(Math.Abs(seconds));
		Update();
	}

	void Update()
	{
		TimeSpan left = end - DateTimeCheat.UtcNow;
		if (left < TimeSpan.Zero)
		{
			left = TimeSpan.Zero;
		}
		label.text = string.Format("{0}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
	}
}
