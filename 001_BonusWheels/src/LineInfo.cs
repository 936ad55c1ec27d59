/// <summary>
/// The four values of one lines-page section, in the order LinesFocusedItem.SetInfo takes them.
/// </summary>
public class LineInfo
{
	public int startLine;
	public int maxLineCount;
	public string detail;
	public string header;

	public LineInfo(int startLine, int maxLineCount, string detail, string header)
	{
		this.startLine = startLine;
		this.maxLineCount = maxLineCount;
		this.detail = detail;
		this.header = header;
	}
}
