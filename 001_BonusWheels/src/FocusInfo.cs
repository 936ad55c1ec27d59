/// <summary>
/// Holds a symbol name with its detail and header texts.
/// </summary>
public class FocusInfo
{
	public string symbol;
	public string detail;
	public string header;

	public FocusInfo(string symbol, string detail, string header)
	{
		this.symbol = symbol;
		this.detail = detail;
		this.header = header;
	}
}
