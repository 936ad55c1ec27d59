using UnityEngine;

// A section of the paytable's lines page: its header and text, and the lines it covers drawn by its line factory.
public class LinesFocusedItem : MonoBehaviour
{
	public UILabel headerLabel;
	public UILabel detailLabel;
	public LineHelpFactory lineFactory;

	public void SetInfo(int startLine, int maxLineCount, string detail, string header)
	{
		headerLabel.text = header;
		detailLabel.text = detail;
		if (lineFactory != null)
		{
			lineFactory.startLine = startLine;
			lineFactory.maxLines = maxLineCount;
			lineFactory.RefreshView();
		}
	}
}
