/// <summary>
/// A grid that switches to horizontal centering when it wakes.
/// </summary>
public class UICenterableGrid : UIGrid
{
	private void Awake()
	{
		center = Center.Horizontal;
	}
}
