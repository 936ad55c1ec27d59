// An entry of the profile's lists.
public interface IProfileCellData
{
	ProfileCellType cellType { get; }
	bool isNew { get; set; }
}
