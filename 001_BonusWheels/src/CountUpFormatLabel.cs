// A count-up label that writes its amount through a format string.
public class CountUpFormatLabel : CountUpLabel
{
	public string format = "{0:N0}";

	public decimal targetValue
	{
		get { return target; }
		set { SetText(value); }
	}

	protected override string Format(decimal value)
	{
		return string.Format(format, value);
	}
}
