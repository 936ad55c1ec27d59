/// <summary>
/// A column and row pair, both public and set through the constructor.
/// </summary>
public class SymbolCoordinates
{
	public int column;
	public int row;

	public SymbolCoordinates(int column, int row)
	{
		this.column = column;
		this.row = row;
	}
}
