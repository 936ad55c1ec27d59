// Imported by WatchVideosPopupStandalone, which uses nothing from it.
namespace Com.HitItRich.Feature.OfferWall
{
	internal class Placeholder
	{
	}
}
