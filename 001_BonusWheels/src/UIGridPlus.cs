/// <summary>
/// A UIGrid subclass that adds or overrides nothing of its own.
/// </summary>
public class UIGridPlus : UIGrid
{
}
