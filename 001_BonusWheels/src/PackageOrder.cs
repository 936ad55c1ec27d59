// How store packages are ordered on display.
public enum PackageOrder
{
	PRICE
}
