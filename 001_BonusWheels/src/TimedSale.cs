using System;

// A timed sale the player bought or was granted: its perk runs until endTime.
public class TimedSale
{
	public SaleType saleType;
	public float pricePoint;
	public DateTime endTime;

	public TimeSpan GetRemainingActiveTime()
	{
		TimeSpan remaining = endTime - DateTimeCheat.UtcNow;
		return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
	}
}
