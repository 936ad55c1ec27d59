// The grid that lays out the legacy menu's items.
public class MenuGrid : UIGrid
{
}
