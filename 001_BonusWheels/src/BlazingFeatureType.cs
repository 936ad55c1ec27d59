/// <summary>
/// Returned by each BlazingFeature's type(); one value per feature class.
/// </summary>
public enum BlazingFeatureType
{
	Respin2x3x4x,
	LibertyFreespins,
	ChanceNudge,
	Rewind,
}
