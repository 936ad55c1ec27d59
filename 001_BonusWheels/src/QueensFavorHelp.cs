/// <summary>
/// Popup with the inherited tween-driven Show and Close and nothing added.
/// </summary>
public class QueensFavorHelp : QueensFavorPopup
{
	public QueensFavorHelp()
	{
	}
}
