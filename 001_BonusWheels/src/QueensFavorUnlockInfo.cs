/// <summary>
/// Reuses the base popup's tween-driven Show and Close, adding nothing of its own.
/// </summary>
public class QueensFavorUnlockInfo : QueensFavorPopup
{
	public QueensFavorUnlockInfo()
	{
	}
}
