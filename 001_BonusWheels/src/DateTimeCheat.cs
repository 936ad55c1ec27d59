using System;

// The game's clock: the real time moved by an offset that a debug cheat may set.
public static class DateTimeCheat
{
	public static TimeSpan offset = TimeSpan.Zero;

	public static DateTime UtcNow
	{
		get { return DateTime.UtcNow + offset; }
	}

	public static DateTime Now
	{
		get { return DateTime.Now + offset; }
	}

	public static DateTime Today
	{
		get { return Now.Date; }
	}

	public static DateTime GetSimulatedDateTime()
	{
		return Now;
	}
}
