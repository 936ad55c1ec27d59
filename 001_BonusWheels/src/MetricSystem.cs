using System;

// Large numbers written short: 1234567 as 1.23M, keeping the given number of significant digits (cut, not rounded).
public static class MetricSystem
{
	private static readonly string[] suffixes = { "", "K", "M", "B", "T", "Q" };

	// Below minimum, and below a million when thousands are not abbreviated, the number is written in full.
	public static string Abbreviate(decimal value, int digits = 3, bool trimZeros = true, bool abbreviateThousands = true, decimal minimum = 0)
	{
		decimal size = Math.Abs(value);
		int power = 0;
		while (size >= 1000 && power < suffixes.Length - 1)
		{
			size /= 1000;
			power++;
		}
		if (power == 0 || (power == 1 && !abbreviateThousands) || Math.Abs(value) < minimum)
		{
			return value.ToString("#,##0.##");
		}
		int decimals = Math.Max(0, digits - (size < 10 ? 1 : size < 100 ? 2 : 3));
		decimal scale = (decimal)Math.Pow(10, decimals);
		size = Math.Truncate(size * scale) / scale;
		string format = decimals == 0 ? "0" : "0." + new string(trimZeros ? '#' : '0', decimals);
		return (value < 0 ? "-" : "") + size.ToString(format) + suffixes[power];
	}
}
